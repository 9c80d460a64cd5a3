/*
 * Runs Leblanc's chain projectile. It flies at speed 40, drawing a LineRenderer from the caster to
 * the bullet, and switches off after 19 units without a hit. On its first hit on an enemy-layer or
 * layer-11 collider, it either pops a Banshee shield or deals damage, stops, hides its sprite and
 * starts ChainRemain to tether the target. If the target stays within chainRange for 1.5 s, the
 * tether ends with a second hit and a 1.5 s root. Leaving range or dying ends it early. A pending
 * Leblanc Q timer on the target is consumed both on hit and at the root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class Leblanc_W : Bullet
{
	public Leblanc player;

	public bool bCopy;

	public LineRenderer chain;

	AudioSource sound;

	Vector2 originPos;

	public float chainRange;

	GameObject hitEffect;

	GameObject hitEffect_R;

	bool bHit;

	/// <summary>
	/// Runs on every pooled reactivation, resetting rotation, range, origin, sprite, hit flag and
	/// speed.
	/// </summary>
	void OnEnable()
	{
		if (sound == null)
		{
			sound = GetComponent<AudioSource>();
		}

		if (p.Player_Index == 0)
		{
			transform.rotation = Quaternion.Euler(0, 0, angle - 90);
		}
		else if (p.Player_Index == 1)
		{
			transform.rotation = Quaternion.Euler(0, 0, angle + 90);
		}		

		chainRange = 19;

		originPos = transform.position;

		// The chain gets its two points only while positionCount is zero; later activations reuse
		// them and FixedUpdate moves them.
		if(chain.positionCount == 0)
		{
			chain.positionCount = 2;
			chain.SetPositions(new Vector3[] { p.transform.position, transform.position});
		}

		BulletImage.enabled = true;

		bHit = false;

		speed = 40;
	}

	void FixedUpdate()
	{
		if(!bHit)
		{
			chain.SetPosition(0, p.transform.position);
			chain.SetPosition(1, transform.position);

			// Distance is measured from where this activation started; past 19 units the bullet is
			// disabled with no target.
			float dist = Vector2.Distance(originPos, transform.position);

			if(dist > 19)
			{
				InActive(null);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// bHit makes the first qualifying collision the only one handled per flight.
		if (bHit)
		{
			return;
		}

		if (col.gameObject.layer == p.enemy.gameObject.layer || col.gameObject.layer == 11)
		{
			bHit = true;

			Player e = col.GetComponent<Player>();

			// A Banshee shield absorbs the hit: it is removed and the bullet ends with no damage
			// and no tether.
			if (e.bBanshee)
			{
				e.Shield_Banshee.SetActive(false);

				e.bBanshee = false;

				InActive(e);
			}
			else
			{
				SoundManager.PlaySound(Global.SFX, 37);

				// bCopy selects base_skillDamage[3] and the R-style hit effect; otherwise
				// base_skillDamage[1] and the plain effect are used.
				if(bCopy)
				{
					e.Damaged(CalculateDamage(p.base_skillDamage[3]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false, false);

					hitEffect_R = ObjectPool.Pool(e.Leblanc_W_Hit_R_Pool, Global.Leblanc_W_Hit_R, false);

					e.HitEffect(hitEffect_R, e.transform.position);
				}
				else
				{
					e.Damaged(CalculateDamage(p.base_skillDamage[1]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false, false);

					hitEffect = ObjectPool.Pool(e.Leblanc_W_Hit_Pool, Global.Leblanc_W_Hit, false);

					e.HitEffect(hitEffect, e.transform.position);
				}			

				// With speed zero and the sprite hidden, the object stays alive only as the
				// chain's owner while ChainRemain runs.
				speed = 0;

				BulletImage.enabled = false;

				StartCoroutine(ChainRemain(e));

				// A positive f_Leblanc_Q_Time adds a hit from second_skillDamage[3] or [0], chosen
				// by the target's isCopySkill, and zeroing the timer keeps it from firing twice.
				if (e.f_Leblanc_Q_Time > 0)
				{
					if (e.isCopySkill)
					{
						e.Damaged(CalculateDamage(p.second_skillDamage[3]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false, false);

						e.HitEffect(ObjectPool.Pool(e.Leblanc_Q_Hit_R_Pool, Global.Leblanc_Q_Hit_R, false), e.Lelanc_Q_Effect.transform.position);
					}
					else
					{
						e.Damaged(CalculateDamage(p.second_skillDamage[0]), Global.Skill_Data[p.C.index][skillNum].AttackType, false, p, false, false);

						e.HitEffect(ObjectPool.Pool(e.Leblanc_Q_Hit_Pool, Global.Leblanc_Q_Hit, false), e.Lelanc_Q_Effect.transform.position);
					}

					e.f_Leblanc_Q_Time = 0;
				}				
			}
		}
	}

	public IEnumerator ChainRemain(Player e)
	{
		bool bChain = true;
		// secondAttack drops by Time.deltaTime once per frame because the loop yields null; 1.5 s
		// is therefore about 90 frames at 60 fps, all spent in range.
		float secondAttack = 1.5f;

		while (bChain)
		{
			float dist = Vector2.Distance(player.transform.position, e.transform.position);

			chain.SetPosition(0, player.transform.position);
			chain.SetPosition(1, e.transform.position);

			if (hitEffect != null)
			{
				hitEffect.transform.position = e.transform.position;
			}

			if(hitEffect_R != null)
			{
				hitEffect_R.transform.position = e.transform.position;
			}

			if (!e.Leblanc_W_RangeEffect.activeInHierarchy)
			{
				e.Leblanc_W_RangeEffect.SetActive(true);
			}

			if (!sound.enabled)
			{
				sound.enabled = true;
			}

			// Going out of range ends the tether with no root and no extra damage.
			if (dist > chainRange)
			{
				InActive(e);

				bChain = false;				

				if(sound.enabled)
				{
					sound.enabled = false;
				}
			}
			else
			{
				if (secondAttack > 0)
				{
					// A dead target stops the coroutine at once through yield break.
					if (e.bDead)
					{
						sound.enabled = false;
						InActive(e);
						yield break;
					}

					secondAttack -= Time.deltaTime;

					if (secondAttack <= 0)
					{
						if (sound.enabled)
						{
							sound.enabled = false;
						}

						SoundManager.PlaySound(Global.SFX, 38);

						InActive(e);

						chain.SetPosition(0, player.transform.position);
						chain.SetPosition(1, player.transform.position);

						bChain = false;

						// player.bCopySkill picks the R damage and root effect, and it is cleared
						// afterwards so the next chain uses the plain values.
						if (!player.bCopySkill)
						{
							e.Damaged(player.second_skillDamage[1], Global.Skill_Data[player.C.index][(int)Skill.Type.E].AttackType, false, player, false, false);

							e.Lelanc_W_RootEffect.SetActive(true);
						}
						else
						{
							e.Damaged(player.second_skillDamage[3], Global.Skill_Data[player.C.index][(int)Skill.Type.R].AttackType, false, player, false, false);

							e.Lelanc_W_RootEffect_R.SetActive(true);

							player.bCopySkill = false;
						}

						// The root lasts 1.5 s whichever version landed, and the Q-timer bonus
						// below can fire again here.
						e.Rooted(1.5F, false);

						if (e.f_Leblanc_Q_Time > 0)
						{
							if (e.isCopySkill)
							{
								e.Damaged(player.second_skillDamage[3], Global.Skill_Data[player.C.index][(int)Skill.Type.R].AttackType, false, player, false, false);

								e.HitEffect(ObjectPool.Pool(e.Leblanc_Q_Hit_R_Pool, Global.Leblanc_Q_Hit_R, false), e.Lelanc_Q_Effect.transform.position);
							}
							else
							{
								e.Damaged(player.second_skillDamage[0], Global.Skill_Data[player.C.index][(int)Skill.Type.Q].AttackType, false, player, false, false);

								e.HitEffect(ObjectPool.Pool(e.Leblanc_Q_Hit_Pool, Global.Leblanc_Q_Hit, false), e.Lelanc_Q_Effect.transform.position);
							}

							e.f_Leblanc_Q_Time = 0;
						}
					}
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Returns its input unchanged, so damage equals the table value exactly.
	/// </summary>
	int CalculateDamage(int dmg)
	{
		int Damage = dmg;

		return Damage;
	}

	/// <summary>
	/// Hides hit effects, collapses both chain points onto the bullet, clears the target's range
	/// effect when one is given, and deactivates this object, which also stops its running
	/// coroutines.
	/// </summary>
	void InActive(Player target)
	{
		if (hitEffect != null)
		{
			hitEffect.SetActive(false);
		}

		if(hitEffect_R != null)
		{
			hitEffect_R.SetActive(false);
		}

		chain.SetPosition(0, transform.position);
		chain.SetPosition(1, transform.position);

		if (target != null)
		{
			target.Leblanc_W_RangeEffect.SetActive(false);
		}

		gameObject.SetActive(false);
	}
}
