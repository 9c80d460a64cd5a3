/*
 * Adds Lucian's four skills and passive on top of Player. Each public skill method checks the
 * state flags and its cooldown slot, then picks the direction, start point and crit once. In PVP
 * it sends these through the "SendSkill" RPC with a skill code (0 Q, 1 W, 2 E, 3 R, 4 passive
 * bullet, 5 ultimate bullet); offline it calls the matching overload directly. The overloads with
 * parameters do the shooting. Passive double shots follow Q, W and E. The owning client fires the
 * passive shots and the ultimate stream, and sends each bullet's final position to the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class Lucian : Player {
    public GameObject Passive_Bullet;
    public GameObject DashEffect;
    Vector2 Skill_Dir;
    public List<GameObject> Passive_List = new List<GameObject>();
    /// <summary>
    /// True while the ultimate runs. Q and W refuse to cast, pending passive shots are dropped, and
    /// clearing it ends the firing loop in ShootUltimate.
    /// </summary>
    public bool bUltimating;
    /// <summary>
    /// Passive shots that come due while this is true are dropped.
    /// </summary>
    public bool bUsingSkill;

    // Start is called before the first frame update
    void Start() {
        // Bullet prefabs are loaded from Resources by name. Q_Bullet, W_Bullet and R_Bullet are
        // fields inherited from Player.
        Passive_Bullet = Resources.Load("Lucian_Passive") as GameObject;

        Q_Bullet = Resources.Load("Lucian_Q") as GameObject;
        W_Bullet = Resources.Load("Lucian_W") as GameObject;
        R_Bullet = Resources.Load("Lucian_R") as GameObject;
    }

    /// <summary>
    /// Keys are read only for player index 0 with keyboard emulation on; holding Q, W or E calls the
    /// skill every physics step, so the cooldown checks inside each skill stop repeat casts. R
    /// toggles, so it is read only on the step its key goes down.
    /// </summary>
    void FixedUpdate() {
        // 플레이어가 내 캐릭터면서 키보드사용이 가능한 경우에만 키보드 입력받음.
        if (joystick != null && Player_Index == 0 && joystick.isKeyboardEmulation) {
            if (Input.GetKey(KeyCode.Q)) {
                Q();
            }
            if (Input.GetKey(KeyCode.W)) {
                W();
            }
            if (Input.GetKey(KeyCode.E)) {
                E();
            }
            if (Input.GetKeyDown(KeyCode.R)) {
                R();
            }
        }
    }

    /// <summary>
    /// In PVP only the owning client starts the double shot. It then sends each bullet to the
    /// others as code 4, so remote copies never run PassiveAttack themselves.
    /// </summary>
    public void Passive(float delay, Vector2 dir, bool bCrit) {
        if (GameEngine.mode == GameEngine.GameMode.PVP) {
            // 온라인모드일때에 내 네트워크 오브젝트 인경우에만 실행
            if (GameEngine.engine.player_network[Player_Index].IsMine) {
                StartCoroutine(PassiveAttack(delay, dir, bCrit));
            }
        } else {
            // PvE
            StartCoroutine(PassiveAttack(delay, dir, bCrit));
        }
    }

    // 온라인 모드의 패시브공격을 실행
    public void Net_PassiveAttack(Vector2 dir, bool bCrit, Vector3 startPos) {
        // Handles one code-4 bullet on a remote copy. startPos already holds the owner's left or
        // right offset, so no offset is added here.
        ChargingItem(true);
        SoundManager.PlaySound(Global.SFX, 44);
        GameObject bullet = ObjectPool.Pool(Passive_List, Passive_Bullet, true);
        Shoot(bullet, dir, bCrit, 4, startPos);
    }

    // 패시브 공격
    IEnumerator PassiveAttack(float delay, Vector2 dir, bool bCrit) {
        // Each of the two shots is checked again after its wait, so an ultimate, another skill or
        // a stun in the meantime cancels the rest of the pair.
        yield return new WaitForSeconds(delay);
        if (bUltimating || bUsingSkill || bStuned) {
            yield break;
        }
        ChargingItem(true);
        SoundManager.PlaySound(Global.SFX, 44);
        GameObject bullet = ObjectPool.Pool(Passive_List, Passive_Bullet, true);
        Vector3 start = Aim_Arrow.transform.position;
        Shoot(bullet, dir, bCrit, 4, start);
        // The first shot moves 0.6 units left and the second 0.6 units right, so the pair leaves
        // side by side. The offset is applied after Shoot, and the position sent to the others
        // includes it.
        bullet.transform.position = new Vector3(bullet.transform.position.x - 0.6f, bullet.transform.position.y, bullet.transform.position.z);
        if (GameEngine.mode == GameEngine.GameMode.PVP) {
            GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, Player_Index, 4, dir, bCrit, false, bullet.transform.position);
        }

        yield return new WaitForSeconds(0.2f);
        if (bUltimating || bUsingSkill || bStuned) {
            yield break;
        }
        ChargingItem(true);
        SoundManager.PlaySound(Global.SFX, 44);
        bullet = ObjectPool.Pool(Passive_List, Passive_Bullet, true);
        start = Aim_Arrow.transform.position;
        Shoot(bullet, dir, bCrit, 4, start);
        bullet.transform.position = new Vector3(bullet.transform.position.x + 0.6f, bullet.transform.position.y, bullet.transform.position.z);
        if (GameEngine.mode == GameEngine.GameMode.PVP) {
            GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, Player_Index, 4, dir, bCrit, false, bullet.transform.position);
        }
    }


    // Q스킬 사용시 실행
    public void Q() {
        // If Lucian is ultimating, stunned, dead or has skills stopped, nothing is cast and the
        // cooldown is not started.
        if (bUltimating || bStuned || bStopSkill || bDead) {
            return;
        }
        // A slot at zero or below means the skill is ready. Starting the cooldown right after the
        // cast makes the next key-held FixedUpdate skip it.
        if (SkillCooltime[0] <= 0)
        {
            Skill_Dir = CalcShootDir();
            Vector3 startPos = Aim_Arrow.transform.position;
            // The crit is rolled once here and sent with the cast, so every client applies the
            // same result.
            bool bCrit = CalcCritChance(Crit);
            if (GameEngine.mode == GameEngine.GameMode.PVP) {
                // AllBufferedViaServer also delivers the call back to this client, so in PVP the
                // sender fires through the overload, the same way the other clients do.
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.AllBufferedViaServer, Player_Index, 0, Skill_Dir, bCrit, false, startPos);
            } else {
                Q(Skill_Dir, bCrit, startPos);
            }

            SkillCooldown(0, false);
        }
    }

    public void Q(Vector2 dir, bool bCrit, Vector3 startPos) {
        SoundManager.PlaySound(Global.SFX, 45);
        ChargingItem(true);
        // bUsingSkill is cleared again before this method returns, so it does not cancel the
        // passive that fires 0.5 seconds later.
        bUsingSkill = true;
        StopAiming(0.4f);
        StopMove(0.4f);
        StopSkill(0.4f);
        GameObject bullet = ObjectPool.Pool(Q_List, Q_Bullet, true);
        Shoot(bullet, dir, bCrit, 0, startPos);
        // Queues the passive double shot 0.5 s after the Q bullet, with the same direction and
        // crit.
        Passive(0.5f, dir, bCrit);
        bUsingSkill = false;
    }

    // W스킬 사용시 실행
    public void W() {
        if (bUltimating || bStuned || bStopSkill || bDead) {
            return;
        }
        if (SkillCooltime[1] <= 0)
        {
            Skill_Dir = CalcShootDir();
            Vector3 startPos = Aim_Arrow.transform.position;
            bool bCrit = CalcCritChance(Crit);
            if (GameEngine.mode == GameEngine.GameMode.PVP) {
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill",RpcTarget.AllBufferedViaServer, Player_Index, 1, Skill_Dir, bCrit, false, startPos);
            } else {
                W(Skill_Dir, bCrit, startPos);
            }

            SkillCooldown(1, false);
        }
    }

    public void W(Vector2 dir, bool bCrit, Vector3 startPos) {
        SoundManager.PlaySound(Global.SFX, 50);
        ChargingItem(true);
        bUsingSkill = true;
        GameObject bullet = ObjectPool.Pool(W_List, W_Bullet, true);
        StopAiming(0.4f);
        StopMove(0.4f);
        StopSkill(0.4f);
        // The W bullet itself is never critical; bCrit reaches only the passive shots that follow
        // it.
        Shoot(bullet, dir, false, 1, startPos);
        Passive(0.5f, dir, bCrit);
        bUsingSkill = false;
    }

    // E스킬 사용시 실행
    public void E() {
        // Unlike Q and W, E also refuses while rooted or while movement is stopped, but it is
        // allowed during the ultimate.
        if (bStuned || bRooted || bStopSkill || bStopMove || bDead) {
            return;
        }
        if (SkillCooltime[2] <= 0) {
            SoundManager.PlaySound(Global.SFX, 42);
            ChargingItem(true);
            bUsingSkill = true;
            Skill_Dir = CalcShootDir();
            bool bCrit = CalcCritChance(Crit);
            float posX = 0;
            // The AI dashes 10 units to a random side, and a player dashes 10 units the way it
            // faces. MoveLimit then clamps the target to the screen bounds.
            if (bAI) {
                int num = Random.Range(0, 2);
                if (num == 0) {
                    posX = transform.position.x + 10;
                } else {
                    posX = transform.position.x - 10;
                }
            } else {
                if (lookRight) {
                    posX = transform.position.x + 10;
                } else {
                    posX = transform.position.x - 10;
                }
            }
            Vector3 pos = new Vector3(MoveLimit(posX, GameEngine.minScreenSize, GameEngine.maxScreenSize), transform.position.y, transform.position.z);
            if (GameEngine.mode == GameEngine.GameMode.PVP) {
                // Code 2 goes only to Others, with a zero position. This client dashes locally,
                // and a remote copy plays the dash without moving.
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, Player_Index, 2, Skill_Dir, bCrit, false, Vector3.zero);
            }
            StartCoroutine(MoveDash(pos, Skill_Dir, bCrit));
            // The cooldown starts when the dash begins, not when it ends.
            SkillCooldown(2);
        }
    }

    public void E(bool RPC, Vector2 dir, bool bCrit) {
        SoundManager.PlaySound(Global.SFX, 42);
        ChargingItem(true);
        bUsingSkill = true;
        Debug.Log("StartDash");
        StartCoroutine(MoveDash(dir, bCrit));
    }

    /// <summary>
    /// Dash used on remote copies: holds the skill animation and the stop flags for 0.4 s without
    /// changing position, then queues the passive.
    /// </summary>
    public IEnumerator MoveDash(Vector2 dir, bool bCrit) {
        bDash = true;
        DashEffect.SetActive(true);
        bUsingSkill_base = true;
        // The trigger is set only when the animator is not already in the Skill state, so it is
        // not fired again while that state plays.
        if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Skill")) {
            anim.SetTrigger("isSkill");
        }
        bStopSkill = true;
        bStopMove = true;
        yield return new WaitForSeconds(0.4f);
        bUsingSkill_base = false;
        bDash = false;
        if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Idle")) {
            anim.SetTrigger("isIdle");
        }
        Passive(0.1f, dir, bCrit);
        bUsingSkill = false;
        bStopSkill = false;
        bStopMove = false;
        DashEffect.SetActive(false);
    }

    /// <summary>
    /// Local dash toward pos. Lucian turns to face the target, then moves at 30 units per second
    /// for 0.4 s, which covers at most 12 units. A full 10-unit dash therefore arrives after about
    /// 0.33 s and holds there for the rest of the time.
    /// </summary>
    public IEnumerator MoveDash(Vector3 pos, Vector2 dir, bool bCrit) {
        bDash = true;
        if (pos.x > transform.position.x) {
            if (!lookRight) {
                Flip();
            }
        } else {
            if (lookRight) {
                Flip();
            }
        }
        DashEffect.SetActive(true);

        float time = 0.4f;
        while (time > 0) {
            time -= Time.deltaTime;

            bUsingSkill_base = true;
            if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Skill")) {
                anim.SetTrigger("isSkill");
            }
            bStopSkill = true;
            bStopMove = true;
            transform.position = Vector3.MoveTowards(transform.position, pos, 30 * Time.deltaTime);

            yield return null;
        }
        bUsingSkill_base = false;
        bDash = false;
        if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Idle")) {
            anim.SetTrigger("isIdle");
        }
        // The passive after a dash waits only 0.1 s and uses the direction aimed when E was
        // pressed.
        Passive(0.1f, dir, bCrit);
        bUsingSkill = false;
        bStopSkill = false;
        bStopMove = false;
        DashEffect.SetActive(false);
    }

    // R스킬 사용시 실행
    public void R() {
        // Only a stun, stopped skills or death block R; rooting does not.
        if (bStuned || bStopSkill || bDead) {
            return;
        }
        // Pressing R while the ultimate runs sends a cancel, a zero direction and zero position,
        // which the overload reads as a stop.
        if (!bUltimating) {
            if (SkillCooltime[3] <= 0) {
                Vector2 dir = CalcShootDir();
                Vector3 pos = Aim_Arrow.transform.position;
                if (GameEngine.mode == GameEngine.GameMode.PVP) {
                    GameEngine.engine.player_network[Player_Index].RPC("SendSkill",RpcTarget.AllBufferedViaServer, Player_Index, 3, dir, false, false, pos);
                } else {
                    R(dir, false, pos);
                }
            }
        } else {
            if (GameEngine.mode == GameEngine.GameMode.PVP) {
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.AllBufferedViaServer, Player_Index, 3, Vector2.zero, false, false, Vector3.zero);
            } else {
                R(Vector2.zero, false, Vector3.zero);
            }
        }
    }
    /// <summary>
    /// Toggles the ultimate: a call with a direction starts firing, a cancel (no direction) clears
    /// bUltimating, and that ends the firing loop on its next check. A remote copy, which never
    /// fires and so never clears bUltimating itself, reads the owner's next start as a start.
    /// </summary>
    public void R(Vector2 dir, bool bCrit, Vector3 startPos) {
        if (!bUltimating || !dir.Equals(Vector2.zero)) {
            bUltimating = true;
            ChargingItem(true);
            bUsingSkill = true;
            StopAiming(3f);
            // The bullet count grows by 5 for each level in skillLevel[3] of C: level 0 gives 20
            // bullets and level 2 gives 30.
            int ShootAmount = 20 + (5 * C.skillLevel[3]);
            if (GameEngine.mode == GameEngine.GameMode.PVP) {
                // 온라인 모드일때에 내 오브젝트인 경우에만 실행함.
                if (GameEngine.engine.player_network[Player_Index].IsMine) {
                    StartCoroutine(ShootUltimate(dir, ShootAmount));
                }
            } else {
                StartCoroutine(ShootUltimate(dir, ShootAmount));
            }
        } else {
            // On cancel, aiming is stopped for 0.1 s. ShootUltimate sees bUltimating false at its
            // next loop check and exits.
            StopAiming(0.1f);
            bUltimating = false;
        }
    }

    // 온라인 모드일때 다른 유저에게 실행 시키기 위해 만듬.
    public void Net_UltimateShhot(Vector2 dir, Vector3 pos) {
        SoundManager.PlaySound(Global.SFX, 47);
        GameObject bullet = ObjectPool.Pool(R_List, R_Bullet, true);
        Shoot(bullet, dir, false, 3, pos);
    }

    public IEnumerator ShootUltimate(Vector2 dir, int shootAmount) {
        Debug.Log("Ult : " + shootAmount);
        SoundManager.PlaySound(Global.SFX, 48);
        int RemainBullets = shootAmount;
        // Spreads the volley over about 3 seconds: 20 bullets come 0.15 s apart and 30 bullets 0.1
        // s apart, matching the 3 s StopAiming set in R.
        float ShootTime = 3f / shootAmount;
        // Each pass fires two bullets, one offset 1 unit left and one 1 unit right. The condition
        // is checked only at the start of a pass, so a cancel or stun takes effect after the
        // current pair.
        while (bUltimating && RemainBullets > 0 && !bStuned) {
            RemainBullets--;
            GameObject bullet = ObjectPool.Pool(R_List, R_Bullet, true);
            Vector3 startPos = Aim_Arrow.transform.position;
            SoundManager.PlaySound(Global.SFX, 47);
            Shoot(bullet, dir, false, 3, startPos);
            bullet.transform.position = new Vector3(bullet.transform.position.x - 1f, bullet.transform.position.y, bullet.transform.position.z);
            if (GameEngine.mode == GameEngine.GameMode.PVP) {
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, Player_Index, 5, dir, false, false, bullet.transform.position);
            }
            yield return new WaitForSeconds(ShootTime);
            RemainBullets--;
            bullet = ObjectPool.Pool(R_List, R_Bullet, true);
            startPos = Aim_Arrow.transform.position;
            SoundManager.PlaySound(Global.SFX, 47);
            Shoot(bullet, dir, false, 3, startPos);
            bullet.transform.position = new Vector3(bullet.transform.position.x + 1f, bullet.transform.position.y, bullet.transform.position.z);
            if (GameEngine.mode == GameEngine.GameMode.PVP) {
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", RpcTarget.Others, Player_Index, 5, dir, false, false, bullet.transform.position);
            }
            yield return new WaitForSeconds(ShootTime);
        }
        // However the loop ends, by cancel, stun or running out, the flags are cleared and the
        // cooldown for slot 3 starts here.
        bUltimating = false;
        bUsingSkill = false;
        SkillCooldown(3);
    }
}
