/*
 * Lucian's passive shot flies at speed 50 and is used up by the first enemy-layer or layer-11
 * collider it touches. It breaks a Banshee shield instead of hitting; otherwise it deals half the
 * caster's ad, applies on-hit items and lowers the E cooldown counter by one.
 */
using UnityEngine;


public class Lucian_Passive : Bullet
{
	void Start()
	{
		speed = 50;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.layer == p.enemy.gameObject.layer || col.gameObject.layer == 11)
		{
			Player e = col.GetComponent<Player>();

			if (e.bBanshee)
			{
				e.Shield_Banshee.SetActive(false);

				e.bBanshee = false;
			}
			else
			{
				SoundManager.PlaySound(Global.SFX, 43);

				// The cast truncates, so an ad of 75 gives 37 damage.
				e.Damaged(CalculateDamage((int)(p.ad * 0.5F)), 0, bCrit, p,true,false);

				e.HitEffect( ObjectPool.Pool(e.Lucian_Passive_Hit_Pool, Global.Lucian_Passive_Hit, false), e.transform.position);

				p.SkillCooltime[(int)Skill.Type.E]--;

				p.Item_OnHit(e,bCrit);
			}

			gameObject.SetActive(false);
		}
	}

	int CalculateDamage(int dmg)
	{
		int Damage = dmg;

		return Damage;
	}

	void OnHit(int itemNum)
	{
		
	}
}
