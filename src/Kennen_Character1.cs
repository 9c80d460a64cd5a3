/*
 * Implements a Player subclass with four skills and a passive that stacks marks on enemies and
 * stuns on the third mark. Each marked enemy has an entry in StackTargets with a 3-second timer
 * that resets on every new mark, and FixedUpdate counts these timers down and clears stacks when
 * they expire. W can hit only marked enemies within range, so the passive list decides both W's
 * targets and whether its range indicator shows. In PVP mode Q, W and R send a buffered
 * "SendSkill" RPC to all clients, and the work runs when the RPC comes back. E runs locally and
 * only notifies the other clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kennen : Player
{
    public GameObject LightiningEffect;
    public GameObject Kennen_E_Effect;
    /// <summary>
    /// Pool of lightning effect objects that W_Attack reuses through ObjectPool.
    /// </summary>
    public List<GameObject> Kennen_Lightning = new List<GameObject>();

    /// <summary>
    /// Holds at most one entry per enemy, because CheckTarget refreshes an existing entry instead
    /// of adding a second one.
    /// </summary>
    public List<KennenPassiveController> StackTargets = new List<KennenPassiveController>();
    public GameObject Kennen_Ultimate;

    public GameObject W_Distance;

    public bool bKennenDash = false;
    /// <summary>
    /// Speed from before E doubled it; ReturnDash restores it.
    /// </summary>
    float originSpeed;
    private void Start()
    {

        // Prefab that ObjectPool clones or reuses into Q_List when Q fires.
        Q_Bullet = Resources.Load("Kennen_Q") as GameObject;

    }
    /// <summary>
    /// Adds a 3-second entry for a newly marked enemy, or resets an existing entry to 3 seconds, so
    /// repeated hits keep the marks alive.
    /// </summary>
    void CheckTarget(Player e)
    {
        if(!StackTargets.Exists(x => x.e == e))
        {
            StackTargets.Add(new KennenPassiveController(e,3f));
        }
        else
        {
            StackTargets.Find(x => x.e == e).passiveCooltime = 3f;
        }
    }
    /// <summary>
    /// Adds one mark. On the third mark the stun lasts 1.25 - stunTime*0.5, so stunTime 0.5 gives a
    /// 1.0 s stun. At stunTime 2.5 or more the method returns early: the stack stays at 3, the
    /// entry stays in the list and CheckKennenPassive is not called.
    /// </summary>
    public void Passive(Player e)
    {
        CheckTarget(e);
        e.nKennenStack++;
        if(e.nKennenStack >= 3)
        {
            SoundManager.PlaySound(Global.SFX, 28);
            float time = 1.25f - e.stunTime * 0.5f;
            if (time <= 0)
                return;
            e.Stuned(time);
            e.nKennenStack = 0;
            StackTargets.Remove(StackTargets.Find(x => x.e == e));
        }
        e.CheckKennenPassive();
    }
    /// <summary>
    /// Keyboard keys map to skills only for player 0 with keyboard emulation. Mark timers are
    /// ticked every physics step either way.
    /// </summary>
    void FixedUpdate()
    {
        if (joystick != null)
            if (Player_Index == 0 && joystick.isKeyboardEmulation)
            {
                if (Input.GetKey(KeyCode.Q))
                    Q();
                if (Input.GetKey(KeyCode.W))
                    W();
                if (Input.GetKey(KeyCode.E))
                    E();
                if (Input.GetKey(KeyCode.R))
                    R();
            }

        PassiveCooltimer();
    }
    /// <summary>
    /// In PVP this starts the cooldown and sends the RPC without firing, and the shot comes from
    /// the overload below. Outside PVP it fires at once.
    /// </summary>
    public void Q(bool bRPC = false)
    {
        if (bStuned || bDead)
            return;
        if (SkillCooltime[0] <= 0)
        {
            Vector2 dir = CalcShootDir();
            Vector3 startPos = Aim_Arrow.transform.position;
            if (GameEngine.mode == GameEngine.GameMode.PVP)
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.AllBufferedViaServer, new object[] { Player_Index, 0, dir, false, false, startPos });
            else
            {
                SoundManager.PlaySound(Global.SFX, 25);
                ChargingItem();
                GameObject Bullet = ObjectPool.Pool(Q_List, Q_Bullet, true);
                StopAiming(0.35f);
                StopMove(0.2f);
                Shoot(Bullet, dir, false, 0, startPos);
            }
            SkillCooldown(0);
        }
    }
    /// <summary>
    /// Replays a Q with the given direction, crit flag and start position, with no cooldown or stun
    /// check.
    /// </summary>
    public void Q(Vector2 dir, bool bCrit , Vector3 startPos)
    {
        SoundManager.PlaySound(Global.SFX, 25);
        ChargingItem();
        GameObject Bullet = ObjectPool.Pool(Q_List, Q_Bullet, true);
        StopAiming(0.35f);
        StopMove(0.2f);
        Shoot(Bullet, dir, bCrit, 0, startPos);
    }
    public void W(bool bRPC = false)
    {
        if (bStuned || bDead)
            return;
        if (SkillCooltime[1] <= 0)
        {
            if (GameEngine.mode == GameEngine.GameMode.PVP && !bRPC)
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.AllBufferedViaServer, new object[] { Player_Index, 1, Vector2.zero, false, false, Vector3.zero });
            else
            {
                Check_W_Enemy();

            }
        }
    }
    /// <summary>
    /// Iterates over a copy because W_Attack → Passive can remove entries from StackTargets when a
    /// stun triggers. The item charge and the cooldown happen once, and only if at least one living
    /// marked enemy is within 16.5 units. If none is, W stays off cooldown.
    /// </summary>
    void Check_W_Enemy()
    {
        bool attacked = false;
        if (StackTargets.Count > 0)
        {
            List<KennenPassiveController> targets = new List<KennenPassiveController>(StackTargets);
            for (int i = 0; i < targets.Count; i++)
            {
                float dis = Vector2.Distance(targets[i].e.transform.position, transform.position);
                if (dis <= 16.5f && !targets[i].e.bDead)
                {
                    W_Attack(targets[i].e);
                    if (!attacked)
                    {
                        ChargingItem();
                        SkillCooldown(1);
                        attacked = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// An active Banshee shield absorbs the hit: it is removed, and the enemy takes no damage and
    /// no mark. The hit effect still plays either way.
    /// </summary>
    void W_Attack(Player e)
    {
        SoundManager.PlaySound(Global.SFX, 29);
        StopAiming(0.5f);
        StopMove(0.5f);
        GameObject Lightning = ObjectPool.Pool(Kennen_Lightning, LightiningEffect, false);
        Lightning.GetComponent<Kennen_W>().p = this;
        Lightning.GetComponent<Kennen_W>().e = e;
        Lightning.gameObject.SetActive(true);
        if (e.bBanshee)
        {
            e.Shield_Banshee.SetActive(false);
            e.bBanshee = false;
        }
        else
        {
            e.Damaged(base_skillDamage[1], Global.Skill_Data[C.index][1].AttackType, false,this);
            AP_Item_Passive(e);
            Passive(e);
        }
        e.HitEffect(ObjectPool.Pool(e.Kennen_Skill_Hit_Pool, Global.Kennen_Skill_Hit, false), e.transform.position);
    }
    /// <summary>
    /// The first press starts the dash. A press while dashing ends it early through ReturnDash. The
    /// RPC targets only Others because this client has already applied the effect.
    /// </summary>
    public void E(bool RPC = false)
    {
        if (bStuned || bDead)
            return;
        if (!bKennenDash)
        {
            if (SkillCooltime[2] <= 0)
            {
                if (GameEngine.mode == GameEngine.GameMode.PVP && !RPC)
                    GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.Others, new object[] { Player_Index, 2, Vector2.zero, false, false, Vector3.zero });
                SoundManager.PlaySound(Global.SFX, 22);
                ChargingItem();
                originSpeed = Speed;
                Speed *= 2;
                StartCoroutine("Kennen_Speed");
                SkillCooldown(2);
                // Hides the cooldown display while the dash lasts; ReturnDash makes it visible
                // again.
                SkillCooltimer[2].alpha = 0;
            }
        }
        else
        {
            if (GameEngine.mode == GameEngine.GameMode.PVP && !RPC)
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.Others, new object[] { Player_Index, 2, Vector2.zero, false, false, Vector3.zero });
            SoundManager.PlaySound(Global.SFX, 23);
            ReturnDash();

        }
    }
    /// <summary>
    /// Raises both defences by base_skillDamage[2], and after 2 seconds ends the dash unless a
    /// second E press has already ended it. The bKennenDash check keeps the defence bonus from
    /// being removed twice.
    /// </summary>
    IEnumerator Kennen_Speed()
    {
        ad_Defence = ad_Defence + base_skillDamage[2];
        ap_Defence = ap_Defence + base_skillDamage[2];

        bKennenDash = true;
        Kennen_E_Effect.SetActive(true);
        character_images.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);
        if(bKennenDash)
            ReturnDash();

    }
    /// <summary>
    /// Undoes exactly what Kennen_Speed added. It must run once per dash, or the defences and speed
    /// drift.
    /// </summary>
    public void ReturnDash()
    {
        SoundManager.PlaySound(Global.SFX, 23);
        bKennenDash = false;
        ad_Defence = ad_Defence - base_skillDamage[2];
        ap_Defence = ap_Defence - base_skillDamage[2];
        Speed = originSpeed;
        Kennen_E_Effect.SetActive(false);
        character_images.gameObject.SetActive(true);
        SkillCooltimer[2].alpha = 1;

    }

    public void R(bool bRPC = false)
    {
        if (bStuned || bDead)
            return;
        if (SkillCooltime[3] <= 0)
        {
            if (GameEngine.mode == GameEngine.GameMode.PVP && !bRPC)
                GameEngine.engine.player_network[Player_Index].RPC("SendSkill", Photon.Pun.RpcTarget.AllBufferedViaServer, new object[] { Player_Index, 3, Vector2.zero, false, false, Vector3.zero });
            else
            {
                SoundManager.PlaySound(Global.SFX, 26);
                ChargingItem();
                StartCoroutine(Ultimate());
                SkillCooldown(3);
            }
        }
    }
    /// <summary>
    /// Sets the Kennen_R fields before activating the object so they are in place when it becomes
    /// active. The ultimate area stays active for 3 seconds.
    /// </summary>
    IEnumerator Ultimate()
    {
        Kennen_Ultimate.GetComponent<Kennen_R>().champNum = C.index;
        Kennen_Ultimate.GetComponent<Kennen_R>().skillNum = 3;
        Kennen_Ultimate.GetComponent<Kennen_R>().p = this;
        Kennen_Ultimate.SetActive(true);
        yield return new WaitForSeconds(3f);
        Kennen_Ultimate.SetActive(false);
    }

    /// <summary>
    /// The W range indicator shows only while marks exist, W is off cooldown, and this is the local
    /// player: the owned network view in PVP, otherwise player 0.
    /// </summary>
    void PassiveCooltimer()
    {
        if (StackTargets.Count > 0)
        {
            if (SkillCooltime[1] <= 0)
            {
                if (GameEngine.mode == GameEngine.GameMode.PVP)
                {
                    if (GameEngine.engine.player_network[Player_Index].IsMine)
                        W_Distance.SetActive(true);
                }
                else if (Player_Index == 0)
                    W_Distance.SetActive(true);
            }
            else
                W_Distance.SetActive(false);

            // Loops backwards so RemoveAt does not skip the next entry. An expired entry resets
            // the enemy's stack and refreshes its passive display.
            for (int i = StackTargets.Count - 1; i >= 0; i--)
            {
                if (StackTargets[i].passiveCooltime > 0)
                {
                    StackTargets[i].passiveCooltime -= Time.deltaTime;
                    if (StackTargets[i].passiveCooltime <= 0)
                    {
                        StackTargets[i].e.nKennenStack = 0;
                        StackTargets[i].e.CheckKennenPassive();
                        StackTargets.RemoveAt(i);
                    }
                }
            }
        }
        else
            W_Distance.SetActive(false);

    }
}
/// <summary>
/// Pairs a marked enemy with the seconds left before its Kennen marks expire.
/// </summary>
public class KennenPassiveController
{
    public Player e;
    public float passiveCooltime;
    public KennenPassiveController(){}
    public KennenPassiveController(Player e, float time)
    {
        this.e = e;
        passiveCooltime = time;
    }
}
