/*
 * Runs one fighter in a two-sided duel. The fighter can be a human-controlled champion, an AI
 * opponent or a neutral creature, and this component holds its stats, item flags, shields,
 * crowd-control timers and skill cooldowns. OnEnable and StartSetting build the stats from the
 * Champion data C and the Global tables, and StatSetting recomputes the derived stats whenever a
 * buff, debuff, stack or shield changes. Each frame Update ticks the timers, moves the unit by
 * joystick, AI target or network position, and counts down the cooldowns. An incoming hit flows
 * through Damaged, Get_DamageReduce, Get_Damage_CalculateHP, CheckHP and finally Dead, and the
 * dealer's item passives apply along the way. In PVP mode, Photon RPCs relay positions, skills, HP
 * and crowd control between the two clients.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// There is one component per fighter. GameEngine.Players[0] and [1] are the two champions, and a
/// creature carries its own instance with isCreature set. Most methods therefore branch on
/// isCreature, bAI or bIllusion before they touch champion-only data such as C, bEquipItem or the
/// skill buttons.
/// </summary>
public class Player : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// When true, OnEnable uses CreatuerSetting instead of the champion stats, and Update stops
    /// right after ticking the timers. Check_CreateShield and Invisible skip the unit, Stuned and
    /// Rooted give it no tenacity cut, and StatSetting applies only its speed formula.
    /// </summary>
    public bool isCreature;

    /// <summary>
    /// Champion data that every stat, skill-damage and item lookup reads. StartSetting and
    /// StatSetting rebuild the live fields from it, so it must be assigned before a champion is
    /// enabled.
    /// </summary>
    public Champion C;

    /// <summary>
    /// Selects the per-champion component that Dead, AI_Attack and SendSkill call into. PVP_Skill
    /// switches on C.index instead, using cases 0 to 3 in the same order as these values.
    /// </summary>
    public CharacterType C_Type;
    public enum CharacterType
    {
        Ezreal = 0,
        Leblanc = 1,
        Lucian = 2,
        Kennen = 3,
        Vayne = 4
    }

    /// <summary>
    /// The opponent. ArrowAim locks onto it while it is rooted or stunned, and Shoot hands it to
    /// bullets as their target. The AI records its position and aims at it, and Dead passes its
    /// Player_Index to GameResult as the winner.
    /// </summary>
    public Player enemy;
    /// <summary>
    /// Makes Update drive the unit through AI_ChasingPlayer and AI_Move instead of Move and
    /// ArrowAim. StartSetting then hides the aim arrow and starts AI_StartMove plus one AttackTimer
    /// per skill button.
    /// </summary>
    public bool bAI;
    /// <summary>
    /// Either 0 or 1. It picks the aim arrow, the skill-button set outside PVP, the joystick's
    /// screen quadrant, the arrow offset of 2 units above or below the body, the bullet mirroring
    /// in Shoot and the network view slot.
    /// </summary>
    public int Player_Index;

    /// <summary>
    /// StartSetting fills this with the SpriteRenderer on character_images and on all of its
    /// descendants. Invisible then sets the alpha of every entry together.
    /// </summary>
    public List<SpriteRenderer> sprites = new List<SpriteRenderer>();

    [Header("Move & Skill & Ownership of Items")]
    public UIJoystick joystick;
    /// <summary>
    /// Remembered in OnEnable so that Joystick can return the stick to its resting place when the
    /// tracked touch ends.
    /// </summary>
    Vector3 joystick_originPos;
    public Animator anim;
    public HP_Status HP_Bar;
    public Transform Aim_Arrow;

    /// <summary>
    /// Derived sums kept by StatSetting: the basic value is the Seraph, blood and Sterak shields
    /// added together, and the spell value is the Hexdrinker shield. Get_Damage_CalculateHP reads
    /// their total only to decide whether any shield layer is up, and SendHP writes both on remote
    /// copies.
    /// </summary>
    public int nBasicShield_Current = 0;
    public int nSpell_Shield_Current = 0;

    /// <summary>
    /// A spell shield that absorbs only magic damage and comes first in the absorb order.
    /// HexdrinkerShield counts hexdrinker_remainTime down and clears the amount when it runs out.
    /// </summary>
    public int nSpellShield_Hexdrinker_Current = 0;
    public float hexdrinker_remainTime;

    /// <summary>
    /// Absorbs any damage type before the Sterak and blood shields. seraph_remainTime is zeroed
    /// when the layer breaks, so AngelShield ends on its next frame.
    /// </summary>
    public int nSeraphAngel_Shield_Current = 0;
    public float seraph_remainTime;

    /// <summary>
    /// fBloodShieldStat is the blood shield's cap, read from Attack item 26 in CheckItemPassive.
    /// nBloodShield holds life-steal overheal from Item_LifeSteal and is the last layer before HP.
    /// </summary>
    public float fBloodShieldStat;
    public int nBloodShield = 0;

    /// <summary>
    /// The second basic layer, after Seraph and before blood. Check_CreateShield starts
    /// sterak_remainTime at 3 seconds, and it is zeroed when the layer breaks.
    /// </summary>
    public int nShield_Sterak_Current = 0;
    public float sterak_remainTime;

    [Header("Stat")]
    public int MaxHP;
    /// <summary>
    /// CheckHP keeps this at or below MaxHP, and reaching 0 or less there calls Dead.
    /// </summary>
    public int CurrentHP;
    public int ap;
    public int ad;
    /// <summary>
    /// World units per second, used by Move, AI_Move and PVP_Move. StatSetting scales the champion
    /// speed stat by 0.025, so a speed stat of 200 moves 5 units per second.
    /// </summary>
    public float Speed;
    public int ad_Defence;
    public int ap_Defence;
    /// <summary>
    /// Crit is a percent chance that CalcCritChance tests against a draw of 0 to 99. Crit_D is the
    /// crit multiplier, 1 plus the champion's crit_d, and the target's Damaged applies it to hits
    /// from this unit.
    /// </summary>
    public int Crit;
    public float Crit_D;
    /// <summary>
    /// Flat defence that this unit's hits ignore. The target's Get_DamageReduce subtracts it after
    /// the percent pierce.
    /// </summary>
    public int ad_Pierce;
    public int ap_Pierce;
    public float LifeSteal;
    /// <summary>
    /// The fraction cut from every skill cooldown in SkillCooldown, including any creature reward.
    /// Item_LifeSteal reads C.lifesteal directly, not the LifeSteal field above.
    /// </summary>
    public float cooltime;

    [Header("Character & Skill")]
    public bool bStopMove;
    /// <summary>
    /// Each stop flag is paired with a timer. StopMove, StopSkill and StopAiming set both, and the
    /// matching Update_ methods count the timer down each frame and clear the flag when it reaches
    /// zero.
    /// </summary>
    public float fStopMoveTimer = 0;
    public bool bStopSkill;
    public float fStopSkillTimer;
    public bool bStopAiming;
    public float fStopAimingTimer;

    /// <summary>
    /// Latched by Dead. It blocks further damage, healing, death handling, player movement and AI
    /// movement.
    /// </summary>
    public bool bDead;
    /// <summary>
    /// Facing is stored as the sign of localScale.x, which Flip negates. This flag tracks which way
    /// that sign currently points.
    /// </summary>
    public bool lookRight;

    public Transform character_images;
    public GameObject effect_images;

    [Space(10f)]
    public GameObject Q_Bullet;
    public GameObject W_Bullet;
    public GameObject E_Bullet;
    public GameObject R_Bullet;

    public List<GameObject> Q_List = new List<GameObject>();
    public List<GameObject> W_List = new List<GameObject>();
    public List<GameObject> E_List = new List<GameObject>();
    public List<GameObject> R_List = new List<GameObject>();

    public List<GameObject> Leblanc_Q_Hit_Pool;
    public List<GameObject> Leblanc_Q_Hit_R_Pool;
    public List<GameObject> Leblanc_W_Hit_Pool;
    public List<GameObject> Leblanc_W_Hit_R_Pool;

    public List<GameObject> Ezreal_Q_Hit_Pool;
    public List<GameObject> Ezreal_W_Hit_Pool;
    public List<GameObject> Ezreal_R_Hit_Pool;

    public List<GameObject> Kennen_Skill_Hit_Pool;
    public List<GameObject> Kennen_R_Hit_Pool;

    public List<GameObject> Lucian_Q_Hit_Pool;
    public List<GameObject> Lucian_Passive_Hit_Pool;
    public List<GameObject> Lucian_R_Hit_Pool;

    /// <summary>
    /// Per-skill damage for slots 0 to 3, rebuilt by StatSetting whenever stats change.
    /// second_skillDamage holds each skill's secondary value, built the same way.
    /// </summary>
    public int[] base_skillDamage;
    public int[] second_skillDamage;
    /// <summary>
    /// Seconds left on each skill, with one slot per entry of SkillCooltimer. CheckSkillCooldown
    /// counts them down, and the AI's AttackTimer waits on them.
    /// </summary>
    public float[] SkillCooltime;
    public UILabel[] SkillCooltimer;
    public UIButton[] SkillButtons;

    [Space(10f)]
    public bool[][] bEquipItem;
    /// <summary>
    /// Fraction cut from physical and magic hits before resistances. CheckItemPassive sets it to
    /// 0.03 for Support item 1.
    /// </summary>
    public float fReduce_Damage;
    /// <summary>
    /// Charge meters that run from 0 up to at least 100. ChargingItem fills them while the unit
    /// moves, and Item_OnHit or AP_Item_Passive spends them once they reach 100.
    /// </summary>
    public float fStatik_Charge;
    public float fRuden_Charge;
    public float fDeadman_Charge;
    /// <summary>
    /// Stacks placed on this unit by the dealer's Attack item 19. Each stack lowers the defence
    /// used against physical hits by 4%, and all stacks clear when fCleaver_Remain runs out.
    /// </summary>
    public int nCleaverStack = 0;
    /// <summary>
    /// While set, the next Damaged call is absorbed whole, and the flag and Shield_Banshee are
    /// turned off. CheckItemPassive arms it for MagicAttack item 15.
    /// </summary>
    public bool bBanshee = false;
    /// <summary>
    /// StormClaw_Effect counts this down from 3, and at 0 it sets bReadyStormRzaor and Shoot marks
    /// bullets as crits. SkillCooldown and a StormClaw proc in Damaged set it back to 3.
    /// </summary>
    public float fStormClaw_Cooltime = 3f;
    public float fDeadlyWonds_Remain = 0;
    public float fSpeedUp_Remain = 0;
    public float fCleaver_Remain = 0;
    public float fLiandry_Remain = 0;

    /// <summary>
    /// Number of enemy positions the AI keeps, one per frame. AI_Aim averages the gaps between
    /// them.
    /// </summary>
    private int QueueStack = 30;
    List<Vector3> playerPos = new List<Vector3>();

    public int nStromClaw_Cooltime = 0;
    public int nBanshee_Cooltime = 0;
    /// <summary>
    /// nSheanStack counts skill casts since the last Sheen proc. nROA_Stack goes up to 10, and its
    /// derived AP and HP bonuses feed StatSetting. nMaskStack goes up to 5.
    /// </summary>
    public int nSheanStack = 0;
    public int nROA_Stack = 0;
    public int nROA_Stack_Ap = 0;
    public int nROA_Stack_Hp = 0;
    public int nMaskStack = 0;
    public float fMaskDamageUp = 0;
    /// <summary>
    /// Once-only switches: each is set when its shield fires, and nothing in this class clears
    /// them, so each such shield fires at most once for this object. Sterak and Hexdrinker share
    /// bUse_LifeLine, so only one of those two ever fires. An R cast with Attack item 21 arms
    /// bSoulReaper.
    /// </summary>
    public bool bUse_AngelStaffShield = false;
    public bool bUse_Sterak = false;
    public bool bUse_SpellShield = false;
    public bool bUse_LifeLine = false;
    public bool bSoulReaper = false;

    [Header("Debufs")]
    public float bReduceSlow = 0;
    /// <summary>
    /// Seconds left on the mark set by Ez_W_Hit.
    /// </summary>
    public float b_Ez_W_Hit = 0;

    /// <summary>
    /// nKennenStack is how many Kennen_PassiveEffect objects CheckKennenPassive lights, so it must
    /// not exceed that array's length.
    /// </summary>
    public int nKennenStack = 0;
    public int nKennen_UltimateStack = 0;

    public int nStunTimes = 0;

    [Header("Effect")]
    public GameObject Leblanc_W_RangeEffect;
    public GameObject Ez_W_Effect;
    public GameObject Ez_W_Hit_Effect;
    public GameObject Lelanc_Q_Effect;
    public GameObject Lelanc_W_RootEffect;
    public GameObject Lelanc_W_RootEffect_R;
    public GameObject[] Kennen_PassiveEffect;
    public GameObject Liandry_Effect;
    public GameObject Shield_Angel;
    public GameObject Shield_Sterak;
    public GameObject Shield_Spell;
    public GameObject Shield_Blood;
    public GameObject Shield_Banshee;
    public GameObject Slow_Effect;
    public GameObject Speed_Effect;

    [Space(10f)]
    public GameObject[] SheenEffect;
    public GameObject[] Stattik_ReadyEffect;
    public GameObject[] Draktharr_ReadyEffect;
    public GameObject DeadlyWoundsEffect;
    public GameObject Deadman_Effect;

    [Space(10f)]
    public GameObject Deadman_Hit_Effect;
    public GameObject Ruden_Hit_Effect;
    public GameObject Stattik_Hit_Effect;
    public GameObject Stormrazor_Hit_Effect;
    public GameObject Draktharr_Hit_Effect;
    public GameObject Frozen_Hit_Effect;
    public GameObject Gunblade_Hit_Effect;

    [Header("Heal & Shield")]
    public float healUp;
    public float shieldUp;

    [Header("Creature")]
    public float fCreatureSpeed;
    public float fCreatureCooltime;
    public bool bCreatureDotdamage;
    public int nCreatureLevel;

    [Header("Skill & Spell Control")]
    public bool bIllusion;
    public bool bIllusion_Active;
    public bool bContinue;
    public bool bUsingSkill_base;
    public float f_Leblanc_Q_Time;
    public bool isCopySkill;
    /// <summary>
    /// Which Sheen-type item deals the most damage: 0 for Attack 28, 1 for MagicAttack 19, 2 for
    /// Defence 19, or 999 when none is equipped. CheckItemPassive sets it.
    /// </summary>
    int mostSheanDamage;

    public bool bInvisible;

    /// <summary>
    /// touchNum is the index of the touch that Joystick follows while bTouch is set.
    /// </summary>
    int touchNum;
    bool bTouch;
    /// <summary>
    /// The DeathDance item (Attack 27) defers damage into this pool, and the second field is the
    /// share of it that DeathDance_Effect deals each second. Get_DamageReduce sets both.
    /// </summary>
    int nDeathDance_Damage;
    int nSeparateDeathDanceDamage;

    /// <summary>
    /// Seconds of red debuff left. bRedDebuff stays true while RedBuffDotDamage runs, so a second
    /// coroutine is not started.
    /// </summary>
    float redbuffTime;
    bool bRedDebuff;

    /// <summary>
    /// Damaged sets this on the dealer when the dealer owns Attack item 30. Get_DamageReduce cuts
    /// hits from the unit stored here by 12%.
    /// </summary>
    public Player GhostDanceTarget;
    /// <summary>
    /// Ticks of Doran healing left. Damaged sets it to 10, and DoranShield spends one per second.
    /// </summary>
    int doranTime;

    /// <summary>
    /// Current arrow rotation in degrees. The sweep in ArrowAim keeps it between about −65 and 65,
    /// and bArrowMoveRight records which way the sweep is going.
    /// </summary>
    float fArrowAngle;
    bool bArrowMoveRight;
    public Vector2 vShoot_Dir;

    [Header("Get Debuff")]
    public float fThrons;
    public float fReduceCritical;
    public float fDraktharCooltime;

    /// <summary>
    /// Slow fractions and speed bonuses that StatSetting multiplies into Speed. Each one is cleared
    /// by its own timer or coroutine.
    /// </summary>
    public float drakthar_debuffSpeed;
    public float stormClawSpeedUp;
    public bool bReadyStormRzaor;
    /// <summary>
    /// fSlow_Remain times item_slow, which holds the strongest current slow after reductions.
    /// </summary>
    public float fSlow_Remain = 0;
    public float item_slow;

    /// <summary>
    /// bActiveLiandry stays true while Liandry_Damage ticks, and fLiandryEffect holds the seconds
    /// it has left.
    /// </summary>
    public bool bActiveLiandry;
    public float fLiandryEffect;

    /// <summary>
    /// Seconds until the Gunblade proc in AP_Item_Passive is ready again; it is set to 20 on use.
    /// </summary>
    public float gunbladeCooltime;

    /// <summary>
    /// reduceStunTimer is a 2-second window that each stun restarts, and stunTime counts the stuns
    /// inside it. Both reset when the window lapses.
    /// </summary>
    public float reduceStunTimer;
    public int stunTime;
    /// <summary>
    /// Seconds since the last Damaged call, grown every frame by CheckRemainCoolTimes. WarmogEffect
    /// starts healing once it reaches 10.
    /// </summary>
    public float fNoneDamageTime;

    /// <summary>
    /// Flat speed that SpeedUp adds before the multipliers. It clears when fSpeedUp_Remain runs
    /// out.
    /// </summary>
    public float item_speedUp;

    [Header("Enemy Utills")]
    public Vector3 aimPos;
    public float x;
    public float y;
    public Vector3 avg;
    public int randomType;
    public float accuracy;
    public Vector2 ai_aim_dir;
    public Vector3 ai_pos;
    /// <summary>
    /// Seconds that AI_StartMove waits before picking its next target. The starting value of 0
    /// makes the first pick immediate.
    /// </summary>
    float moveInterval = 0;

    /// <summary>
    /// While either dash flag is set, AI_Move leaves the position alone.
    /// </summary>
    public bool bDashing;
    public bool bDash;
    /// <summary>
    /// Crowd-control state. Stuned and Rooted set the flags and keep the longer duration, and
    /// CheckRemainCoolTimes clears them when the timers run out. Every movement path refuses to
    /// move while either flag is set.
    /// </summary>
    public bool bStuned;
    public float fStunTime;
    public bool bRooted;
    public float fRootTime;

    /// <summary>
    /// The last position the owner sent or that arrived through SendPos. PVP_Move walks the remote
    /// copy to it.
    /// </summary>
    public float pvp_pos_x;
    public float pvp_pos_y;
    public Vector2 pvp_Dir;
    /// <summary>
    /// pvp_Dir and bPVP_Crit hold the direction and crit of a skill replayed through PVP_Skill.
    /// </summary>
    public bool bPVP_Crit;

    /// <summary>
    /// Runs on every enable, and in PVP it does nothing before the match starts. Creatures get
    /// stats and an HP bar, while champions get their item table, animator, UI, stats and
    /// cooldowns. Every skill starts at 3 seconds in PVP and at 0 otherwise, except R, which starts
    /// at half its cooldown.
    /// </summary>
    public override void OnEnable()
    {
        if (GameEngine.mode == GameEngine.GameMode.PVP)
        {
            if (!GameEngine.engine.bGameStart)
            {
                return;
            }
        }

        if (isCreature)
        {
            CreatuerSetting();
            GetComponent<Creatures>().SetDirection();

            // The HP bar is created once under the UI camera and kept across later enables.
            if (HP_Bar == null)
            {
                GameObject setup = Instantiate(Resources.Load<GameObject>("Prefabs/UI_Prefabs/HP_Bar"));
                setup.transform.SetParent(UICamera.mainCamera.transform);
                setup.transform.localScale = Vector3.one;
                HP_Bar = setup.GetComponent<HP_Status>();
                HP_Bar.p = this;
            }
        }
        else
        {
            // Built only once. Each row is sized from that type's count in Global.Item_Data, so
            // every item index has a slot, and illusions also get the table before returning.
            if (bEquipItem == null)
            {
                bEquipItem = new bool[4][];
                for (int i = 0; i < bEquipItem.Length; i++)
                {
                    bEquipItem[i] = new bool[Global.Item_Data[i].Count];
                }
                CheckChampionItems();
            }

            if (anim == null)
            {
                anim = GetComponent<Animator>();
            }

            // An illusion stops here, before the aim arrow, buttons, stats and cooldowns are
            // bound.
            if (bIllusion)
            {
                return;
            }
            if (joystick != null)
            {
                joystick_originPos = joystick.transform.localPosition;
            }
            if (Aim_Arrow == null)
            {
                Aim_Arrow = GameEngine.engine.Player_Aim[Player_Index];
            }

            if (GameEngine.mode == GameEngine.GameMode.PVP)
            {
                // The client that owns this player's network view always binds the Player 1
                // buttons and labels, whatever Player_Index is. Each client's own champion
                // therefore uses the same UI set, and the other champion uses the Player 2 set.
                if (GameEngine.engine.player_network[Player_Index].IsMine)
                {
                    SkillButtons = GameEngine.engine.Player_1_Skills;
                    SkillCooltimer = GameEngine.engine.Player_1_SkillCooltime;
                }
                else
                {
                    SkillButtons = GameEngine.engine.Player_2_Skills;
                    SkillCooltimer = GameEngine.engine.Player_2_SkillCooltime;
                }
            }
            else
            {
                if (Player_Index == 0)
                {
                    SkillButtons = GameEngine.engine.Player_1_Skills;
                    SkillCooltimer = GameEngine.engine.Player_1_SkillCooltime;
                }
                else
                {
                    SkillButtons = GameEngine.engine.Player_2_Skills;
                    SkillCooltimer = GameEngine.engine.Player_2_SkillCooltime;
                }
            }

            // One cooldown slot per label. Update ticks slots 0 to 3, so at least four labels are
            // needed.
            SkillCooltime = new float[SkillCooltimer.Length];
            if (GameEngine.mode == GameEngine.GameMode.PVP)
            {
                for (int i = 0; i < SkillCooltime.Length; i++)
                {
                    SkillCooltime[i] = 3;
                }
            }

            // StartSetting must run first because SkillCooldown reads cooltime. SkillCooldown with
            // bStart true skips the Sheen stack, and R is then halved: a 60-second base with 0.2
            // reduction gives 48 seconds, then 24.
            StartSetting();
            SkillCooldown(3, true);
            SkillCooltime[3] = SkillCooltime[3] * 0.5f;

        }
    }

    /// <summary>
    /// Clears every flag, then sets one for each occupied slot of C.equip, using the slot's type as
    /// the row and its index as the column. Null slots and index 999 are skipped, and two copies of
    /// one item set the same flag.
    /// </summary>
    private void CheckChampionItems()
    {
        //Setting Champion's items active
        for (int i = 0; i < bEquipItem.Length; i++)
        {
            for (int j = 0; j < bEquipItem[i].Length; j++)
            {
                bEquipItem[i][j] = false;
            }
        }

        for (int i = 0; i < C.equip.Length; i++)
        {
            if (C.equip[i] != null)
            {
                if (C.equip[i].index != 999)
                {
                    bEquipItem[C.equip[i].type][C.equip[i].index] = true;
                }
            }
        }
    }
    /// <summary>
    /// The level is the integer average of both champions' levels. Levels 5 and 8 give 6, so MaxHP
    /// is 1200 + 1200 = 2400 and both defences are 60 + 60 = 120. Both GameEngine.Players entries
    /// must exist.
    /// </summary>
    private void CreatuerSetting()
    {
        nCreatureLevel = (GameEngine.Players[0].C.level + GameEngine.Players[1].C.level) / 2;
        MaxHP = 1200 + 200 * nCreatureLevel;
        CurrentHP = MaxHP;
        ad_Defence = 60 + 10 * nCreatureLevel;
        ap_Defence = 60 + 10 * nCreatureLevel;
        Speed = 4.65f;
    }
    /// <summary>
    /// Copies the champion's base stats, makes the HP bar and collects sprites, then lets
    /// StatSetting overwrite the stats with buffs applied. CheckItemPassive runs afterwards, so
    /// healUp, shieldUp and the item coroutines are in place only from that point on.
    /// </summary>
    public void StartSetting()
    {
        //Setting Stats
        ap = C.ap;
        ad = C.ad;

        MaxHP = C.hp;
        CurrentHP = MaxHP;

        // Uses the same 0.025 scale as StatSetting, which replaces this value moments later.
        Speed = C.speed * 0.025f;

        ad_Defence = C.ad_defence;
        ap_Defence = C.ap_defence;

        Crit = C.crit;
        Crit_D = 1 + C.crit_d;

        ad_Pierce = C.ad_pierce;
        ap_Pierce = C.ap_pierce;

        LifeSteal = C.lifesteal;

        cooltime = C.cooltime;


        if (HP_Bar == null)
        {
            GameObject setup = Instantiate(Resources.Load<GameObject>("Prefabs/UI_Prefabs/HP_Bar"));
            setup.transform.SetParent(UICamera.mainCamera.transform);
            setup.transform.localScale = Vector3.one;
            HP_Bar = setup.GetComponent<HP_Status>();
            HP_Bar.p = this;
        }

        // The root renderer is added here because SetSpriteRenderer walks only the children.
        if (character_images.GetComponent<SpriteRenderer>() != null)
        {
            sprites.Add(character_images.GetComponent<SpriteRenderer>());
        }
        SetSpriteRenderer(character_images);

        StatSetting();
        CheckItemPassive();


        if (!bIllusion)
        {
            for (int i = 0; i < SkillButtons.Length; i++)
            {
                SetButtonSprite(i);
            }
        }

        // Each AI coroutine restarts itself when it finishes. This therefore starts one movement
        // chain and one attack chain per skill button.
        if (bAI)
        {
            Aim_Arrow.gameObject.SetActive(false);
            StartCoroutine(AI_StartMove());
            for (int i = 0; i < SkillButtons.Length; i++)
            {
                StartCoroutine(AttackTimer(i));
            }
        }
    }
    /// <summary>
    /// The single place where derived stats are recomputed, called after any buff, stack, slow or
    /// shield change. It also refreshes the shield sums and ends with CheckHP, which clamps
    /// CurrentHP to the new MaxHP and may trigger Dead.
    /// </summary>
    public void StatSetting()
    {
        if (isCreature)
        {
            // Creature speed uses a base of 200. With no bonus or slow, 200 × 0.03 gives 6 units
            // per second.
            Speed = ((200 + item_speedUp) * (1 - item_slow)) * 0.03f;
        }
        else
        {
            // ROA adds to ap first, then mask stacks scale ap and ad by 2% each. C.ap 100 with ROA
            // 20 and 5 mask stacks gives 120 × 1.1 = 132.
            ap = (int)((C.ap + nROA_Stack_Ap) * (1 + (nMaskStack * 0.02f)));
            ad = (int)(C.ad * (1 + (nMaskStack * 0.02f)));

            MaxHP = C.hp + nROA_Stack_Hp;

            // Flat parts add first, then each factor multiplies. Speed 200 with no flat bonus,
            // StormClaw 0.2 and a 0.3 slow gives 200 × 1.2 × 0.7 = 168, and × 0.025 = 4.2. Deadman
            // charge adds 0.6 per point, so a full charge of 100 adds 60.
            Speed = ((C.speed + item_speedUp + (fDeadman_Charge * 0.6f)) * (1 + stormClawSpeedUp) * (1 + fCreatureSpeed) * (1 - item_slow) * (1 - drakthar_debuffSpeed)) * 0.025f;

            ad_Defence = C.ad_defence;
            ap_Defence = C.ap_defence;

            Crit = C.crit;
            Crit_D = 1 + C.crit_d;

            ad_Pierce = C.ad_pierce;
            ap_Pierce = C.ap_pierce;

            LifeSteal = C.lifesteal;

            cooltime = C.cooltime + fCreatureCooltime;


            // Damage is base + increase × skill level, plus scaling on ad and ap, truncated to
            // int. Damage 80, increase 20, level 3, ad 100 and ad_add 0.5 give 80 + 60 + 50 = 190.
            // The arrays have four slots, so the champion's Skill_Data list must hold at most four
            // entries.
            base_skillDamage = new int[4];
            for (int i = 0; i < Global.Skill_Data[C.index].Count; i++)
            {
                base_skillDamage[i] = Global.Skill_Data[C.index][i].damage + (Global.Skill_Data[C.index][i].increase * C.skillLevel[i]);
                base_skillDamage[i] = (int)(base_skillDamage[i] + (ad * Global.Skill_Data[C.index][i].ad_add) + (ap * Global.Skill_Data[C.index][i].ap_add));
            }
            second_skillDamage = new int[4];
            for (int i = 0; i < Global.Skill_Data[C.index].Count; i++)
            {
                second_skillDamage[i] = Global.Skill_Data[C.index][i].second_damage + (Global.Skill_Data[C.index][i].second_increase * C.skillLevel[i]);
                second_skillDamage[i] = (int)(second_skillDamage[i] + (ad * Global.Skill_Data[C.index][i].second_ad_add) + (ap * Global.Skill_Data[C.index][i].second_ap_add));
            }

            // Sums the live shield layers so that Get_Damage_CalculateHP can test them with a
            // single check.
            nBasicShield_Current = Mathf.CeilToInt(nSeraphAngel_Shield_Current + nBloodShield + nShield_Sterak_Current);
            nSpell_Shield_Current = Mathf.CeilToInt(nSpellShield_Hexdrinker_Current);
        }
        CheckHP();
    }
    /// <summary>
    /// Builds the sprite name as "skill_", the champion index, "_" and the slot, for example
    /// skill_2_3. Every button state uses it, so hovering or pressing keeps the same image.
    /// </summary>
    void SetButtonSprite(int skill)
    {
        string skillSprite = "skill_" + C.index + "_" + skill;
        SkillButtons[skill].GetComponent<UISprite>().spriteName = skillSprite;
        SkillButtons[skill].normalSprite = skillSprite;
        SkillButtons[skill].disabledSprite = skillSprite;
        SkillButtons[skill].hoverSprite = skillSprite;
        SkillButtons[skill].pressedSprite = skillSprite;
    }

    /// <summary>
    /// A depth-first walk that adds each descendant's SpriteRenderer. The node passed in is not
    /// checked itself.
    /// </summary>
    public void SetSpriteRenderer(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform target = t.GetChild(i);
            if (target.GetComponent<SpriteRenderer>() != null)
            {
                sprites.Add(target.GetComponent<SpriteRenderer>());
            }
            SetSpriteRenderer(target);
        }
    }

    /// <summary>
    /// Timers tick for every unit before the creature and illusion early returns, so their slows,
    /// stuns and roots still expire. Champions then move, the stop timers count down and all four
    /// cooldowns tick.
    /// </summary>
    void Update()
    {
        if (!GameEngine.engine.bGameStart)
        {
            return;
        }

        CheckRemainCoolTimes();
        if (isCreature)
        {
            return;
        }
        if (bIllusion)
        {
            return;
        }

        if (!bAI)
        {
            Move();
            ArrowAim();
        }
        else
        {
            AI_ChasingPlayer();
            AI_Move();
        }

        Update_StopSkill();
        Update_StopAiming();
        Update_StopMoving();

        CheckSkillCooldown(0);
        CheckSkillCooldown(1);
        CheckSkillCooldown(2);
        CheckSkillCooldown(3);
    }

    /// <summary>
    /// Takes the first touch that begins in this player's quarter of the world (negative x and y
    /// for player 0, positive for player 1) and moves the stick there. The stick resets when that
    /// touch ends, and a frame with no touches at all clears the lock.
    /// </summary>
    void Joystick()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);

                if (!bTouch)
                {
                    if (t.phase == TouchPhase.Began)
                    {
                        Vector2 touchPos = Input.GetTouch(i).position;
                        Vector3 worldTouchPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0));

                        if (Player_Index == 0)
                        {
                            if (worldTouchPos.x < 0 && worldTouchPos.y < 0)
                            {
                                bTouch = true;
                                touchNum = i;
                                joystick.transform.position = new Vector3(worldTouchPos.x, worldTouchPos.y, 0);
                            }
                        }
                        else if (Player_Index == 1)
                        {
                            if (worldTouchPos.x > 0 && worldTouchPos.y > 0)
                            {
                                bTouch = true;
                                touchNum = i;
                                joystick.transform.position = new Vector3(worldTouchPos.x, worldTouchPos.y, 0);
                            }
                        }
                    }
                }
                else
                {
                    // Checks the remembered touch by its index, not the touch of the current loop
                    // pass.
                    if (Input.GetTouch(touchNum).phase == TouchPhase.Ended)
                    {
                        joystick.transform.localPosition = joystick_originPos;
                        joystick.JoystickReset();
                        bTouch = false;
                    }
                }
            }
        }
        else
        {
            bTouch = false;
        }
    }
    /// <summary>
    /// Runs while Attack item 27 is equipped, and each second deals one share of the pool built in
    /// Get_DamageReduce. A 300 hit into an empty pool stores 90 and sets the share to 30, so 30
    /// true damage lands on each of the next three seconds. Frames with no pool just yield.
    /// </summary>
    IEnumerator DeathDance_Effect()
    {
        while (bEquipItem[(int)Global.ItemType.Attack][27])
        {
            if (!GameEngine.engine.bGameOver)
            {
                if (nDeathDance_Damage > 0)
                {
                    yield return new WaitForSeconds(1f);
                    // Goes straight to Get_Damage_CalculateHP, so the deferred damage skips
                    // resistances and is not deferred a second time.
                    Get_Damage_CalculateHP(nSeparateDeathDanceDamage, 0, 2, false);
                    nDeathDance_Damage -= nSeparateDeathDanceDamage;
                }
                else
                {
                    nDeathDance_Damage = 0;
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// Each tick slows by 20% for 1.5 seconds and deals half of dmg as true damage. dmg is the
    /// dealer's level × 10, so a level 6 dealer deals 30 per tick. Damaged resets redbuffTime to 2
    /// on every base-skill hit, which keeps a single coroutine running.
    /// </summary>
    IEnumerator RedBuffDotDamage(int dmg)
    {
        bRedDebuff = true;

        while (redbuffTime > 0)
        {
            SlowDebuff(0.2f, 1.5f);
            Get_Damage_CalculateHP((int)(dmg * 0.5f), 0, 2, false);
            yield return new WaitForSeconds(1f);
            redbuffTime--;
        }

        bRedDebuff = false;
    }
    /// <summary>
    /// Turns one incoming hit into HP loss. The order is: Banshee block, regen timer resets, the
    /// dealer's on-hit effects, crit math, AP item factors, resistance in Get_DamageReduce, the
    /// dealer's healing, thorns reflection, then Get_Damage_CalculateHP and creature-kill rewards.
    /// itemffect marks damage that comes from an item, so item procs do not chain off it.
    /// </summary>
    public void Damaged(int dmg, int dmgType, bool bCrit, Player e, bool isBaseSkill = false, bool itemffect = false)
    {
        //dmgType 0 : AD Attack
        //dmgType 1 : AP Attact
        //dmgType 2 : True Attack

        if (bDead || GameEngine.engine.bGameOver)
        {
            return;
        }

        // The block takes the whole hit, including item damage, and returns before any timer reset
        // or proc.
        if (bBanshee)
        {
            Shield_Banshee.SetActive(false);
            bBanshee = false;
            return;
        }

        int true_dmg = 0;

        // Any hit restarts the Warmog wait, puts this unit's own Drakthar proc 6 seconds away and
        // gives 10 more Doran ticks.
        fNoneDamageTime = 0;

        fDraktharCooltime = 6;
        for (int i = 0; i < Draktharr_ReadyEffect.Length; i++)
        {
            Draktharr_ReadyEffect[i].SetActive(false);
        }

        doranTime = 10;

        //Creature Debuff
        if (isCreature)
        {
            GetComponent<Creatures>().Damaged();
        }
        // Applies only to dealers holding the creature 1 reward. The coroutine starts only once
        // and only on an active object; later hits just refresh redbuffTime.
        if (e.bCreatureDotdamage && isBaseSkill)
        {
            redbuffTime = 2;
            if (!bRedDebuff && this.gameObject.activeInHierarchy)
            {
                StartCoroutine(RedBuffDotDamage(e.C.level * 10));
            }
        }

        if (e.bEquipItem[(int)Global.ItemType.MagicAttack][17] && !itemffect)
        {
            GetLianrdy_Effect(e);
        }

        // Marks this unit on the dealer, so hits this unit later deals back to the dealer are cut
        // by 12%.
        if (e.bEquipItem[(int)Global.ItemType.Attack][30] && !itemffect)
        {
            e.GhostDanceTarget = this;
        }

        // The StormClaw proc forces a crit with its own multiplier: 1.6 plus the int part of Crit
        // × 0.02, capped at 2. Crit 40 gives 1.6, and Crit 60 gives 2.6, capped to 2. The dealer's
        // timer restarts at 3, and the dealer gets the short speed burst.
        if (e.bEquipItem[(int)Global.ItemType.Attack][15] && e.bReadyStormRzaor && isBaseSkill && !itemffect)
        {
            bCrit = true;
            float stormDamage = 1.6f + (int)(e.Crit * 0.02f);
            if (stormDamage >= 2)
            {
                stormDamage = 2;
            }
            dmg = (int)(dmg * stormDamage * (1 - fReduceCritical));

            e.fStormClaw_Cooltime = 3f;
            // The hit effect is created on first use and reused by later procs.
            if (Stormrazor_Hit_Effect == null)
            {
                Stormrazor_Hit_Effect = Instantiate(Resources.Load("Prefabs/Effects/Stormrazor_Hit_Effect") as GameObject);
            }
            Stormrazor_Hit_Effect.transform.position = this.transform.position;
            Stormrazor_Hit_Effect.SetActive(true);
            e.bReadyStormRzaor = false;
            e.StormClawSpeed();
            SoundManager.PlaySound(Global.SFX, 53);
        }
        else if (bCrit)
        {
            // A normal crit. 100 damage with Crit_D 1.5 against fReduceCritical 0.2 gives 100 ×
            // 1.5 × 0.8 = 120.
            dmg = (int)(dmg * e.Crit_D * (1 - fReduceCritical));
        }

        // With Attack item 25 on the dealer, a tenth of a crit becomes a separate true-damage
        // part. A crit of 120 splits into 12 true damage and 108 of the hit's own type.
        if (bCrit && e.bEquipItem[(int)Global.ItemType.Attack][25])
        {
            true_dmg = (int)(dmg * 0.1f);
            dmg = (int)(dmg * 0.9f);
        }

        // The dealer's Defence item 17 raises magic hits and its Defence item 16 lowers them, each
        // by that item's special_stat.
        if (dmgType == 1)
        {
            if (e.bEquipItem[(int)Global.ItemType.Defence][17])
            {
                dmg = (int)(dmg * (1 + Global.Item_Data[2][17].special_stat));
            }
            if (e.bEquipItem[(int)Global.ItemType.Defence][16])
            {
                dmg = (int)(dmg * (1 - Global.Item_Data[2][16].special_stat));
            }
        }

        // The true part goes through as type 2, so it skips resistance and the flat cuts but still
        // feeds its share to the DeathDance pool.
        dmg = Get_DamageReduce(dmg, dmgType, e);
        true_dmg = Get_DamageReduce(true_dmg, 2, e);

        // Life steal applies only to physical base-skill hits and uses the damage after reduction.
        if (dmgType == 0 && isBaseSkill)
        {
            e.Item_LifeSteal(dmg + true_dmg);
        }

        // MagicAttack item 22 heals the dealer for 15% of every hit, rounded up, so 200 dealt
        // heals 30.
        if (e.bEquipItem[(int)Global.ItemType.MagicAttack][22])
        {
            int healItemPassive = Mathf.CeilToInt((dmg + true_dmg) * 0.15f);
            e.Heal(healItemPassive);
        }

        // Reflects physical non-item hits. Bonus defence is ad_Defence minus base defence × (1 +
        // 0.05 × level); a base of 50 at level 10 gives 75, so ad_Defence 175 means 100 bonus.
        // With fThrons 0.1 that sends back 3 + 10 = 13 magic damage, or 25 + 10 with Defence 13.
        // The reflection is marked as item damage, so it does not bounce back.
        if (fThrons > 0 && dmgType == 0 && !itemffect)
        {
            float enf_ad = ad_Defence - Global.Champion_Base[C.index].ad_defence * (1 + C.level * 0.05f);
            int base_value = 3;
            if (bEquipItem[(int)Global.ItemType.Defence][13])
            {
                base_value = 25;
            }
            e.Damaged((int)(base_value + enf_ad * fThrons), 1, false, this, false, true);
            e.GetDeadlyWound(1);
        }

        Get_Damage_CalculateHP(dmg, true_dmg, dmgType, bCrit);

        // A creature killed by this hit heals its killer for a tenth of the killer's lost HP, so
        // 800 lost heals 80. It then grants the reward for its creatureIndex, which StatSetting
        // applies.
        if (isCreature && CurrentHP <= 0)
        {
            int missingHP = e.MaxHP - e.CurrentHP;
            e.Heal((int)(missingHP * 0.1f));
            switch (GetComponent<Creatures>().creatureIndex)
            {
                case 0:
                    e.fCreatureSpeed = 0.3f;
                    break;

                case 1:
                    e.bCreatureDotdamage = true;
                    break;

                case 2:
                    e.fCreatureCooltime = 0.1f;
                    break;
            }

            e.StatSetting();
        }
    }
    /// <summary>
    /// Only a longer duration replaces the current one. While it lasts, Heal cuts healing by 40%.
    /// </summary>
    public void GetDeadlyWound(float time)
    {
        if (fDeadlyWonds_Remain < time)
        {
            DeadlyWoundsEffect.SetActive(true);
            fDeadlyWonds_Remain = time;
        }
    }

    /// <summary>
    /// Converts raw damage into damage after the flat cuts, resistance and the DeathDance split. A
    /// value of zero returns at once without touching the pool.
    /// </summary>
    int Get_DamageReduce(int dmg, int dmgType, Player e)
    {
        if (dmg == 0)
        {
            return 0;
        }

        float resist = 0;
        // True damage keeps a multiplier of 1 and skips the flat cuts below.
        if (dmgType == 2)
        {
            resist = 1;
        }
        else
        {
            if (fReduce_Damage > 0)
            {
                dmg = (int)(dmg * (1 - fReduce_Damage));
            }

            if (GhostDanceTarget != null && GhostDanceTarget == e)
            {
                dmg = (int)(dmg * 0.88f);
            }

            // The resistance fraction is (defence × (1 − percent pierce) − flat pierce) / (defence
            // + 100), and the hit keeps 1 minus that fraction. Defence 100 with no pierce keeps 1
            // − 100/200 = 0.5, and 20 flat pierce keeps 1 − 80/200 = 0.6. Each cleaver stack takes
            // a further 4% off the physical defence.
            if (dmgType == 0)
            {
                resist = (ad_Defence * (1 - e.C.ad_pierce_percent) * (1 - (0.04f * nCleaverStack)) - e.ad_Pierce) / (ad_Defence + 100);
                resist = 1 - resist;
            }
            if (dmgType == 1)
            {
                resist = (ap_Defence * (1 - e.C.ap_pierce_percent) - e.ap_Pierce) / (ap_Defence + 100);
                resist = 1 - resist;
            }
        }

        // The cap means pierce beyond the defence never raises damage above the raw amount.
        if (resist > 1)
        {
            resist = 1;
        }
        else if (resist < 0)
        {
            resist *= -1;
        }

        dmg = (int)(dmg * resist);

        // Creatures have no item table, so this branch needs the null check. With Attack item 27,
        // 30% of the hit is deferred: 300 sends 90 to the pool, sets the per-second share to a
        // third of the whole pool and returns 210.
        if (bEquipItem != null)
        {
            if (bEquipItem[(int)Global.ItemType.Attack][27])
            {
                nDeathDance_Damage += (int)(dmg * 0.3f);
                nSeparateDeathDanceDamage = nDeathDance_Damage / 3;
                dmg = (int)(dmg * 0.7f);
            }
        }

        return dmg;
    }

    /// <summary>
    /// Applies damage that has already been reduced to the shields and HP. Labels show first,
    /// emergency shields may then form, and the layers absorb in order: Hexdrinker for magic only,
    /// then Seraph, Sterak, blood and finally HP. The true part joins after the spell shield. Magic
    /// 300 against Hexdrinker 100 and Seraph 50 leaves 200, and then 150 reaches HP.
    /// </summary>
    void Get_Damage_CalculateHP(int dmg, int infinity_true_dmg, int dmgType, bool bcrit)
    {
        if (bDead || GameEngine.engine.bGameOver)
        {
            return;
        }

        bool bAP_Damage = false;
        if (dmgType == 1)
        {
            bAP_Damage = true;
        }
        bool bTrue_Damage = false;
        if (dmgType == 2)
        {
            bTrue_Damage = true;
        }
        Global.ShowDamageLabel(dmg, bcrit, false, bAP_Damage, bTrue_Damage, this.transform.position);
        if (infinity_true_dmg > 0)
        {
            Global.ShowDamageLabel(infinity_true_dmg, false, false, false, true, this.transform.position);
        }

        // Runs on the full amount before any absorb, so a shield made here already takes this hit.
        Check_CreateShield(dmg + infinity_true_dmg, dmgType);

        if (nBasicShield_Current + nSpell_Shield_Current > 0)
        {
            if (dmgType == 1)
            {
                // An exact match counts as a break: equal amounts empty the shield and hide its
                // effect.
                if (nSpellShield_Hexdrinker_Current > dmg)
                {
                    nSpellShield_Hexdrinker_Current -= dmg;
                    dmg = 0;
                }
                else
                {
                    dmg -= nSpellShield_Hexdrinker_Current;
                    nSpellShield_Hexdrinker_Current = 0;
                    Shield_Spell.SetActive(false);
                }
            }
            int hp_dmg = dmg + infinity_true_dmg;

            if (nSeraphAngel_Shield_Current > 0 || nShield_Sterak_Current > 0 || nBloodShield > 0)
            {
                if (nSeraphAngel_Shield_Current > hp_dmg)
                {
                    nSeraphAngel_Shield_Current -= hp_dmg;
                    hp_dmg = 0;
                }
                else
                {
                    hp_dmg -= nSeraphAngel_Shield_Current;
                    nSeraphAngel_Shield_Current = 0;
                    seraph_remainTime = 0;
                    Shield_Angel.SetActive(false);

                    if (nShield_Sterak_Current > hp_dmg)
                    {
                        nShield_Sterak_Current -= hp_dmg;
                        hp_dmg = 0;
                    }
                    else
                    {
                        hp_dmg -= nShield_Sterak_Current;
                        nShield_Sterak_Current = 0;
                        sterak_remainTime = 0;
                        Shield_Sterak.SetActive(false);

                        if (nBloodShield > hp_dmg)
                        {
                            nBloodShield -= hp_dmg;
                            hp_dmg = 0;
                        }
                        else
                        {
                            hp_dmg -= nBloodShield;
                            nBloodShield = 0;
                            Shield_Blood.SetActive(false);

                            CurrentHP -= hp_dmg;
                        }
                    }
                }
            }
            else
            {
                // Only a spell shield was up: what it did not take goes to HP.
                CurrentHP -= hp_dmg;
            }

            // The layers have changed, so the shield sums are refreshed.
            StatSetting();
        }
        else
        {
            int hp_dmg = dmg + infinity_true_dmg;
            CurrentHP -= hp_dmg;
        }

        CheckHP();
    }
    /// <summary>
    /// Fires when a hit would drop HP below 30% of MaxHP; MaxHP 1000, HP 500 and a 250 hit leave
    /// 250, which is below 300. The larger of the Sterak and Hexdrinker candidates wins, with ties
    /// going to Sterak, and bUse_LifeLine lets only one of them ever fire. Amounts are multiplied
    /// by shieldUp and rounded up.
    /// </summary>
    public void Check_CreateShield(int dmg, int dmgType)
    {
        if (isCreature)
        {
            return;
        }

        if (CurrentHP - dmg < (int)(MaxHP * 0.3f))
        {
            int[] canCreateShield = new int[2];
            for (int i = 0; i < canCreateShield.Length; i++)
            {
                canCreateShield[i] = 0;
            }

            int shieldDamage = 0;
            int mostDmg = 0;

            if (bEquipItem[(int)Global.ItemType.Attack][22] && !bUse_Sterak && !bUse_LifeLine)
            {
                // The Sterak candidate is 75% of the HP above the level-scaled base. A base of 600
                // at level 10 scales to 1200, so MaxHP 1500 gives 225.
                canCreateShield[0] = (int)((MaxHP - (Global.Champion_Base[C.index].hp * (1 + C.level * 0.1f))) * 0.75f);
            }

            if (dmgType == 1 && !bUse_SpellShield && !bUse_LifeLine)
            {
                // The Hexdrinker candidate exists only for magic hits. When both Attack items 11
                // and 24 are equipped, item 24's value is used.
                if (bEquipItem[(int)Global.ItemType.Attack][11] || bEquipItem[(int)Global.ItemType.Attack][24])
                {
                    int Hexdrinker_Shield = 0;
                    if (bEquipItem[(int)Global.ItemType.Attack][24])
                    {
                        Hexdrinker_Shield = (int)(Global.Item_Data[0][24].special_stat);
                    }
                    else
                    {
                        Hexdrinker_Shield = (int)(Global.Item_Data[0][11].special_stat);
                    }
                    canCreateShield[1] = Hexdrinker_Shield;
                }
            }

            // With both candidates at 0, the choice stays 0, and the case 0 conditions then create
            // no shield.
            for (int i = 0; i < canCreateShield.Length; i++)
            {
                if (canCreateShield[i] > shieldDamage)
                {
                    shieldDamage = canCreateShield[i];
                    mostDmg = i;
                }
            }

            switch (mostDmg)
            {
                case 0:
                    if (bEquipItem[(int)Global.ItemType.Attack][22] && !bUse_Sterak && !bUse_LifeLine)
                    {
                        bUse_LifeLine = true;
                        bUse_Sterak = true;
                        nShield_Sterak_Current = Mathf.CeilToInt(canCreateShield[mostDmg] * shieldUp);
                        sterak_remainTime = 3f;
                        // Coroutines can start only on active objects, so an inactive unit keeps
                        // the amount but gets no countdown.
                        if (this.gameObject.activeInHierarchy)
                        {
                            StartCoroutine(SterakShield());
                        }
                        Use_SterakEffect();
                    }
                    break;

                case 1:
                    if (bEquipItem[(int)Global.ItemType.Attack][11] || bEquipItem[(int)Global.ItemType.Attack][24])
                    {
                        if (!bUse_SpellShield && !bUse_LifeLine)
                        {
                            bUse_LifeLine = true;
                            bUse_SpellShield = true;

                            nSpellShield_Hexdrinker_Current = Mathf.CeilToInt(canCreateShield[mostDmg] * shieldUp);
                            hexdrinker_remainTime = 5f;
                            if (this.gameObject.activeInHierarchy)
                            {
                                StartCoroutine(HexdrinkerShield());
                            }
                        }
                    }
                    break;
            }

            // The Seraph shield is separate from the lifeline rule and fires once per match, sized
            // as a share of MaxHP, for 3 seconds as Sterak's.
            if (bEquipItem[(int)Global.ItemType.MagicAttack][21] && !bUse_AngelStaffShield)
            {
                bUse_AngelStaffShield = true;
                nSeraphAngel_Shield_Current = Mathf.CeilToInt(MaxHP * Global.Item_Data[1][21].special_stat * shieldUp);
                seraph_remainTime = 3f;
                if (this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(AngelShield());
                }
            }

            StatSetting();
        }
    }
    /// <summary>
    /// Counts the shield's time down each frame. Get_Damage_CalculateHP zeroes the time when the
    /// layer breaks, so the loop ends on the next frame, after which the amount is cleared and the
    /// sums refreshed.
    /// </summary>
    IEnumerator SterakShield()
    {
        SoundManager.PlaySound(Global.SFX, 55);
        Shield_Sterak.SetActive(true);

        while (sterak_remainTime > 0)
        {
            sterak_remainTime -= Time.deltaTime;
            yield return null;
        }

        Shield_Sterak.SetActive(false);
        nShield_Sterak_Current = 0;
        StatSetting();
    }
    /// <summary>
    /// The same countdown as SterakShield, for the Seraph layer.
    /// </summary>
    IEnumerator AngelShield()
    {
        SoundManager.PlaySound(Global.SFX, 7);
        Shield_Angel.SetActive(true);
        while (seraph_remainTime > 0)
        {
            seraph_remainTime -= Time.deltaTime;
            yield return null;
        }

        Shield_Angel.SetActive(false);
        nSeraphAngel_Shield_Current = 0;
        StatSetting();
    }
    /// <summary>
    /// The same countdown for the Hexdrinker spell shield, which lasts 5 seconds.
    /// </summary>
    IEnumerator HexdrinkerShield()
    {
        SoundManager.PlaySound(Global.SFX, 52);
        Shield_Spell.SetActive(true);
        while (hexdrinker_remainTime > 0)
        {
            hexdrinker_remainTime -= Time.deltaTime;
            yield return null;
        }

        Shield_Spell.SetActive(false);
        nSpellShield_Hexdrinker_Current = 0;
        StatSetting();
    }

    /// <summary>
    /// Starts only on an active object, so an inactive unit gets the shield but not the size and
    /// tenacity boost.
    /// </summary>
    void Use_SterakEffect()
    {
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(Sterak());
        }
    }
    IEnumerator Sterak()
    {
        // The Sterak visual grows the model by 30% for 8 seconds and then shrinks it back, keeping
        // any facing flip done through localScale in between.
        transform.localScale *= 1.3f;
        // Tenacity on the shared champion data rises by 30%, so 0.2 becomes 0.26. After 8 seconds
        // the saved value is written back, replacing any change made in the meantime.
        float prevTenacity = C.tenacity;
        C.tenacity *= 1.3f;
        yield return new WaitForSeconds(8);
        C.tenacity = prevTenacity;
        transform.localScale /= 1.3f;
    }

    /// <summary>
    /// Runs while Defence item 0 is equipped. It heals once per second for each tick that Damaged
    /// grants and otherwise polls every frame.
    /// </summary>
    IEnumerator DoranShield()
    {
        while (bEquipItem[(int)Global.ItemType.Defence][0])
        {
            if (doranTime > 0)
            {
                // Doran healing reads the Doran's Shield entry, divided into tenths.
                int heal = Mathf.CeilToInt(Global.Item_Data[2][0].special_stat * healUp / 10);
                doranTime--;
                Heal(heal);
                yield return new WaitForSeconds(1f);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Places the arrow 2 units above the body for player 0 and 2 below for player 1. With the
    /// enemy rooted or stunned, the arrow points straight at it; otherwise it sweeps back and forth
    /// at 100 degrees per second between about −65 and 65, and it freezes while aiming is stopped.
    /// </summary>
    void ArrowAim()
    {
        if (GameEngine.mode != GameEngine.GameMode.PVP)
        {
            if (!Aim_Arrow.gameObject.activeInHierarchy)
            {
                Aim_Arrow.gameObject.SetActive(true);
            }
        }
        else
        {
            // Outside PVP the arrow is forced on; in PVP a unit without an arrow skips aiming.
            if (Aim_Arrow == null)
            {
                return;
            }
        }

        if (Player_Index == 0)
        {
            Aim_Arrow.position = new Vector3(transform.position.x, transform.position.y + 2f, 1);
        }
        else
        {
            Aim_Arrow.position = new Vector3(transform.position.x, transform.position.y - 2f, 1);
        }

        if (enemy.bRooted || enemy.bStuned)
        {
            Vector3 enemyPos = enemy.transform.position - transform.position;
            if (Player_Index == 0)
            {
                // Offset by 90 degrees so that the arrow's zero points straight up for player 0
                // and straight down for player 1. An enemy directly above player 0 gives an atan2
                // of 90 and so an angle of 0.
                fArrowAngle = Mathf.Atan2(enemyPos.y, enemyPos.x) * Mathf.Rad2Deg - 90;
            }
            else
            {
                fArrowAngle = Mathf.Atan2(enemyPos.y, enemyPos.x) * Mathf.Rad2Deg + 90;
            }

            Aim_Arrow.eulerAngles = new Vector3(0, 0, fArrowAngle);
        }
        else if (!bStopAiming)
        {
            if (bArrowMoveRight)
            {
                if (fArrowAngle > -65)
                {
                    fArrowAngle -= Time.deltaTime * 100;
                }
                else
                {
                    bArrowMoveRight = false;
                }
            }
            else
            {
                if (fArrowAngle < 65)
                {
                    fArrowAngle += Time.deltaTime * 100;
                }
                else
                {
                    bArrowMoveRight = true;
                }
            }
            Aim_Arrow.eulerAngles = new Vector3(0, 0, fArrowAngle);
        }
    }

    /// <summary>
    /// Clamps CurrentHP and reacts to it after any change, then redraws the HP bar. bRPC is passed
    /// on to the bar for values that came from SendHP. A MaxHP of 0 or less means stats are not set
    /// yet, so nothing runs.
    /// </summary>
    public void CheckHP(bool bRPC = false)
    {
        if (MaxHP <= 0)
        {
            return;
        }

        if (Shield_Blood != null)
        {
            if (nBloodShield <= 0)
            {
                Shield_Blood.SetActive(false);
            }
        }

        if (CurrentHP >= MaxHP)
        {
            CurrentHP = MaxHP;
        }

        if (GameEngine.engine.bGameStart)
        {
            if (!isCreature)
            {
                // Called on every CheckHP while HP stays below 40%, for example under 400 of 1000.
                if (C_Type == CharacterType.Leblanc && CurrentHP < (int)(MaxHP * 0.4f))
                {
                    GetComponent<Leblanc>().Passive();
                }
            }

            // Death handling runs only after the match has started, and the shields are zeroed
            // before Dead is called.
            if (CurrentHP <= 0)
            {
                CurrentHP = 0;
                nBasicShield_Current = 0;
                nSpell_Shield_Current = 0;
                nBloodShield = 0;
                Dead();
            }
        }

        HP_Bar.HPStatus(bRPC);
    }

    /// <summary>
    /// Runs once, guarded by bDead. It stops dashes, does per-champion cleanup and the death
    /// animation, and restores full visibility. It then either ends the match with the enemy as
    /// winner or, for illusions and creatures, hides the unit and its HP bar.
    /// </summary>
    public void Dead()
    {
        if (!bDead && !GameEngine.engine.bGameOver)
        {
            bDead = true;
            bDashing = false;
            bStopMove = false;

            if (!isCreature)
            {
                switch (C_Type)
                {
                    case CharacterType.Ezreal:
                        SoundManager.PlaySound(Global.SFX, 18);
                        GetComponent<Ezreal>().Ezreal_R_PrepareEffect.SetActive(false);
                        break;

                    case CharacterType.Leblanc:
                        SoundManager.PlaySound(Global.SFX, 30);
                        if (!bIllusion)
                        {
                            GetComponent<Leblanc>().MirrorPassive.Dead();
                            GetComponent<Leblanc>().ReturnDash();
                            GetComponent<Leblanc>().ReturnCopyDash();
                        }
                        break;

                    case CharacterType.Lucian:
                        SoundManager.PlaySound(Global.SFX, 41);
                        GetComponent<Lucian>().bUltimating = false;
                        GetComponent<Lucian>().bUsingSkill = false;
                        GetComponent<Lucian>().DashEffect.SetActive(false);
                        break;

                    case CharacterType.Kennen:
                        SoundManager.PlaySound(Global.SFX, 21);
                        GetComponent<Kennen>().Kennen_Ultimate.SetActive(false);
                        if (GetComponent<Kennen>().bKennenDash)
                        {
                            GetComponent<Kennen>().ReturnDash();
                        }
                        break;
                }

                // Triggers the death animation only when the Dead state is not already playing.
                if (anim != null)
                {
                    if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Dead"))
                    {
                        anim.SetTrigger("isDead");
                    }
                }
            }

            Invisible(true);
            if (!bIllusion && !isCreature)
            {
                GameEngine.engine.GameResult(enemy.Player_Index);
            }
            else
            {
                HP_Bar.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Local movement. In PVP the remote copy only follows pvp_pos, and the owner sends its
    /// position from the end of the previous frame before moving. Input moves the unit along x
    /// only, at Speed, turns it to face the move, charges items and clamps x to the screen. Without
    /// input the idle animation plays.
    /// </summary>
    public void Move()
    {
        if (GameEngine.mode == GameEngine.GameMode.PVP)
        {
            if (!GameEngine.engine.player_network[Player_Index].IsMine)
            {
                PVP_Move();
                return;
            }
            SendPosition();
        }

        if (anim == null)
        {
            return;
        }

        if (bDead)
        {
            return;
        }

        if ((joystick.isPressed || joystick.isKeyboardInput) && !bDead && !bStopMove && !bRooted && !bStuned)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Walk"))
            {
                anim.SetTrigger("isWalk");
            }
            ChargingItem();

            if(joystick.dir.x > 0)
            {
                transform.Translate(Speed * Time.deltaTime, 0, 0);
                if (!lookRight)
                {
                    Flip();
                }
            }
            else if(joystick.dir.x < 0)
            {
                transform.Translate(-Speed * Time.deltaTime, 0, 0);
                if (lookRight)
                {
                    Flip();
                }
            }

            // Keeps x inside GameEngine's screen bounds and leaves y and z unchanged.
            transform.position = new Vector3(MoveLimit(transform.position.x, GameEngine.minScreenSize, GameEngine.maxScreenSize), transform.position.y, transform.position.z);
        }
        else if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Idle") && !bStopMove)
        {
            anim.SetTrigger("isIdle");
        }
    }
    /// <summary>
    /// Clamps current to the range min to max. With bounds of −8 and 8, a value of 9 becomes 8 and
    /// −3 stays −3.
    /// </summary>
    public float MoveLimit(float current, float min, float max)
    {
        if (current < min)
        {
            return min;
        }
        else if (current > max)
        {
            return max;
        }
        return current;
    }
    /// <summary>
    /// Negates the x scale, which mirrors the whole unit. A Sterak scale-up survives because only
    /// the sign changes.
    /// </summary>
    public void Flip()
    {
        lookRight = !lookRight;
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }
    /// <summary>
    /// Prepares a pooled bullet and fires it. A startpos of Vector3.zero means "start at the aim
    /// arrow", so a shot from the exact origin also starts there. Player 1 bullets are mirrored by
    /// a (−1, −1) scale, and owner and target are set only when empty, so a reused bullet keeps its
    /// first ones. A StormClaw timer at 0 forces a crit, and activating last lets the bullet see
    /// every field when it wakes.
    /// </summary>
    public void Shoot(GameObject bullet, Vector2 dir, bool bCrit, int skillNum, Vector3 startpos)
    {
        //bullet initialize
        if (startpos == Vector3.zero)
        {
            bullet.transform.position = Aim_Arrow.transform.position;
        }
        else
        {
            bullet.transform.position = startpos;
        }
        if (Player_Index == 0)
        {
            bullet.transform.localScale = new Vector3(1f, 1f, 1);
        }
        else
        {
            bullet.transform.localScale = new Vector3(-1f, -1f, 1);
        }

        if (bullet.GetComponent<Bullet>().p == null)
        {
            bullet.GetComponent<Bullet>().p = this;
        }
        if (bullet.GetComponent<Bullet>().e == null)
        {
            bullet.GetComponent<Bullet>().e = enemy;
        }
        bullet.GetComponent<Bullet>().champNum = C.index;
        bullet.GetComponent<Bullet>().skillNum = skillNum;

        //use bullet
        bullet.GetComponent<Bullet>().bShoot = true;
        bullet.GetComponent<Bullet>().Dir = dir;
        if (fStormClaw_Cooltime == 0)
        {
            bullet.GetComponent<Bullet>().bCrit = true;
        }
        else
        {
            bullet.GetComponent<Bullet>().bCrit = bCrit;
        }
        bullet.GetComponent<Bullet>().angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        bullet.SetActive(true);
    }

    /// <summary>
    /// Half alpha marks a stopped arrow. When the timer runs out, the flag clears and full alpha
    /// returns.
    /// </summary>
    public void Update_StopAiming()
    {
        if (fStopAimingTimer > 0)
        {
            if (!bStopAiming)
            {
                bStopAiming = true;
            }

            if (Aim_Arrow.GetComponent<SpriteRenderer>().color.a != 0.5f)
            {
                Aim_Arrow.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            }

            fStopAimingTimer -= Time.deltaTime;
            if (fStopAimingTimer <= 0)
            {
                bStopAiming = false;
                Aim_Arrow.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
            }
        }
    }
    /// <summary>
    /// Overwrites any running stop, whether the new time is shorter or longer.
    /// </summary>
    public void StopAiming(float time)
    {
        fStopAimingTimer = time;
        bStopAiming = true;
        Aim_Arrow.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
    }
    public void Update_StopMoving()
    {
        if (fStopMoveTimer > 0)
        {
            if (!bStopMove)
            {
                bStopMove = true;
            }
            fStopMoveTimer -= Time.deltaTime;

            if (fStopMoveTimer <= 0)
            {
                bStopMove = false;
            }
        }
    }
    /// <summary>
    /// Overwrites the remaining time, even with a shorter one.
    /// </summary>
    public void StopMove(float time)
    {
        fStopMoveTimer = time;
        bStopMove = true;
    }

    public void Update_StopSkill()
    {
        if (fStopSkillTimer > 0)
        {
            fStopSkillTimer -= Time.deltaTime;
            if (fStopSkillTimer <= 0)
            {
                AvailableSkill();
            }
        }
    }
    /// <summary>
    /// Ends a skill stop, either early or at timeout. The buttons return to full alpha and are
    /// enabled again.
    /// </summary>
    public void AvailableSkill()
    {
        fStopSkillTimer = 0;
        bStopSkill = false;

        for (int i = 0; i < SkillButtons.Length; i++)
        {
            SkillButtons[i].GetComponent<UISprite>().alpha = 1f;
            SkillButtons[i].enabled = true;
        }
    }
    /// <summary>
    /// Disables every skill button and dims it to half alpha until Update_StopSkill runs the timer
    /// out.
    /// </summary>
    public void StopSkill(float time)
    {
        fStopSkillTimer = time;
        bStopSkill = true;

        for (int i = 0; i < SkillButtons.Length; i++)
        {
            SkillButtons[i].GetComponent<UISprite>().alpha = 0.5f;
            SkillButtons[i].enabled = false;
        }
    }

    #region Start Calculate
    /// <summary>
    /// Random.Range on ints excludes 100, so the draw is 0 to 99. Crit 25 succeeds on 25 of the 100
    /// values, 100 or more always succeeds and 0 or less never does.
    /// </summary>
    public bool CalcCritChance(int crit)
    {
        int chance = UnityEngine.Random.Range(0, 100);
        if (chance < crit)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets healUp and shieldUp to 1, then reads every equipped item. Effects add up, so two
    /// Defence 15 items give healUp 1.6, while thorns keep only the largest factor. The six item
    /// coroutines each check their own condition and end at once when it does not hold. Finally it
    /// caches which Sheen item hits hardest.
    /// </summary>
    public void CheckItemPassive()
    {
        healUp = 1f;
        shieldUp = 1f;
        for (int i = 0; i < C.equip.Length; i++)
        {
            if (C.equip[i] != null)
            {
                if (C.equip[i].type == (int)Global.ItemType.Attack && C.equip[i].index == 26)
                {
                    fBloodShieldStat = C.equip[i].special_stat;
                }

                if (C.equip[i].type == (int)Global.ItemType.MagicAttack && C.equip[i].index == 15)
                {
                    bBanshee = true;
                    Shield_Banshee.SetActive(true);
                }

                if (C.equip[i].type == (int)Global.ItemType.Defence)
                {
                    if (C.equip[i].index == 8 || C.equip[i].index == 13)
                    {
                        if (fThrons <= C.equip[i].special_stat)
                        {
                            fThrons = C.equip[i].special_stat;
                        }
                    }
                }

                if (C.equip[i].type == (int)Global.ItemType.Defence && C.equip[i].index == 12)
                {
                    fReduceCritical = C.equip[i].special_stat;
                }

                if (C.equip[i].type == (int)Global.ItemType.Support && C.equip[i].index == 2)
                {
                    bReduceSlow = 0.25f;
                }

                if (C.equip[i].type == (int)Global.ItemType.Support && C.equip[i].index == 1)
                {
                    fReduce_Damage = 0.03f;
                }

                if (C.equip[i].type == (int)Global.ItemType.Defence && C.equip[i].index == 15)
                {
                    healUp += 0.3f;
                }

                if (C.equip[i].type == (int)Global.ItemType.MagicAttack && C.equip[i].index == 10)
                {
                    shieldUp += 0.12f;
                    healUp += 0.12f;
                }
            }
        }

        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(WarmogEffect());
            StartCoroutine(StormClaw_Effect());
            StartCoroutine(DeathDance_Effect());
            StartCoroutine(DoranShield());
            StartCoroutine(RoaPassive_Effect());
            StartCoroutine(MaskPassive_Effect());
        }

        mostSheanDamage = CheckMostDamagedShean();
    }

    /// <summary>
    /// Called on each cast with bStart false, which adds a Sheen stack, and once at start. The
    /// cooldown is the table value × (1 − cooltime), so 10 seconds with 0.25 gives 7.5. It also
    /// restarts the StormClaw timer. An R cast with Attack item 21 arms bSoulReaper, and later Q
    /// casts then shorten the other cooldowns.
    /// </summary>
    public void SkillCooldown(int skillType, bool bStart = false)
    {
        if (!bStart)
        {
            CheckSheanEffect();
        }

        fStormClaw_Cooltime = 3f;
        SkillCooltime[skillType] = Global.Skill_Data[C.index][skillType].cooltime * (1 - (cooltime));

        if (skillType == 3)
        {
            if(bEquipItem[(int)Global.ItemType.Attack][21])
            {
                bSoulReaper = true;
            }
        }
        else if (skillType == 0)
        {
            SoulReaper_Effect();
        }
    }

    /// <summary>
    /// Returns when no Sheen item is equipped (the 999 value). The first stack lights the effects
    /// in the colour of the strongest item type. Later casts keep counting, and MagicSwordEffect
    /// procs once the stack exceeds 1.
    /// </summary>
    void CheckSheanEffect()
    {
        if(mostSheanDamage > 2)
        {
            return;
        } 

        nSheanStack++;
        if (nSheanStack == 1)
        {
            switch (mostSheanDamage)
            {
                case 0:
                    for (int i = 0; i < SheenEffect.Length; i++)
                    {
                        SheenEffect[i].GetComponent<SpriteRenderer>().color = Color.red;
                        SheenEffect[i].SetActive(true);
                    }
                    break;
                case 1:
                    for (int i = 0; i < SheenEffect.Length; i++)
                    {
                        SheenEffect[i].GetComponent<SpriteRenderer>().color = new Color(150 / 255f, 0, 1);
                        SheenEffect[i].SetActive(true);
                    }
                    break;
                case 2:
                    for (int i = 0; i < SheenEffect.Length; i++)
                    {
                        SheenEffect[i].GetComponent<SpriteRenderer>().color = new Color(30 / 255f, 100 / 255f, 1);
                        SheenEffect[i].SetActive(true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the time with one decimal, so 2.34 reads 2.3. At or below 0 the slot is held at 0 and
    /// the label hidden.
    /// </summary>
    void CheckSkillCooldown(int skill)
    {
        if (SkillCooltime[skill] > 0)
        {
            if (!SkillCooltimer[skill].gameObject.activeInHierarchy)
            {
                SkillCooltimer[skill].gameObject.SetActive(true);
            }

            SkillCooltime[skill] -= Time.deltaTime;

            SkillCooltimer[skill].text = SkillCooltime[skill].ToString("N1");

            if (SkillCooltime[skill] <= 0)
            {
                SkillCooltime[skill] = 0;
                if (SkillCooltimer[skill].gameObject.activeInHierarchy)
                {
                    SkillCooltimer[skill].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SkillCooltime[skill] = 0;
            if (SkillCooltimer[skill].gameObject.activeInHierarchy)
            {
                SkillCooltimer[skill].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Loops only while Defence item 18 is equipped and MaxHP is at least 3000, and ends for good
    /// once either fails. After 10 seconds without damage it heals MaxHP × special_stat each
    /// second, so 3500 with 0.02 heals 70.
    /// </summary>
    IEnumerator WarmogEffect()
    {
        while (bEquipItem[2][18] && MaxHP >= 3000)
        {
            if (!GameEngine.engine.bGameOver)
            {
                if (fNoneDamageTime >= 10f)
                {
                    int heal = (int)(MaxHP * Global.Item_Data[2][18].special_stat);
                    Heal(heal);
                    yield return new WaitForSeconds(1f);
                }
            }

            yield return null;
        }
    }
    /// <summary>
    /// Slows by 99%, or by 74.25% with bReduceSlow 0.25. The slow ends after 0.25 × (1 − tenacity)
    /// seconds, which is 0.2 seconds at tenacity 0.2.
    /// </summary>
    public void DebuffDrakthar()
    {
        drakthar_debuffSpeed = 0.99f * (1 - bReduceSlow);
        StatSetting();

        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(Drakthar_DebuffRemain());
        }
    }
    IEnumerator Drakthar_DebuffRemain()
    {
        float debuffTime = 0.25f * (1 - C.tenacity);
        yield return new WaitForSeconds(debuffTime);
        drakthar_debuffSpeed = 0;
        StatSetting();
    }

    /// <summary>
    /// Adds a 20% speed factor for 0.75 seconds. The speed effect stays on if a SpeedUp is still
    /// running.
    /// </summary>
    public void StormClawSpeed()
    {
        stormClawSpeedUp = 0.2f;
        StatSetting();

        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(StormClaw_SpeedRemain());
        }
    }

    IEnumerator StormClaw_SpeedRemain()
    {
        Speed_Effect.SetActive(true);
        yield return new WaitForSeconds(0.75f);
        if (fSpeedUp_Remain <= 0)
        {
            Speed_Effect.SetActive(false);
        }
        stormClawSpeedUp = 0;
        StatSetting();
    }

    /// <summary>
    /// Runs while Attack item 15 is equipped. It counts down from 3 on each frame while the game is
    /// not over and arms the proc at 0.
    /// </summary>
    IEnumerator StormClaw_Effect()
    {
        fStormClaw_Cooltime = 3;
        while (bEquipItem[0][15])
        {
            if (!GameEngine.engine.bGameOver)
            {
                if (fStormClaw_Cooltime > 0)
                {
                    fStormClaw_Cooltime -= Time.deltaTime;
                    if(fStormClaw_Cooltime <= 0)
                    {
                        fStormClaw_Cooltime = 0;
                        bReadyStormRzaor = true;
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Counts the equipped copies of MagicAttack item 14, then adds a stack every 10 seconds up to
    /// 10. Item ap 60 with special_stat 0.1, 4 stacks and one copy gives 24 AP. CurrentHP rises by
    /// one stack's HP so the larger MaxHP is not left empty, and after 10 stacks the loop just
    /// polls every frame.
    /// </summary>
    IEnumerator RoaPassive_Effect()
    {
        if (bEquipItem[(int)Global.ItemType.MagicAttack][14])
        {
            int roa_amount = 0;
            for (int i = 0; i < C.equip.Length; i++)
            {
                if (C.equip[i] != null && C.equip[i].type == (int)Global.ItemType.MagicAttack && C.equip[i].index == 14)
                {
                    ++roa_amount;
                }
            }

            while (roa_amount > 0)
            {
                if (!GameEngine.engine.bGameOver)
                {
                    if (nROA_Stack < 10)
                    {
                        yield return new WaitForSeconds(10f);
                        nROA_Stack++;
                        nROA_Stack_Ap = (int)(Global.Item_Data[1][14].ap * Global.Item_Data[1][14].special_stat * nROA_Stack) * roa_amount;
                        nROA_Stack_Hp = (int)(Global.Item_Data[1][14].hp * Global.Item_Data[1][14].special_stat * nROA_Stack) * roa_amount;
                        CurrentHP += (int)(Global.Item_Data[1][14].hp * Global.Item_Data[1][14].special_stat);
                        StatSetting();
                    }
                }

                yield return null;
            }
        }
    }
    /// <summary>
    /// Adds one stack every 5 seconds, up to 5, while either MagicAttack item 9 or 17 is equipped.
    /// ap and ad therefore top out at +10%.
    /// </summary>
    IEnumerator MaskPassive_Effect()
    {
        while (bEquipItem[(int)Global.ItemType.MagicAttack][9] || bEquipItem[(int)Global.ItemType.MagicAttack][17])
        {
            if (!GameEngine.engine.bGameOver)
            {
                if (nMaskStack < 5)
                {
                    yield return new WaitForSeconds(5f);
                    nMaskStack++;
                    StatSetting();
                }
            }

            yield return null;
        }
    }
    /// <summary>
    /// Cuts each remaining cooldown except the last slot (R) by the item's fraction, so 8 seconds
    /// with 0.2 becomes 6.4.
    /// </summary>
    public void SoulReaper_Effect()
    {
        if (bSoulReaper)
        {
            for (int i = 0; i < SkillCooltime.Length - 1; i++)
            {
                SkillCooltime[i] -= SkillCooltime[i] * Global.Item_Data[0][21].special_stat;
            }
        }
    }

    /// <summary>
    /// A new slow replaces the current one only if its raw value is at least the stored value,
    /// which is already reduced. The stored value is slow × (1 − bReduceSlow) × (1 − tenacity), so
    /// 0.3 with 0.25 and 0.2 stores 0.18 with the new time. Stats are refreshed either way.
    /// </summary>
    public void SlowDebuff(float slow, float time)
    {
        if (slow >= item_slow)
        {
            item_slow = slow * (1 - bReduceSlow)  * (1 - C.tenacity);
            fSlow_Remain = time;
            if (!Slow_Effect.activeInHierarchy)
            {
                Slow_Effect.SetActive(true);
            }
        }
        StatSetting();
    }
    /// <summary>
    /// Refreshes the burn to 3 seconds. Only the first call starts a damage loop; later calls
    /// during the burn just extend it.
    /// </summary>
    public void GetLianrdy_Effect(Player e)
    {
        Liandry_Effect.SetActive(true);
        fLiandryEffect = 3f;

        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(Liandry_Damage(e));
        }
    }
    /// <summary>
    /// Every 0.5 seconds it deals MaxHP × special_stat × 0.5, doubled while the unit is slowed,
    /// reduced as magic and applied directly, so it bypasses Damaged's block and procs. MaxHP 2000
    /// with 0.01 gives 10, or 20 when slowed, and a fresh 3-second burn ticks 6 times.
    /// </summary>
    IEnumerator Liandry_Damage(Player e)
    {
        if (!bActiveLiandry)
        {
            bActiveLiandry = true;
            while (bActiveLiandry)
            {
                if (!GameEngine.engine.bGameOver)
                {
                    int LiandryDamage = (int)(MaxHP * Global.Item_Data[(int)Global.ItemType.MagicAttack][17].special_stat * 0.5f);
                    if (drakthar_debuffSpeed + item_slow > 0)
                    {
                        LiandryDamage *= 2;
                    }
                    LiandryDamage = Get_DamageReduce(LiandryDamage, (int)Global.DamageType.Magical, e);
                    Get_Damage_CalculateHP(LiandryDamage, 0, (int)Global.DamageType.Magical, false);

                    yield return new WaitForSeconds(0.5f);
                    fLiandryEffect -= 0.5f;
                    if (fLiandryEffect <= 0)
                    {
                        bActiveLiandry = false;
                        Liandry_Effect.SetActive(false);
                    }
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// Per-frame timers for every unit, creatures and illusions included, each zeroing at expiry
    /// and undoing its effect. Roots end and hide both root effects, stuns end, the stun window
    /// resets its count, speed and slow bonuses clear with a stat refresh, cleaver stacks drop and
    /// deadly wounds end. Drakthar's ready effects are relit every frame while its timer is 0.
    /// </summary>
    void CheckRemainCoolTimes()
    {
        fNoneDamageTime += Time.deltaTime;
        if (fRootTime > 0)
        {
            fRootTime -= Time.deltaTime;
            if (fRootTime <= 0)
            {
                fRootTime = 0f;
                bRooted = false;
                if (Lelanc_W_RootEffect.activeInHierarchy)
                {
                    Lelanc_W_RootEffect.SetActive(false);
                }
                if (Lelanc_W_RootEffect_R.activeInHierarchy)
                {
                    Lelanc_W_RootEffect_R.SetActive(false);
                }
            }
        }

        if (!isCreature)
        {
            if (bEquipItem != null)
            {
                if (bEquipItem[(int)Global.ItemType.MagicAttack][22])
                {
                    if (gunbladeCooltime > 0)
                    {
                        gunbladeCooltime -= Time.deltaTime;
                        if (gunbladeCooltime <= 0)
                        {
                            gunbladeCooltime = 0;
                        }
                    }
                }
            }
        }

        if (fStunTime > 0)
        {
            fStunTime -= Time.deltaTime;
            if (fStunTime <= 0)
            {
                fStunTime = 0f;
                bStuned = false;
            }
        }

        if (reduceStunTimer > 0)
        {
            reduceStunTimer -= Time.deltaTime;
            if (reduceStunTimer < 0)
            {
                reduceStunTimer = 0f;
                stunTime = 0;
            }
        }

        if (fSpeedUp_Remain > 0)
        {
            fSpeedUp_Remain -= Time.deltaTime;
            if (fSpeedUp_Remain <= 0)
            {
                fSpeedUp_Remain = 0f;
                item_speedUp = 0;
                StatSetting();

                if (stormClawSpeedUp <= 0)
                {
                    Speed_Effect.SetActive(false);
                }
            }
        }

        if (fCleaver_Remain > 0)
        {
            fCleaver_Remain -= Time.deltaTime;
            if (fCleaver_Remain <= 0)
            {
                fCleaver_Remain = 0f;
                nCleaverStack = 0;
                StatSetting();
            }
        }

        if (fSlow_Remain > 0)
        {
            fSlow_Remain -= Time.deltaTime;
            if (fSlow_Remain <= 0)
            {
                fSlow_Remain = 0f;
                item_slow = 0;
                StatSetting();
                Slow_Effect.SetActive(false);
            }
        }

        if (fDeadlyWonds_Remain > 0)
        {
            fDeadlyWonds_Remain -= Time.deltaTime;
            if (fDeadlyWonds_Remain <= 0)
            {
                fDeadlyWonds_Remain = 0;
                DeadlyWoundsEffect.SetActive(false);
            }
        }

        if (!isCreature)
        {
            if (bEquipItem != null)
            {
                if (bEquipItem[(int)Global.ItemType.Attack][18])
                {
                    if (fDraktharCooltime > 0)
                    {
                        fDraktharCooltime -= Time.deltaTime;
                        if (fDraktharCooltime <= 0)
                        {
                            fDraktharCooltime = 0;
                            for (int i = 0; i < Draktharr_ReadyEffect.Length; i++)
                            {
                                Draktharr_ReadyEffect[i].SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Draktharr_ReadyEffect.Length; i++)
                        {
                            Draktharr_ReadyEffect[i].SetActive(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Follows the same rule as SlowDebuff: an equal or stronger boost replaces the current one and
    /// restarts its time, and a weaker one is ignored.
    /// </summary>
    public void SpeedUp(float up, float time)
    {
        if (up >= item_speedUp)
        {
            item_speedUp = up;
            fSpeedUp_Remain = time;
            if (!Speed_Effect.activeInHierarchy)
            {
                Speed_Effect.SetActive(true);
            }
        }
        StatSetting();
    }

    /// <summary>
    /// Deadly wounds cut the heal by 40%, then healUp scales it, each step rounding up: 100 becomes
    /// 60, then 78 with healUp 1.3. Zero or negative amounts and dead units are ignored, and
    /// CheckHP clamps any overheal.
    /// </summary>
    public void Heal(int heal)
    {
        if (bDead)
        {
            return;
        }

        if (heal > 0)
        {
            if (fDeadlyWonds_Remain > 0)
            {
                heal = Mathf.CeilToInt(heal * 0.6f);
            }
            heal = Mathf.CeilToInt(heal * healUp);
            Global.ShowDamageLabel(heal, false, true, false, false, this.transform.position);
            this.CurrentHP += heal;
            CheckHP();
        }
    }

    #endregion
    /// <summary>
    /// Called on each moving frame, and with bShoot on shots. The Statik and MagicAttack 13 meters
    /// fill by 30 per second plus 8 per shot, and Deadman fills by 25 per second with a stat
    /// refresh because it adds speed. Once a meter reaches 100 it stops filling, and in PVP its
    /// ready state is sent to all clients and buffered for late joiners.
    /// </summary>
    public void ChargingItem(bool bShoot = false)
    {
        if (bEquipItem[(int)Global.ItemType.Attack][29])
        {
            if (fStatik_Charge < 100)
            {
                fStatik_Charge += (30f * Time.deltaTime);
                if (bShoot)
                {
                    fStatik_Charge += 8f;
                }

                if (fStatik_Charge >= 100)
                {
                    if (GameEngine.mode == GameEngine.GameMode.PVP)
                    {
                        // Sends kind 0 with item 29, and the RPC handler turns on the ready
                        // effects and the sound.
                        GameEngine.engine.player_network[Player_Index].RPC("ChargingItem", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, 0, 29 });
                    }
                    else
                    {
                        SoundManager.PlaySound(Global.SFX, 54);
                        for (int i = 0; i < Stattik_ReadyEffect.Length; i++)
                        {
                            Stattik_ReadyEffect[i].SetActive(true);
                        }
                    }
                }
            }
        }

        if (bEquipItem[(int)Global.ItemType.MagicAttack][13])
        {
            if (fRuden_Charge < 100)
            {
                fRuden_Charge += (30 * Time.deltaTime);
                if (bShoot)
                {
                    fRuden_Charge += 8f;
                }

                if (fRuden_Charge >= 100)
                {
                    if (GameEngine.mode == GameEngine.GameMode.PVP)
                    {
                        GameEngine.engine.player_network[Player_Index].RPC("ChargingItem", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, 1, 13 });
                    }
                }
            }
        }

        if (bEquipItem[(int)Global.ItemType.Defence][14])
        {
            if (fDeadman_Charge < 100)
            {
                fDeadman_Charge += 25 * Time.deltaTime;
                StatSetting();
                if (fDeadman_Charge >= 100)
                {
                    if (GameEngine.mode == GameEngine.GameMode.PVP)
                    {
                        GameEngine.engine.player_network[Player_Index].RPC("ChargingItem", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, 2, 14 });
                    }
                    else
                    {
                        Deadman_Effect.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Solo only. Records the enemy's position each frame and drops the oldest one past QueueStack,
    /// so AI_Aim sees the last 30 frames.
    /// </summary>
    void AI_ChasingPlayer()
    {
        if (GameEngine.mode == GameEngine.GameMode.Solo)
        {
            if (GameEngine.engine.bGameStart)
            {
                playerPos.Add(enemy.transform.position);

                if (playerPos.Count > QueueStack)
                {
                    playerPos.Remove(playerPos[0]);
                }
            }
        }
    }
    /// <summary>
    /// Leads the shot along x by the enemy's average per-frame movement over 29 gaps, scaled by a
    /// random factor from −10 to 10. A movement of 0.05 per frame with factor 6 aims 0.3 ahead, and
    /// a negative factor aims behind. The result is a unit direction.
    /// </summary>
    public void AI_Aim()
    {
        // Needs QueueStack samples in playerPos. x and y start again at zero on each call.
        x = 0;
        y = 0;
        for (int i = QueueStack - 1; i > 0; i--)
        {
            x += playerPos[i].x - playerPos[i - 1].x;
            y += playerPos[i].y - playerPos[i - 1].y;
        }

        avg = new Vector3(x / (QueueStack - 1), y / (QueueStack - 1), 0);

        randomType = Random.Range(0, 2);
        accuracy = Random.Range(-10f, 10f);

        avg.x *= accuracy;

        aimPos = new Vector3(enemy.transform.position.x + avg.x, enemy.transform.position.y, 0);

        ai_aim_dir.x = aimPos.x - transform.position.x;
        ai_aim_dir.y = aimPos.y - transform.position.y;
        ai_aim_dir.Normalize();
    }

    /// <summary>
    /// Waits out any game-over state, then waits the interval and picks a random x on the screen.
    /// Difficulty is (rating − 1000) × 0.0005, capped at 3.5, and the next interval is 1 to 5 −
    /// difficulty seconds, at least 1; rating 3000 gives 1 to 4 seconds. It then starts a new copy
    /// of itself.
    /// </summary>
    public IEnumerator AI_StartMove()
    {
        while (GameEngine.engine.bGameOver)
        {
            yield return null;
        }

        yield return new WaitForSeconds(moveInterval);
        float pos_X = Random.Range(GameEngine.minScreenSize, GameEngine.maxScreenSize);

        ai_pos = new Vector3(pos_X, transform.position.y, transform.position.z);

        float difficult = (C.rating - 1000) * 0.0005f;
        if (difficult > 3.5f)
        {
            difficult = 3.5f;
        }
        moveInterval = Random.Range(1f, 5f - difficult);
        if (moveInterval < 1f)
        {
            moveInterval = 1f;
        }

        StartCoroutine(AI_StartMove());
    }

    /// <summary>
    /// Walks the AI toward ai_pos at Speed and turns it to face that point. MoveTowards lands
    /// exactly on the target, which switches the animation to idle, and the arrow stays 2 units
    /// below even while the unit is dashing.
    /// </summary>
    void AI_Move()
    {
        if (bDead)
        {
            return;
        }

        if (GameEngine.mode == GameEngine.GameMode.PVP)
        {
            if (!GameEngine.engine.player_network[Player_Index].IsMine)
            {
                return;
            }
        }

        Aim_Arrow.position = new Vector3(transform.position.x, transform.position.y - 2f, 1);

        if (bDash || bDashing)
        {
            return;
        }

        if (!GameEngine.engine.bGameOver && !GameEngine.engine.bPause && !bDead && !bStopMove && !bRooted && !bStuned)
        {
            if (ai_pos.x > transform.position.x)
            {
                if (!lookRight)
                {
                    Flip();
                }
            }
            else
            {
                if (lookRight)
                {
                    Flip();
                }
            }

            if (transform.position != ai_pos)
            {
                ChargingItem();
                if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Walk"))
                {
                    anim.SetTrigger("isWalk");
                }
                transform.position = Vector3.MoveTowards(transform.position, ai_pos, Speed * Time.deltaTime);
            }
            else if (transform.position == ai_pos)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Idle"))
                {
                    anim.SetTrigger("isIdle");
                }
            }
        }
        else
        {
            if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Idle"))
            {
                anim.SetTrigger("isIdle");
            }
        }
    }
    /// <summary>
    /// One chain per skill. It waits 1 second, then the cooldown plus up to half again, aims, waits
    /// a random delay of up to 5 − difficulty and casts. Difficulty is (rating − 1000) × 0.001,
    /// capped at 4.5, so rating 2000 allows up to 4 seconds. It always restarts itself, even when
    /// the unit is dead or the game paused.
    /// </summary>
    public IEnumerator AttackTimer(int skill)
    {
        while (GameEngine.engine.bGameOver)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1);

        if (!bDead)
        {
            if (!GameEngine.engine.bGameOver && !GameEngine.engine.bPause)
            {
                float add_time = UnityEngine.Random.Range(0, SkillCooltime[skill] * 0.5f);

                yield return new WaitForSeconds(SkillCooltime[skill] + add_time);

                float difficult = (C.rating - 1000) * 0.001f;
                if (difficult > 4.5f)
                {
                    difficult = 4.5f;
                }
                AI_Aim();
                float delay = Random.Range(0f, 5f - difficult);
                yield return new WaitForSeconds(delay);

                AI_Attack(skill);
            }
        }

        StartCoroutine(AttackTimer(skill));
    }

    /// <summary>
    /// The argument is visibility: true makes the unit fully visible, and false hides it. The
    /// hidden look depends on the viewer. The local owner in PVP, or player 0 outside PVP, sees
    /// itself at half alpha, while the other side sees nothing, effects and HP bar included.
    /// </summary>
    public void Invisible(bool visible)
    {
        if (isCreature)
        {
            return;
        }

        bInvisible = !visible;
        if (visible)
        {
            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].color = new Color(1, 1, 1, 1);
            }
            effect_images.SetActive(true);
            HP_Bar.hp_bar_images.SetActive(true);
        }
        else
        {
            if (GameEngine.mode == GameEngine.GameMode.PVP)
            {
                if (GameEngine.engine.player_network[Player_Index].IsMine)
                {
                    for (int i = 0; i < sprites.Count; i++)
                    {
                        sprites[i].color = new Color(1, 1, 1, 0.5f);
                    }
                }
                else
                {
                    for (int i = 0; i < sprites.Count; i++)
                    {
                        sprites[i].color = new Color(1, 1, 1, 0);
                    }
                    effect_images.SetActive(false);
                    HP_Bar.hp_bar_images.SetActive(false);
                }
            }
            else
            {
                if (Player_Index == 1)
                {
                    for (int i = 0; i < sprites.Count; i++)
                    {
                        sprites[i].color = new Color(1, 1, 1, 0);
                    }
                    effect_images.SetActive(false);
                    HP_Bar.hp_bar_images.SetActive(false);
                }
                else
                {
                    for (int i = 0; i < sprites.Count; i++)
                    {
                        sprites[i].color = new Color(1, 1, 1, 0.5f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps an AI skill slot to the champion component's cast method. A skill stop blocks every
    /// cast.
    /// </summary>
    void AI_Attack(int skillNum)
    {
        switch (C_Type)
        {
            case CharacterType.Ezreal:
                switch (skillNum)
                {
                    case 0:
                        if (!bStopSkill)
                        {

                            GetComponent<Ezreal>().Q(false);
                        }
                        break;

                    case 1:
                        if (!bStopSkill)
                        {

                            GetComponent<Ezreal>().W();
                        }
                        break;

                    case 2:
                        if (!bStopSkill)
                        {
                            GetComponent<Ezreal>().E();
                        }
                        break;

                    case 3:
                        if (!bStopSkill)
                        {
                            GetComponent<Ezreal>().R();
                        }
                        break;
                }
                break;

            case CharacterType.Leblanc:
                switch (skillNum)
                {
                    case 0:
                        if (!bStopSkill)
                        {

                            GetComponent<Leblanc>().Q(false);
                        }
                        break;

                    case 1:
                        if (!bStopSkill)
                        {

                            GetComponent<Leblanc>().W(false);
                        }
                        break;

                    case 2:
                        if (!bStopSkill)
                        {

                            GetComponent<Leblanc>().E(false);
                        }
                        break;

                    case 3:
                        if (!bStopSkill)
                        {

                            GetComponent<Leblanc>().R();
                        }
                        break;
                }
                break;

            case CharacterType.Lucian:
                switch (skillNum)
                {
                    case 0:
                        if (!bStopSkill)
                        {
                            GetComponent<Lucian>().Q();
                        }
                        break;

                    case 1:
                        if (!bStopSkill)
                        {
                            GetComponent<Lucian>().W();
                        }
                        break;

                    case 2:
                        if (!bStopSkill)
                        {
                            GetComponent<Lucian>().E();
                        }
                        break;

                    case 3:
                        if (!bStopSkill)
                        {
                            GetComponent<Lucian>().R();
                        }
                        break;
                }
                break;

            case CharacterType.Kennen:
                switch (skillNum)
                {
                    case 0:
                        if (!bStopSkill)
                        {
                            GetComponent<Kennen>().Q(false);
                        }
                        break;

                    case 1:
                        if (!bStopSkill)
                        {
                            GetComponent<Kennen>().W(false);
                        }
                        break;

                    case 2:
                        if (!bStopSkill)
                        {
                            GetComponent<Kennen>().E(false);
                        }
                        break;

                    case 3:
                        if (!bStopSkill)
                        {
                            GetComponent<Kennen>().R(false);
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// In PVP a local call only broadcasts the Stun RPC, and the state changes when the RPC arrives
    /// back with RPC true. Tenacity shortens the stun, so 1.5 seconds at 0.2 becomes 1.2, and only
    /// a longer stun replaces the current one. Every call restarts the 2-second window and adds one
    /// to stunTime.
    /// </summary>
    public void Stuned(float time, bool RPC = false)
    {
        if (GameEngine.mode == GameEngine.GameMode.PVP)
        {
            if (!RPC)
            {
                GameEngine.engine.player_network[Player_Index].RPC("Stun", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, time });
                return;
            }
        }

        bStuned = true;

        float reduceTime = 1;
        if (!isCreature)
        {
            reduceTime = 1 - C.tenacity;
        }

        if (fStunTime < time * reduceTime)
        {
            fStunTime = time * reduceTime;

            if (HP_Bar != null)
            {
                HP_Bar.GetCrowdControll(fStunTime, Global.Strings[93].text);
            }
        }

        reduceStunTimer = 2f;
        stunTime += 1;
    }
    /// <summary>
    /// Follows the same flow as Stuned, without the stun count. CheckRemainCoolTimes hides the
    /// Leblanc root effects when the root ends.
    /// </summary>
    public void Rooted(float time, bool RPC = false)
    {
        if (GameEngine.mode == GameEngine.GameMode.PVP)
        {
            if (!RPC)
            {
                GameEngine.engine.player_network[Player_Index].RPC("Root", RpcTarget.AllBufferedViaServer, new object[] { Player_Index, time });
                return;
            }
        }

        bRooted = true;

        float reduceTime = 1;
        if (!isCreature)
        {
            reduceTime = 1 - C.tenacity;
        }

        if (fRootTime < time * reduceTime)
        {
            fRootTime = time * reduceTime;

            if (HP_Bar != null)
            {
                HP_Bar.GetCrowdControll(fRootTime, Global.Strings[92].text);
            }
        }
    }

    /// <summary>
    /// Restarts the mark at 2 seconds. The effect hides when the value reaches 0.
    /// </summary>
    public void Ez_W_Hit()
    {
        b_Ez_W_Hit = 2.0f;
        StartCoroutine(Ez_W_Hit_Timer());
    }
    public IEnumerator Ez_W_Hit_Timer()
    {
        Ez_W_Effect.SetActive(true);
        while (b_Ez_W_Hit > 0)
        {
            b_Ez_W_Hit -= Time.deltaTime;
            yield return null;
        }
        Ez_W_Effect.SetActive(false);
    }

    /// <summary>
    /// Turns all passive effects off, then lights the first nKennenStack of them.
    /// </summary>
    public void CheckKennenPassive()
    {
        for (int i = 0; i < Kennen_PassiveEffect.Length; i++)
        {
            Kennen_PassiveEffect[i].SetActive(false);
        }

        for (int i = 0; i < nKennenStack; i++)
        {
            Kennen_PassiveEffect[i].SetActive(true);
        }
    }

    /// <summary>
    /// AI units use the direction from AI_Aim. For other units the arrow's z angle is turned back
    /// by ArrowAim's 90-degree offset, +90 for player 0 and −90 for player 1, and converted to a
    /// direction.
    /// </summary>
    public Vector2 CalcShootDir()
    {
        if (bAI)
        {
            return ai_aim_dir;
        }

        float angle = Aim_Arrow.eulerAngles.z;

        if (Player_Index == 0)
        {
            angle += 90;
        }
        else
        {
            angle -= 90;
        }

        return Global.DegreeToVector2(angle);
    }

    /// <summary>
    /// Moves the remote copy toward the last received position at its own Speed, facing along x,
    /// and charges items the same way local movement does. It idles once it arrives or when it
    /// cannot move.
    /// </summary>
    public void PVP_Move()
    {
        Vector3 target = new Vector3(pvp_pos_x, pvp_pos_y, transform.position.z);
        if (!GameEngine.engine.bGameOver && !GameEngine.engine.bPause && !bDead && !bStopMove && !bRooted && !bStuned)
        {
            if (transform.position.x < pvp_pos_x)
            {
                if (!lookRight)
                {
                    Flip();
                }
            }
            else if (transform.position.x > pvp_pos_x)
            {
                if (lookRight)
                {
                    Flip();
                }
            }

            if (transform.position != target)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Walk"))
                {
                    anim.SetTrigger("isWalk");
                }
                ChargingItem();
                transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
            }
            else
            {
                if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Idle"))
                {
                    anim.SetTrigger("isIdle");
                }
            }
        }
        else
        {
            if (anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Idle"))
            {
                anim.SetTrigger("isIdle");
            }
        }
    }

    /// <summary>
    /// Replays a skill on this copy. crit arrives as an int, with 1 meaning true, and the direction
    /// is stored for the champion code to read. The dispatch uses C.index 0 to 3.
    /// </summary>
    public void PVP_Skill(int skillNum, Vector2 dir, int crit)
    {
        pvp_Dir = dir;

        if (crit == 1)
        {
            bPVP_Crit = true;
        }
        else
        {
            bPVP_Crit = false;
        }

        switch (C.index)
        {
            case 0:
                switch (skillNum)
                {
                    case 0:
                        GetComponent<Ezreal>().Q(false);
                        break;

                    case 1:
                        GetComponent<Ezreal>().W();
                        break;

                    case 2:
                        GetComponent<Ezreal>().E();
                        break;

                    case 3:
                        GetComponent<Ezreal>().R();
                        break;
                }
                break;

            case 1:
                switch (skillNum)
                {
                    case 0:
                        GetComponent<Leblanc>().Q(false);
                        break;

                    case 1:
                        GetComponent<Leblanc>().W(false);
                        break;

                    case 2:
                        GetComponent<Leblanc>().E(false);
                        break;

                    case 3:
                        GetComponent<Leblanc>().R();
                        break;
                }
                break;

            case 2:
                switch (skillNum)
                {
                    case 0:
                        GetComponent<Lucian>().Q();
                        break;

                    case 1:
                        GetComponent<Lucian>().W();
                        break;

                    case 2:
                        GetComponent<Lucian>().E();
                        break;

                    case 3:
                        GetComponent<Lucian>().R();
                        break;
                }
                break;

            case 3:
                switch (skillNum)
                {
                    case 0:
                        GetComponent<Kennen>().Q(false);
                        break;

                    case 1:
                        GetComponent<Kennen>().W(false);
                        break;

                    case 2:
                        GetComponent<Kennen>().E(false);
                        break;

                    case 3:
                        GetComponent<Kennen>().R(false);
                        break;
                }
                break;
        }
    }

    // The owner sends its position when it has changed; the other side's copy walks to it in PVP_Move.
    void SendPosition()
    {
        // Comparing with the last sent values means a unit standing still sends nothing.
        // RpcTarget.Others keeps the sender from receiving its own update.
        if (pvp_pos_x != transform.position.x || pvp_pos_y != transform.position.y)
        {
            pvp_pos_x = transform.position.x;
            pvp_pos_y = transform.position.y;
            GameEngine.engine.player_network[Player_Index].RPC("SendPos", RpcTarget.Others, Player_Index, pvp_pos_x, pvp_pos_y);
        }
    }

    /// <summary>
    /// Receiver side. It writes into the GameEngine.Players entry for the given index, not into the
    /// component the RPC arrived on.
    /// </summary>
    [PunRPC]
    public void SendPos(int playerIndex, float x, float y)
    {
        GameEngine.Players[playerIndex].pvp_pos_x = x;
        GameEngine.Players[playerIndex].pvp_pos_y = y;
    }

    /// <summary>
    /// Replays a skill on the receiving client with the sender's direction, crit and start point,
    /// so both sides spawn the same shot. Lucian uses codes 4 and 5 for its passive and ultimate
    /// shots, and several casts take only a flag.
    /// </summary>
    [PunRPC]
    public void SendSkill(int playerIndex, int skill, Vector2 dir, bool crit, bool copy, Vector3 startPos)
    {
        Player p = GameEngine.Players[playerIndex];

        switch (p.C_Type)
        {
            case CharacterType.Ezreal:
                switch (skill)
                {
                    case 0:
                        p.GetComponent<Ezreal>().Q(dir, crit, startPos);
                        break;

                    case 1:
                        p.GetComponent<Ezreal>().W(dir, crit, startPos);
                        break;

                    case 2:
                        p.GetComponent<Ezreal>().E(true);
                        break;

                    case 3:
                        p.GetComponent<Ezreal>().R(dir, crit, startPos);
                        break;
                }
                break;

            case CharacterType.Leblanc:
                switch (skill)
                {
                    case 0:
                        p.GetComponent<Leblanc>().Q(dir, crit, startPos, copy);
                        break;

                    case 1:
                        p.GetComponent<Leblanc>().W(dir, crit, startPos, copy);
                        break;

                    case 2:
                        if (copy)
                        {
                            p.GetComponent<Leblanc>().E(true, true);
                        }
                        else
                        {
                            p.GetComponent<Leblanc>().E(true);
                        }
                        break;
                }
                break;

            case CharacterType.Lucian:
                switch (skill)
                {
                    case 0:
                        p.GetComponent<Lucian>().Q(dir, crit, startPos);
                        break;

                    case 1:
                        p.GetComponent<Lucian>().W(dir, crit, startPos);
                        break;

                    case 2:
                        p.GetComponent<Lucian>().E(true, dir, crit);
                        break;

                    case 3:
                        p.GetComponent<Lucian>().R(dir, crit, startPos);
                        break;

                    case 4:
                        p.GetComponent<Lucian>().Net_PassiveAttack(dir, crit, startPos);
                        break;

                    case 5:
                        p.GetComponent<Lucian>().Net_UltimateShhot(dir, startPos);
                        break;
                }
                break;

            case CharacterType.Kennen:
                switch (skill)
                {
                    case 0:
                        p.GetComponent<Kennen>().Q(dir, crit, startPos);
                        break;

                    case 1:
                        p.GetComponent<Kennen>().W(true);
                        break;

                    case 2:
                        p.GetComponent<Kennen>().E(true);
                        break;

                    case 3:
                        p.GetComponent<Kennen>().R(true);
                        break;
                }
                break;
        }
    }

    // WaitPlayer: the other side's view (its champion, or the master's creature).
    [PunRPC]
    public void SendMyInfo(int viewID, bool isCreature)
    {
        // The view this RPC came through is the one whose viewID the sender passed.
        PhotonView view = GetComponent<PhotonView>();

        if (isCreature)
        {
            GameEngine.engine.Creature = view.GetComponent<Creatures>();
        }
        else
        {
            // Until its first position arrives, the copy stays where it was spawned.
            view.GetComponent<Player>().pvp_pos_x = view.transform.position.x;
            view.GetComponent<Player>().pvp_pos_y = view.transform.position.y;

            // The master stores the other side's champion view in slot 1, and the other client
            // stores it in slot 0, so the master always plays as index 0.
            if (PhotonNetwork.IsMasterClient)
            {
                GameEngine.engine.player_network[1] = view;
            }
            else
            {
                GameEngine.engine.player_network[0] = view;
            }
        }
    }

    // The master's HP figures; index 2 is the creature.
    [PunRPC]
    public void SendHP(int index, int hp, int maxHP, int basicShield, int spellShield)
    {
        Player p;
        if (index == 2)
        {
            p = GameEngine.engine.Creature.GetComponent<Player>();
        }
        else
        {
            p = GameEngine.Players[index];
        }

        // Overwrites the local values and runs CheckHP with bRPC true. A 0 received here can call
        // Dead on this client.
        p.CurrentHP = hp;
        p.MaxHP = maxHP;
        p.nBasicShield_Current = basicShield;
        p.nSpell_Shield_Current = spellShield;
        p.CheckHP(true);
    }

    // The ready effect of a charged item: 0 Statikk, 1 the AP charge item, 2 Dead Man.
    [PunRPC]
    public void ChargingItem(int playerIndex, int kind, int item)
    {
        Player p = GameEngine.Players[playerIndex];

        switch (kind)
        {
            case 0:
                SoundManager.PlaySound(Global.SFX, 54);
                for (int i = 0; i < p.Stattik_ReadyEffect.Length; i++)
                {
                    p.Stattik_ReadyEffect[i].SetActive(true);
                }
                break;

            case 2:
                p.Deadman_Effect.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Receiver side of Stuned. Passing RPC true applies the stun instead of broadcasting it again.
    /// </summary>
    [PunRPC]
    public void Stun(int playerIndex, float time)
    {
        GameEngine.Players[playerIndex].Stuned(time, true);
    }

    /// <summary>
    /// Receiver side of Rooted. Passing RPC true applies the root instead of broadcasting it again.
    /// </summary>
    [PunRPC]
    public void Root(int playerIndex, float time)
    {
        GameEngine.Players[playerIndex].Rooted(time, true);
    }

    /// <summary>
    /// Sets the mark to 3.5 seconds. Each call starts another Leblanc_Sigil, and all running ones
    /// end together when the shared time reaches 0.
    /// </summary>
    public void LeblancSigil(float time, bool bCopy)
    {
        f_Leblanc_Q_Time = 3.5f;
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(Leblanc_Sigil(bCopy));
        }
    }
    public IEnumerator Leblanc_Sigil(bool bCopy)
    {
        // isCopySkill records whether the mark came from the copy, and the tint shows which: white
        // for the champion, the set colour for the copy.
        isCopySkill = bCopy;
        Lelanc_Q_Effect.SetActive(true);
        if (bCopy)
        {
            Lelanc_Q_Effect.GetComponent<SpriteRenderer>().color = new Color(200f / 255f, 90f / 255f, 1f, 1f);
        }
        else
        {
            Lelanc_Q_Effect.GetComponent<SpriteRenderer>().color = Color.white;
        }

        while (f_Leblanc_Q_Time > 0)
        {
            f_Leblanc_Q_Time -= Time.deltaTime;
            yield return null;
        }
        isCopySkill = false;
        Lelanc_Q_Effect.SetActive(false);
    }


    /// <summary>
    /// Runs the dealer's on-hit item effects on the target hit, once per equipped slot, so
    /// duplicate items proc twice. Item damage is flagged itemffect so it triggers no further
    /// procs, and each amount is at least 1.
    /// </summary>
    public void Item_OnHit(Player hit, bool bCrit)
    {
        //hit : hit Target
        for (int i = 0; i < C.equip.Length; i++)
        {
            if (C.equip[i] != null)
            {
                if (C.equip[i].type == (int)Global.ItemType.Attack)
                {
                    if (C.equip[i].index == 3 || C.equip[i].index == 19)
                    {
                        if (C.equip[i].index == 19)
                        {
                            hit.GetDeadlyWound(5);
                        }
                        else if (C.equip[i].index == 3)
                        {
                            hit.GetDeadlyWound(3);
                        }
                    }

                    if (C.equip[i].index == 9)
                    {
                        SpeedUp(C.equip[i].special_stat, 2);
                    }

                    // Drakthar procs only when ready. It deals special_stat physical damage, slows
                    // the target through DebuffDrakthar, then goes on a 6-second cooldown and
                    // hides its ready effects.
                    if (C.equip[i].index == 18 && fDraktharCooltime <= 0)
                    {
                        SoundManager.PlaySound(Global.SFX, 9);
                        if (Draktharr_Hit_Effect == null)
                        {
                            Draktharr_Hit_Effect = Instantiate(Resources.Load("Prefabs/Effects/Dragtharr_Hit_Effect") as GameObject);
                        }
                        Draktharr_Hit_Effect.transform.position = hit.transform.position;
                        Draktharr_Hit_Effect.SetActive(true);
                        int dragthDamage = (int)C.equip[i].special_stat;
                        if (dragthDamage < 1)
                        {
                            dragthDamage = 1;
                        }
                        hit.Damaged(dragthDamage, (int)Global.DamageType.Physical, false, this, false, true);
                        hit.DebuffDrakthar();

                        fDraktharCooltime = 6;
                        for (int j = 0; j < Draktharr_ReadyEffect.Length; j++)
                        {
                            Draktharr_ReadyEffect[j].SetActive(false);
                        }
                    }

                    if (C.equip[i].index == 19)
                    {
                        hit.nCleaverStack++;
                        hit.fCleaver_Remain = 6;
                        SpeedUp(C.equip[i].special_stat, 2);
                    }

                    if (C.equip[i].index == 20)
                    {
                        hit.SlowDebuff(C.equip[i].special_stat, 1.5f);
                    }

                    if (C.equip[i].index == 23)
                    {
                        // Damage is a share of the target's current HP, so 1000 HP with 0.05 takes
                        // 50.
                        int current = (int)(hit.CurrentHP * C.equip[i].special_stat);
                        if (current < 1)
                        {
                            current = 1;
                        }
                        hit.Damaged(current, (int)Global.DamageType.Physical, false, this, false, true);
                    }

                    if (C.equip[i].index == 28)
                    {
                        MagicSwordEffect(hit);
                        SpeedUp(C.equip[i].special_stat, 2);
                    }

                    // Statik procs at full charge, carries the shot's crit flag and empties the
                    // meter.
                    if (C.equip[i].index == 29)
                    {
                        if (fStatik_Charge >= 100)
                        {
                            SoundManager.PlaySound(Global.SFX, 53);
                            int stattikDamage = (int)(C.equip[i].special_stat);
                            if (stattikDamage < 1)
                            {
                                stattikDamage = 1;
                            }
                            hit.Damaged(stattikDamage, (int)Global.DamageType.Magical, bCrit, this, false, true);

                            fStatik_Charge = 0;
                            if (Stattik_Hit_Effect == null)
                            {
                                Stattik_Hit_Effect = Instantiate(Resources.Load("Prefabs/Effects/Stattik_Hit_Effect") as GameObject);
                            }
                            Stattik_Hit_Effect.transform.position = hit.transform.position;
                            Stattik_Hit_Effect.SetActive(true);

                            for (int j = 0; j < Stattik_ReadyEffect.Length; j++)
                            {
                                Stattik_ReadyEffect[j].SetActive(false);
                            }
                            SoundManager.PlaySound(Global.SFX, 53);
                        }
                    }

                    // Deals a share of this unit's ad, so 150 ad with 0.2 deals 30.
                    if (C.equip[i].index == 32)
                    {
                        int dancingDamage = (int)(ad * C.equip[i].special_stat);
                        if (dancingDamage < 1)
                        {
                            dancingDamage = 1;
                        }
                        hit.Damaged(dancingDamage, (int)Global.DamageType.Physical, false, this, false, true);
                    }
                }

                if (C.equip[i].type == (int)Global.ItemType.MagicAttack)
                {
                    if (C.equip[i].index == 19)
                    {
                        MagicSwordEffect(hit);
                    }
                }

                if (C.equip[i].type == (int)Global.ItemType.Defence)
                {
                    if (C.equip[i].index == 14)
                    {
                        // Deadman deals its charge as magic damage, which is at least 100, then
                        // empties the charge and refreshes speed. Turning the hit effect off and
                        // on again restarts it if it is still playing.
                        if (fDeadman_Charge >= 100)
                        {
                            SoundManager.PlaySound(Global.SFX, 8);
                            int dead_damage = (int)fDeadman_Charge;

                            hit.Damaged(dead_damage, (int)Global.DamageType.Magical, false, this, false, true);

                            fDeadman_Charge = 0;
                            StatSetting();
                            if (Deadman_Hit_Effect == null)
                            {
                                Deadman_Hit_Effect = Instantiate(Resources.Load("Prefabs/Effects/Deadman_Hit_Effect") as GameObject);
                            }
                            Deadman_Hit_Effect.transform.position = hit.transform.position;
                            Deadman_Hit_Effect.SetActive(false);
                            Deadman_Hit_Effect.SetActive(true);
                            Deadman_Effect.SetActive(false);
                        }
                    }
                }

                if (C.equip[i].type == (int)Global.ItemType.Defence)
                {
                    if (C.equip[i].index == 19)
                    {
                        MagicSwordEffect(hit);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Magic on-hit effects for the dealer's skills. MagicAttack 16 wounds for 3 seconds and 11
    /// slows. Gunblade slows by 40% for 2 seconds and deals 175 + ap × stat at most every 20
    /// seconds. Ruden deals 100 + ap × stat at full charge, so ap 200 with 0.3 gives 160.
    /// </summary>
    public void AP_Item_Passive(Player hit)
    {
        for (int i = 0; i < C.equip.Length; i++)
        {
            if (C.equip[i] != null)
            {
                if (C.equip[i].type == (int)Global.ItemType.MagicAttack)
                {
                    if (C.equip[i].index == 16)
                    {
                        hit.GetDeadlyWound(3f);
                    }

                    if (C.equip[i].index == 11)
                    {
                        hit.SlowDebuff(C.equip[i].special_stat, 1);
                    }

                    if (C.equip[i].index == 22)  //Gunblade
                    {
                        if (gunbladeCooltime <= 0)
                        {
                            hit.SlowDebuff(0.4f, 2);
                            int gunbladedamage = (int)(175 + (ap * C.equip[i].special_stat));
                            if (gunbladedamage < 1)
                            {
                                gunbladedamage = 1;
                            }
                            hit.Damaged(gunbladedamage, (int)Global.DamageType.Magical, false, this, false, true);

                            if (Gunblade_Hit_Effect == null)
                            {
                                Gunblade_Hit_Effect = Instantiate(Resources.Load("Prefabs/Effects/Gunblade_Hit_Effect") as GameObject);
                            }
                            Gunblade_Hit_Effect.transform.position = hit.transform.position;
                            Gunblade_Hit_Effect.SetActive(true);

                            SoundManager.PlaySound(Global.SFX, 53);
                            gunbladeCooltime = 20;
                        }
                    }

                    if (C.equip[i].index == 13)  //Ruden
                    {
                        if (fRuden_Charge >= 100)
                        {
                            SoundManager.PlaySound(Global.SFX, 51);
                            int rudenDamage = (int)(100 + (ap * C.equip[i].special_stat));
                            if (rudenDamage < 1)
                            {
                                rudenDamage = 1;
                            }
                            hit.Damaged(rudenDamage, 1, false, this, false, true);
                            fRuden_Charge = 0;
                            if (Ruden_Hit_Effect == null)
                            {
                                Ruden_Hit_Effect = Instantiate(Resources.Load("Prefabs/Effects/Ruden_Effect") as GameObject);
                            }

                            Ruden_Hit_Effect.transform.position = hit.transform.position;
                            Ruden_Hit_Effect.SetActive(true);
                            SoundManager.PlaySound(Global.SFX, 51);
                        }
                    }
                }
            }
        }
    }
    int CheckMostDamagedShean()
    {
        //0 : AD Value
        //1 : AP Value
        int[] dmgValue = new int[3];
        // Returns which Sheen item type gives the largest value, 0 to 2, or 999 when all are 0,
        // with ties keeping the lower index. The Attack value is base ad × (1 + 0.1 × level) × (1
        // + stat), so 60 at level 10 with 1.0 gives 240.
        for (int i = 0; i < dmgValue.Length; i++)
        {
            dmgValue[i] = 0;
        }
        int highDmg = 999;
        int mostDamage = 0;

        for (int i = 0; i < C.equip.Length; i++)
        {
            if (C.equip[i] != null)
            {
                if (C.equip[i].type == (int)Global.ItemType.Attack && C.equip[i].index == 28)
                {
                    dmgValue[0] = (int)(Global.Champion_Base[C.index].ad * (1 + (C.level * 0.1f)) * (1 + C.equip[i].special_stat));
                }

                if (C.equip[i].type == (int)Global.ItemType.MagicAttack && C.equip[i].index == 19)
                {
                    dmgValue[1] = (int)(C.ap * (1 + C.equip[i].special_stat));
                }

                if (C.equip[i].type == (int)Global.ItemType.Defence && C.equip[i].index == 19)
                {
                    dmgValue[2] = (int)(Global.Champion_Base[C.index].ad * (1 + (C.level * 0.1f)));
                }
            }
        }

        for (int i = 0; i < dmgValue.Length; i++)
        {
            if (dmgValue[i] > mostDamage)
            {
                highDmg = i;
                mostDamage = dmgValue[i];
            }
        }

        return highDmg;
    }
    /// <summary>
    /// The Sheen proc, which fires once the stack passes 1. It recomputes the three values, deals
    /// the largest one (magic for the MagicAttack item, physical otherwise) and resets the stack
    /// and effects. Defence item 19 also drops a frozen field sized by bonus defence, with 100
    /// bonus giving a scale of 1.1, whether or not it wins.
    /// </summary>
    void MagicSwordEffect(Player hit)
    {
        if (nSheanStack > 1)
        {
            int[] dmgValue = new int[3];
            for (int i = 0; i < dmgValue.Length; i++)
            {
                dmgValue[i] = 0;
            }
            int highDmg = 0;
            int mostDamage = 0;

            for (int i = 0; i < C.equip.Length; i++)
            {
                if (C.equip[i] != null)
                {
                    if (C.equip[i].type == (int)Global.ItemType.Attack && C.equip[i].index == 28)
                    {
                        dmgValue[0] = (int)(Global.Champion_Base[C.index].ad * (1 + (C.level * 0.1f)) * (1 + C.equip[i].special_stat));
                    }

                    if (C.equip[i].type == (int)Global.ItemType.MagicAttack && C.equip[i].index == 19)
                    {
                        dmgValue[1] = (int)(C.ap * (1 + C.equip[i].special_stat));
                    }

                    if (C.equip[i].type == (int)Global.ItemType.Defence && C.equip[i].index == 19)
                    {
                        dmgValue[2] = (int)(Global.Champion_Base[C.index].ad * (1 + (C.level * 0.1f)));
                        SoundManager.PlaySound(Global.SFX, 19);
                        float enf_ad = ad_Defence - Global.Champion_Base[C.index].ad_defence * (1 + C.level * 0.05f);
                        float frozenScale = 1f + enf_ad * 0.001f;
                        if (Frozen_Hit_Effect == null)
                        {
                            Frozen_Hit_Effect = Instantiate(Resources.Load("Prefabs/Effects/FrozenGauntlet_Field") as GameObject);
                        }
                        Frozen_Hit_Effect.GetComponent<FrozenField>().p = this;
                        Frozen_Hit_Effect.GetComponent<FrozenField>().scale = frozenScale;
                        Frozen_Hit_Effect.transform.position = new Vector3(hit.transform.position.x, hit.transform.position.y, 2);
                        Frozen_Hit_Effect.SetActive(true);
                    }
                }
            }

            for (int i = 0; i < dmgValue.Length; i++)
            {
                if (dmgValue[i] > mostDamage)
                {
                    highDmg = i;
                    mostDamage = dmgValue[i];
                }
            }

            switch (highDmg)
            {
                case 0:
                    hit.Damaged(mostDamage, (int)Global.DamageType.Physical, false, this, false, true);
                    break;
                case 1:
                    hit.Damaged(mostDamage, (int)Global.DamageType.Magical, false, this, false, true);
                    break;
                case 2:
                    hit.Damaged(mostDamage, (int)Global.DamageType.Physical, false, this, false, true);
                    break;
            }

            for (int i = 0; i < SheenEffect.Length; i++)
            {
                SheenEffect[i].SetActive(false);
            }

            nSheanStack = 0;
        }
    }

    /// <summary>
    /// Heals a share of the damage, capped at 100%, so 200 with 0.1 heals 20. With Attack item 26
    /// it repeats Heal's scaling to find how much would pass MaxHP and stores that overflow as
    /// blood shield, capped at fBloodShieldStat × shieldUp. At 950 of 1000 HP, a heal of 100 stores
    /// 50.
    /// </summary>
    public void Item_LifeSteal(int dmg)
    {
        float steal = this.C.lifesteal;
        if (steal > 1)
        {
            steal = 1;
        }
        int healFromDamage = (int)(dmg * steal);
        int prevHP = CurrentHP;
        Heal(healFromDamage);

        if (bEquipItem[(int)Global.ItemType.Attack][26])
        {
            if (fDeadlyWonds_Remain > 0)
            {
                healFromDamage = (int)(healFromDamage * 0.6f);
            }
            healFromDamage = Mathf.CeilToInt(healFromDamage * healUp);

            int shield = Mathf.CeilToInt(fBloodShieldStat * shieldUp);

            if (prevHP + healFromDamage > MaxHP)
            {
                int over = prevHP + healFromDamage - MaxHP;
                nBloodShield += over;
                if (nBloodShield > shield)
                {
                    nBloodShield = shield;
                }

                if (nBloodShield > 0)
                {
                    Shield_Blood.SetActive(true);
                }
                StatSetting();
            }
        }
    }

    /// <summary>
    /// Moves a pooled effect to pos and activates it.
    /// </summary>
    public void HitEffect(GameObject hit, Vector3 pos)
    {
        hit.transform.position = pos;
        hit.SetActive(true);
    }
}
