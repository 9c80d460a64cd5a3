/*
 * Drives Ezreal's four skills. The no-argument Q, W and R check stun, death and cooldown. In PVP
 * they send a buffered SendSkill RPC to all clients via the server; otherwise they call their
 * overload directly with the same direction, crit flag and start position, and then start the
 * cooldown. E also checks root, plays its effects locally, tells only the other clients, and
 * dashes 10 units sideways through a MoveFlash coroutine. Projectile prefabs are loaded from
 * Resources once and drawn from per-skill pool lists.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class Ezreal : Player
{
	public GameObject Ezreal_R_PrepareEffect;

	public GameObject Ezreal_W_AttackEffect;

	void Start()
	{
		// Prefabs are loaded by name from a Resources folder; a missing asset leaves the field
		// null through the as-cast.
		Q_Bullet = Resources.Load("Ezreal_Q") as GameObject;

		W_Bullet = Resources.Load("Ezreal_W") as GameObject;

		E_Bullet = Resources.Load("Ezreal_E") as GameObject;

		R_Bullet = Resources.Load("Ezreal_R") as GameObject;
	}

	void FixedUpdate()
	{
		#region Keyboard

		if (joystick == null)
		{
			return;
		}

		// Only player index 0 reads the keyboard, and only under keyboard emulation; GetKey is
		// true on every physics step while a key is held, so the cooldown checks inside each skill
		// stop repeated casts.
		if (Player_Index == 0)
		{
			if (joystick.isKeyboardEmulation)
			{
				if (Input.GetKey(KeyCode.Q))
				{
					Q();
				}

				if (Input.GetKey(KeyCode.W))
				{
					W();
				}

				if (Input.GetKey(KeyCode.E))
				{
					E();
				}

				if (Input.GetKey(KeyCode.R))
				{
					R();
				}
			}	
		}

		#endregion
	}

	public void Passive()
	{
		//쿨타임 감소
		for(int i=0;i<SkillCooltime.Length;i++)
		{
			// Each call lowers every skill's counter by one; a counter may go below zero, and the
			// <= 0 checks still treat that as ready.
			SkillCooltime[i]--;
		}
	}

	public void Q(bool bRPC = false)
	{
		if (bStuned || bDead)
		{
			return;
		}

		Vector2 dir = CalcShootDir();

		bool bCrit = CalcCritChance(Crit);

		// Direction, crit roll and start position are computed once, so in PVP every client
		// receives the same crit result and origin instead of rolling its own.
		Vector3 startPos = Aim_Arrow.transform.position;

		//쿨타임 검사
		if (SkillCooltime[(int)Skill.Type.Q] <= 0)
		{
			//온라인 게임일 경우
			if (GameEngine.mode == GameEngine.GameMode.PVP)
			{
				//스킬 슈팅데이터 전송
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.AllBufferedViaServer, new object[] { Player_Index, (int)Skill.Type.Q, dir,bCrit,false,startPos });
			}
			else
			{
				//개별실행
				Q(dir, bCrit, startPos);
			}

			//쿨타임 가동
			SkillCooldown((int)Skill.Type.Q, false);
		}
	}

	/// <summary>
	/// Does the actual shot: sound, ChargingItem, a bullet from the Q pool, 0.35 s of frozen aiming
	/// and 0.2 s of frozen movement, then Shoot along dir from startPos with the given crit.
	/// </summary>
	public void Q(Vector2 dir, bool bCrit, Vector3 startPos)
	{
		//사운드 재생
		SoundManager.PlaySound(Global.SFX, 10);

		ChargingItem(true);

		//스킬 오브젝트 점검 및 풀링
		GameObject bullet = ObjectPool.Pool(Q_List, Q_Bullet, true);

		StopAiming(0.35F);

		StopMove(0.2F);

		//스킬 오브젝트 슈팅
		Shoot(bullet, dir, bCrit, (int)Skill.Type.Q,startPos);
	}

	public void W()
	{
		if (bStuned || bDead)
		{
			return;
		}

		Vector2 dir = CalcShootDir();

		Vector3 startPos = Aim_Arrow.transform.position;

		//쿨타임 검사
		if (SkillCooltime[(int)Skill.Type.W] <= 0)
		{
			//온라인 게임일 경우
			if(GameEngine.mode == GameEngine.GameMode.PVP)
			{
				//스킬 슈팅데이터 전송
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.AllBufferedViaServer, new object[] { Player_Index, (int)Skill.Type.W, dir , false, false, startPos });
			}
			else
			{
				//개별실행
				W(dir,false, startPos);
			}

			//쿨타임 가동
			SkillCooldown((int)Skill.Type.W, false);	
		}
	}

	/// <summary>
	/// Same sequence as the Q overload, but Shoot always receives false for crit whatever bCrit
	/// holds.
	/// </summary>
	public void W(Vector2 dir, bool bCrit, Vector3 startPos)
	{
		//사운드 재생
		SoundManager.PlaySound(Global.SFX, 12);

		ChargingItem(true);

		//스킬 오브젝트 점검 및 풀링
		GameObject bullet = ObjectPool.Pool(W_List, W_Bullet, true);

		StopAiming(0.35F);

		StopMove(0.2F);

		Shoot(bullet, dir, false, (int)Skill.Type.W, startPos);
	}

	/// <summary>
	/// Unlike Q, W and R, this cast is also blocked while rooted, and the RPC to Others carries
	/// zero direction and position.
	/// </summary>
	public void E()
	{
		//스턴 체크
		if (bStuned)
		{
			return;
		}

		//속박 체크
		if(bRooted)
		{
			return;
		}

		//사망시
		if (bDead)
		{
			return;
		}

		//쿨타임 검사
		if (SkillCooltime[(int)Skill.Type.E] <= 0)
		{
			//온라인일 경우
			if (GameEngine.mode == GameEngine.GameMode.PVP)
			{
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.Others, new object[] { Player_Index, (int)Skill.Type.E, Vector2.zero,false,false,Vector3.zero });
			}

			//사운드 재생
			SoundManager.PlaySound(Global.SFX, 15);

			ChargingItem(true);

			//애니메이션
			if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Skill"))
			{
				// The trigger is set only when the animator is not already in the Skill state.
				anim.SetTrigger("isSkill");
			}

			float x = 0;
			
			// The dash goes 10 units left or right: an AI picks a side with Random.Range(0, 2),
			// which returns 0 or 1; a human goes the way the character faces.
			if(bAI)
			{
				int dir = Random.Range(0, 2);

				if (dir == 0)
				{
					x = this.transform.position.x + 10F;
				}
				else
				{
					x = this.transform.position.x - 10F;
				}				
			}
			else
			{
				if(lookRight)
				{
					x = this.transform.position.x + 10F;
				}
				else
				{
					x = this.transform.position.x - 10F;
				}
			}

			// Only x moves, clamped by MoveLimit to the screen bounds; for example, x = 5 facing
			// right aims at 15, which is then limited to maxScreenSize.
			Vector3 startPos = new Vector3(MoveLimit(x, GameEngine.minScreenSize, GameEngine.maxScreenSize), this.transform.position.y, this.transform.position.z);

			StartCoroutine(MoveFlash(startPos));

			SkillCooldown((int)Skill.Type.E, false);
		}
	}

	/// <summary>
	/// Variant with no destination: it replays sound, charge and animation, then runs the
	/// position-free MoveFlash.
	/// </summary>
	public void E(bool bRPC = false)
	{
		//사운드 재생
		SoundManager.PlaySound(Global.SFX, 15);

		ChargingItem(true);

		//애니메이션
		if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Skill"))
		{
			anim.SetTrigger("isSkill");
		}

		StartCoroutine(MoveFlash());
	}

	/// <summary>
	/// Locks movement and sets bDashing for 0.6 s in total; after 0.15 s it fires the E bullet, but
	/// only when enemy.b_Ez_W_Hit is above zero.
	/// </summary>
	public IEnumerator MoveFlash()
	{
		bDashing = true;

		bStopMove = true;

		yield return new WaitForSeconds(0.15F);

		//오브젝트 점검 및 풀링
		if (enemy.b_Ez_W_Hit > 0)
		{
			GameObject bullet = ObjectPool.Pool(E_List, E_Bullet, true);

			Shoot(bullet, Vector2.zero, false, (int)Skill.Type.E, Vector3.zero);
		}

		yield return new WaitForSeconds(0.45F);

		bDashing = false;

		bStopMove = false;
	}

	/// <summary>
	/// Same 0.6 s lock, but the position jumps after 0.05 s and the conditional E shot follows 0.1
	/// s later.
	/// </summary>
	public IEnumerator MoveFlash(Vector3 pos)
	{
		bDashing = true;

		bStopMove = true;

		yield return new WaitForSeconds(0.05F);

		this.transform.position = pos;

		yield return new WaitForSeconds(0.1F);

		//오브젝트 점검 및 풀링
		if (enemy.b_Ez_W_Hit > 0)
		{
			GameObject bullet = ObjectPool.Pool(E_List, E_Bullet, true);

			Shoot(bullet, Vector2.zero, false, (int)Skill.Type.E, Vector3.zero);
		}

		yield return new WaitForSeconds(0.45F);

		bDashing = false;

		bStopMove = false;
	}

	public void R()
	{
		if(bStuned || bDead)
		{
			return;
		}

		//쿨타임 검사
		if (SkillCooltime[(int)Skill.Type.R] <= 0)
		{
			// Unlike Q and W, direction and start position are computed only after the cooldown
			// check passes.
			Vector2 dir = CalcShootDir();

			Vector3 startPos = Aim_Arrow.transform.position;

			//온라인 게임일 경우
			if (GameEngine.mode == GameEngine.GameMode.PVP)
			{
				//스킬 슈팅데이터 전송
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.AllBufferedViaServer, new object[] { Player_Index, (int)Skill.Type.R, dir, false, false, startPos });
			}
			else
			{
				//개별실행
				R(dir,false,startPos);
			}

			SkillCooldown((int)Skill.Type.R, false);
		}
	}

	/// <summary>
	/// Skills, aiming and movement are all blocked for 1 s, matching the 1 s wind-up in
	/// ShootUltimate.
	/// </summary>
	public void R(Vector2 dir, bool bCrit, Vector3 startPos)
	{
		//사운드 재생
		SoundManager.PlaySound(Global.SFX, 16);

		ChargingItem(true);

		StopSkill(1F);

		StopAiming(1F);

		StopMove(1F);

		StartCoroutine(ShootUltimate(dir, bCrit, startPos));
	}

	public IEnumerator ShootUltimate(Vector2 dir, bool bCrit,Vector3 startPos)
	{
		//애니메이션
		if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Ultimate"))
		{
			anim.SetTrigger("isUltimate");
		}

		//준비 시전
		if (Player_Index == 0)
		{
			// For player 0 the prepare effect sits at y = -2 unrotated; for the other player it
			// sits at y = 3 rotated 180 degrees, mirroring it.
			Ezreal_R_PrepareEffect.transform.position = new Vector3(this.transform.position.x, -2.0F, this.transform.position.z);

			Ezreal_R_PrepareEffect.transform.eulerAngles = Vector3.zero;
		}
		else
		{
			Ezreal_R_PrepareEffect.transform.position = new Vector3(this.transform.position.x, 3.0F, this.transform.position.z);

			Ezreal_R_PrepareEffect.transform.eulerAngles = new Vector3(0,0,-180);
		}

		Ezreal_R_PrepareEffect.SetActive(true);

		// After the wait, the bullet uses the dir and startPos captured at cast even if the
		// character has moved, and crit is passed as false.
		yield return new WaitForSeconds(1.0F);

		//오브젝트 리셋
		Ezreal_R_PrepareEffect.SetActive(false);

		//오브젝트 점검 및 풀링
		GameObject bullet = ObjectPool.Pool(R_List, R_Bullet, true);

		//오브젝트 슈팅
		Shoot(bullet, dir, false, (int)Skill.Type.R,startPos);
	}
}
