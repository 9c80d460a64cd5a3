using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;


/// <summary>
/// Q throws a sigil that the next hit pops, W a chain that roots after 1.5 s, E a dash that a
/// second E returns, and R repeats the last of them as a copy with the ultimate's damage. In PVP
/// each cast goes through the "SendSkill" RPC; a copy is sent as the copied skill with copy set.
/// </summary>
public class Leblanc : Player
{
	public bool bCopySkill;

	public Player MirrorPassive;

	// 마지막으로 사용한 스킬 (-1 : 없음)
	int lastSkill = -1;

	Vector3 dashStartPos;
	float fReturnTime;

	Vector3 copyDashStartPos;
	float fCopyReturnTime;

	void Start()
	{
		Q_Bullet = Resources.Load("Leblanc_Q") as GameObject;

		W_Bullet = Resources.Load("Leblanc_W") as GameObject;
	}

	/// <summary>
	/// Player.OnEnable takes her data C when the match switches her on (in PVP once it has
	/// started); the illusion is made from it then.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();

		if (!bIllusion && MirrorPassive == null && (GameEngine.mode != GameEngine.GameMode.PVP || GameEngine.engine.bGameStart))
		{
			CreateMirror();
		}
	}

	void FixedUpdate()
	{
		//되돌아가기 가능 시간
		if (fReturnTime > 0)
		{
			fReturnTime -= Time.deltaTime;
		}

		if (fCopyReturnTime > 0)
		{
			fCopyReturnTime -= Time.deltaTime;
		}

		#region Keyboard

		if (joystick == null || bIllusion)
		{
			return;
		}

		if (Player_Index == 0)
		{
			if (joystick.isKeyboardEmulation)
			{
				if (Input.GetKey(KeyCode.Q))
				{
					Q(false);
				}

				if (Input.GetKey(KeyCode.W))
				{
					W(false);
				}

				if (Input.GetKey(KeyCode.E))
				{
					E(false);
				}

				if (Input.GetKey(KeyCode.R))
				{
					R();
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// The illusion is made once, hidden, so that MirrorPassive is there for Dead.
	/// </summary>
	void CreateMirror()
	{
		GameObject mirror = Instantiate(Global.Characters[C.index]);
		mirror.SetActive(false);

		MirrorPassive = mirror.GetComponent<Player>();
		MirrorPassive.bIllusion = true;
		MirrorPassive.C = C;
		MirrorPassive.Player_Index = Player_Index;
		MirrorPassive.enemy = enemy;
		MirrorPassive.bAI = false;
		MirrorPassive.joystick = null;

		MirrorPassive.sprites = new List<SpriteRenderer>();
		if (MirrorPassive.character_images.GetComponent<SpriteRenderer>() != null)
		{
			MirrorPassive.sprites.Add(MirrorPassive.character_images.GetComponent<SpriteRenderer>());
		}
		MirrorPassive.SetSpriteRenderer(MirrorPassive.character_images);

		GameObject setup = Instantiate(Resources.Load<GameObject>("Prefabs/UI_Prefabs/HP_Bar"));
		setup.transform.SetParent(UICamera.mainCamera.transform);
		setup.transform.localScale = Vector3.one;
		MirrorPassive.HP_Bar = setup.GetComponent<HP_Status>();
		MirrorPassive.HP_Bar.p = MirrorPassive;
		setup.SetActive(false);

		if (GameEngine.mode == GameEngine.GameMode.PVP)
		{
			GameEngine.engine.leblanc_illusion[Player_Index] = mirror.GetComponent<PhotonView>();
		}
	}

	/// <summary>
	/// Player.CheckHP calls this on every HP update under 40 %; once a match she turns invisible
	/// for a second and leaves an illusion that walks on for a few seconds.
	/// </summary>
	public void Passive()
	{
		if (bIllusion || bIllusion_Active || bDead)
		{
			return;
		}

		bIllusion_Active = true;
		StartCoroutine(Mirror());
	}

	IEnumerator Mirror()
	{
		SoundManager.PlaySound(Global.SFX, 33);

		//분신 생성
		MirrorPassive.transform.position = transform.position;
		MirrorPassive.transform.localScale = transform.localScale;
		MirrorPassive.lookRight = lookRight;
		MirrorPassive.gameObject.layer = gameObject.layer;
		MirrorPassive.enemy = enemy;
		MirrorPassive.MaxHP = MaxHP;
		MirrorPassive.CurrentHP = CurrentHP;
		MirrorPassive.ad_Defence = ad_Defence;
		MirrorPassive.ap_Defence = ap_Defence;
		MirrorPassive.Speed = Speed;
		MirrorPassive.bDead = false;
		MirrorPassive.gameObject.SetActive(true);
		MirrorPassive.HP_Bar.gameObject.SetActive(true);
		MirrorPassive.HP_Bar.HPStatus(true);

		//은신
		Invisible(false);

		float x = MirrorPassive.lookRight ? transform.position.x + 10f : transform.position.x - 10f;
		Vector3 target = new Vector3(MoveLimit(x, GameEngine.minScreenSize, GameEngine.maxScreenSize), transform.position.y, transform.position.z);

		if (MirrorPassive.anim != null)
		{
			MirrorPassive.anim.SetTrigger("isWalk");
		}

		float time = 0;
		while (time < 4f && !MirrorPassive.bDead && !GameEngine.engine.bGameOver)
		{
			time += Time.deltaTime;

			if (time >= 1f && bInvisible && !bDead)
			{
				Invisible(true);
			}

			MirrorPassive.transform.position = Vector3.MoveTowards(MirrorPassive.transform.position, target, Speed * Time.deltaTime);

			yield return null;
		}

		if (bInvisible && !bDead)
		{
			Invisible(true);
		}

		//분신 제거
		if (!MirrorPassive.bDead)
		{
			MirrorPassive.HP_Bar.gameObject.SetActive(false);
			MirrorPassive.gameObject.SetActive(false);
		}
	}

	public void Q(bool bRPC)
	{
		if (bStuned || bDead)
		{
			return;
		}

		Vector2 dir = CalcShootDir();

		bool bCrit = CalcCritChance(Crit);

		Vector3 startPos = Aim_Arrow.transform.position;

		//쿨타임 검사
		if (SkillCooltime[(int)Skill.Type.Q] <= 0)
		{
			//온라인 게임일 경우
			if (GameEngine.mode == GameEngine.GameMode.PVP)
			{
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, (int)Skill.Type.Q, dir, bCrit, false, startPos });
			}
			else
			{
				Q(dir, bCrit, startPos, false);
			}

			lastSkill = (int)Skill.Type.Q;

			SkillCooldown((int)Skill.Type.Q, false);
		}
	}

	/// <summary>
	/// Runs on every client. bCopy fires the ultimate's copy of the sigil.
	/// </summary>
	public void Q(Vector2 dir, bool bCrit, Vector3 startPos, bool bCopy)
	{
		SoundManager.PlaySound(Global.SFX, 31);

		ChargingItem(true);

		GameObject bullet = ObjectPool.Pool(Q_List, Q_Bullet, true);

		bullet.GetComponent<Leblanc_Q>().bCopy = bCopy;

		StopAiming(0.35F);

		StopMove(0.2F);

		Shoot(bullet, dir, bCrit, bCopy ? (int)Skill.Type.R : (int)Skill.Type.Q, startPos);
	}

	public void W(bool bRPC)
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
			if (GameEngine.mode == GameEngine.GameMode.PVP)
			{
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, (int)Skill.Type.W, dir, false, false, startPos });
			}
			else
			{
				W(dir, false, startPos, false);
			}

			lastSkill = (int)Skill.Type.W;

			SkillCooldown((int)Skill.Type.W, false);
		}
	}

	/// <summary>
	/// Runs on every client. The chain reads player.bCopySkill when its 1.5 s are up.
	/// </summary>
	public void W(Vector2 dir, bool bCrit, Vector3 startPos, bool bCopy)
	{
		SoundManager.PlaySound(Global.SFX, 32);

		ChargingItem(true);

		GameObject bullet = ObjectPool.Pool(W_List, W_Bullet, true);

		bullet.GetComponent<Leblanc_W>().player = this;

		bullet.GetComponent<Leblanc_W>().bCopy = bCopy;

		bCopySkill = bCopy;

		StopAiming(0.35F);

		StopMove(0.2F);

		Shoot(bullet, dir, false, bCopy ? (int)Skill.Type.R : (int)Skill.Type.W, startPos);
	}

	/// <summary>
	/// Dashes 10 units the way she faces; a second E while the dash lasts takes her back. In PVP
	/// it goes to Others, as Ezreal's and Kennen's E do, and the remote copy runs it with bRPC.
	/// </summary>
	public void E(bool bRPC = false)
	{
		if (!bRPC && (bStuned || bRooted || bDead))
		{
			return;
		}

		//되돌아가기
		if (fReturnTime > 0)
		{
			if (bDash)
			{
				return;
			}

			if (GameEngine.mode == GameEngine.GameMode.PVP && !bRPC)
			{
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, new object[] { Player_Index, (int)Skill.Type.E, Vector2.zero, false, false, Vector3.zero });
			}

			ReturnDash();
			return;
		}

		if (SkillCooltime[(int)Skill.Type.E] <= 0 || bRPC)
		{
			if (GameEngine.mode == GameEngine.GameMode.PVP && !bRPC)
			{
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, new object[] { Player_Index, (int)Skill.Type.E, Vector2.zero, false, false, Vector3.zero });
			}

			Dash(false);

			lastSkill = (int)Skill.Type.E;

			if (!bRPC)
			{
				SkillCooldown((int)Skill.Type.E, false);
			}
		}
	}

	/// <summary>
	/// The ultimate's copy of E: a dash, or, while that dash lasts, the way back.
	/// </summary>
	public void E(bool bRPC, bool bCopy)
	{
		if (fCopyReturnTime > 0)
		{
			if (!bDash)
			{
				ReturnCopyDash();
			}
		}
		else
		{
			Dash(true);
		}
	}

	void Dash(bool bCopy)
	{
		SoundManager.PlaySound(Global.SFX, 35);

		ChargingItem(true);

		float x = 0;

		if (bAI)
		{
			if (Random.Range(0, 2) == 0)
			{
				x = transform.position.x + 10F;
			}
			else
			{
				x = transform.position.x - 10F;
			}
		}
		else
		{
			if (lookRight)
			{
				x = transform.position.x + 10F;
			}
			else
			{
				x = transform.position.x - 10F;
			}
		}

		Vector3 pos = new Vector3(MoveLimit(x, GameEngine.minScreenSize, GameEngine.maxScreenSize), transform.position.y, transform.position.z);

		// The way back stays open for 3 seconds.
		if (bCopy)
		{
			copyDashStartPos = transform.position;
			fCopyReturnTime = 3f;
		}
		else
		{
			dashStartPos = transform.position;
			fReturnTime = 3f;
		}

		StartCoroutine(MoveDash(pos));
	}

	IEnumerator MoveDash(Vector3 pos)
	{
		bDash = true;

		if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Skill"))
		{
			anim.SetTrigger("isSkill");
		}

		float time = 0.3f;
		while (time > 0)
		{
			time -= Time.deltaTime;

			bStopMove = true;

			transform.position = Vector3.MoveTowards(transform.position, pos, 35 * Time.deltaTime);

			yield return null;
		}

		bDash = false;

		bStopMove = false;
	}

	/// <summary>
	/// Takes her back to where the E dash started, while it lasts. Player.Dead calls it to close the
	/// dash; a dead Leblanc stays where she fell.
	/// </summary>
	public void ReturnDash()
	{
		if (fReturnTime <= 0)
		{
			return;
		}

		fReturnTime = 0;

		if (bDead)
		{
			return;
		}

		SoundManager.PlaySound(Global.SFX, 36);

		transform.position = dashStartPos;
	}

	/// <summary>
	/// The same for the dash copied by R.
	/// </summary>
	public void ReturnCopyDash()
	{
		if (fCopyReturnTime <= 0)
		{
			return;
		}

		fCopyReturnTime = 0;

		if (bDead)
		{
			return;
		}

		SoundManager.PlaySound(Global.SFX, 36);

		transform.position = copyDashStartPos;
	}

	/// <summary>
	/// Repeats the last of Q, W or E as a copy with the ultimate's damage; with a copied dash still
	/// open, R takes her back instead.
	/// </summary>
	public void R()
	{
		if (bStuned || bDead)
		{
			return;
		}

		//복사한 대시 되돌아가기
		if (fCopyReturnTime > 0)
		{
			if (bDash)
			{
				return;
			}

			if (GameEngine.mode == GameEngine.GameMode.PVP)
			{
				GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, new object[] { Player_Index, (int)Skill.Type.E, Vector2.zero, false, true, Vector3.zero });
			}

			ReturnCopyDash();
			return;
		}

		//쿨타임 검사
		if (SkillCooltime[(int)Skill.Type.R] <= 0)
		{
			Vector2 dir = CalcShootDir();

			Vector3 startPos = Aim_Arrow.transform.position;

			switch (lastSkill)
			{
				case (int)Skill.Type.Q:
					bool bCrit = CalcCritChance(Crit);
					if (GameEngine.mode == GameEngine.GameMode.PVP)
					{
						GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, (int)Skill.Type.Q, dir, bCrit, true, startPos });
					}
					else
					{
						Q(dir, bCrit, startPos, true);
					}
					break;

				case (int)Skill.Type.W:
					if (GameEngine.mode == GameEngine.GameMode.PVP)
					{
						GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, (int)Skill.Type.W, dir, false, true, startPos });
					}
					else
					{
						W(dir, false, startPos, true);
					}
					break;

				case (int)Skill.Type.E:
					if (bRooted)
					{
						return;
					}
					if (GameEngine.mode == GameEngine.GameMode.PVP)
					{
						GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, new object[] { Player_Index, (int)Skill.Type.E, Vector2.zero, false, true, Vector3.zero });
					}
					E(false, true);
					break;

				default:
					//복사할 스킬 없음
					return;
			}

			SoundManager.PlaySound(Global.SFX, 39);

			SkillCooldown((int)Skill.Type.R, false);
		}
	}
}
