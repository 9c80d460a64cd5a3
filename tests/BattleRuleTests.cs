using System.Text.RegularExpressions;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class BattleRuleTests
{
    // A 200 hit from me on the AI with 100 defence: (defence x (1 - % pierce) - flat pierce) /
    // (defence + 100) of it is kept back, and pierce past the defence adds nothing; true damage
    // ignores defence; a crit is x1.5 first, Randuin's Omen cuts it by 20 %, Infinity Edge makes
    // 10 % of it true damage.
    [Theory]
    [InlineData("flat pierce 50", 0, false, 150)]
    [InlineData("pierce 50%", 0, false, 150)]
    [InlineData("flat pierce 300", 0, false, 200)]
    [InlineData("flat pierce 50", 1, false, 150)]
    [InlineData("", 2, false, 200)]
    [InlineData("Randuin's Omen", 0, true, 120)]
    [InlineData("Infinity Edge", 0, true, 30 + 135)]
    public void DamageFollowsDefencePierceCritAndTrueDamage(string setup, int type, bool crit, int lost)
    {
        Battle.Start();
        Player me = Battle.Me, foe = Battle.Foe;
        foe.ad_Defence = foe.ap_Defence = 100;
        me.ad_Pierce = me.ap_Pierce = setup == "flat pierce 50" ? 50 : setup == "flat pierce 300" ? 300 : 0;
        me.C.ad_pierce_percent = me.C.ap_pierce_percent = setup == "pierce 50%" ? 0.5f : 0;
        me.Crit_D = 1.5f;
        foe.fReduceCritical = setup == "Randuin's Omen" ? 0.2f : 0;
        me.bEquipItem[0][25] = setup == "Infinity Edge";
        int hp = foe.CurrentHP;
        foe.Damaged(200, type, crit, me);
        Assert.Equal(lost, hp - foe.CurrentHP);
    }

    // After defence, a magic hit spends the spell shield first; what is left, and any physical or
    // true hit, goes to Seraph's, then Sterak's, then the blood shield, and the rest to HP.
    [Theory]
    [InlineData(50, 30, 20, 10, 1, 200, 0, 0, 90)]
    [InlineData(0, 30, 20, 10, 0, 40, 0, 20, 0)]
    [InlineData(50, 0, 0, 0, 1, 200, 0, 0, 150)]
    [InlineData(50, 0, 0, 0, 0, 100, 50, 0, 100)]
    public void ShieldsTakeAHitInTheirOrderBeforeHp(int spell, int seraph, int sterak, int blood, int type, int dmg, int spellLeft, int basicLeft, int lost)
    {
        Battle.Start();
        Player foe = Battle.Foe;
        foe.C.ad_defence = foe.C.ap_defence = 0;
        foe.nSpellShield_Hexdrinker_Current = spell;
        foe.nSeraphAngel_Shield_Current = seraph;
        foe.nShield_Sterak_Current = sterak;
        foe.nBloodShield = blood;
        foe.StatSetting();
        int hp = foe.CurrentHP;
        foe.Damaged(dmg, type, false, Battle.Me);
        Assert.Equal(lost, hp - foe.CurrentHP);
        Assert.Equal(spellLeft, foe.nSpell_Shield_Current);
        Assert.Equal(basicLeft, foe.nBasicShield_Current);
    }

    // Banshee's Veil on the AI takes my first spell whole and is gone; the next one lands. A hit
    // reaching Damaged while it is up (an item's proc) is taken the same way.
    [Fact]
    public void BansheesVeilBlocksOneSpellThenWearsOff()
    {
        Battle.Start(0, 0, Global.Item_Data[1][15]);
        Battle.Freeze();
        Player foe = Battle.Foe;
        Assert.True(foe.Shield_Banshee.activeSelf);
        int hp = foe.CurrentHP;
        Play.Run("wait 0.1", "press Player_Q_Skill", "wait 0.3");
        Assert.Equal(hp, foe.CurrentHP);
        Assert.False(foe.Shield_Banshee.activeSelf);
        Battle.Me.SkillCooltime[0] = 0;
        Play.Run("press Player_Q_Skill", "wait 0.3");
        Assert.True(foe.CurrentHP < hp);
        hp = foe.CurrentHP;
        foe.bBanshee = true;
        foe.Damaged(100, 1, false, Battle.Me, false, true);
        Assert.Equal(hp, foe.CurrentHP);
        Assert.False(foe.bBanshee);
    }

    // A win gives 10 rating plus the streak, at most 10 more, and 30 EXP plus the opponent's level
    // lead, never less than 30.
    [Theory]
    [InlineData(3, 4, 13, 33)]
    [InlineData(15, 0, 20, 30)]
    public void AWinAddsRatingByStreakAndExpByLevelLead(int streak, int foeLevel, int gain, int exp)
    {
        Battle.Start();
        Global.pData.ai_winningstreak = streak;
        Battle.Foe.C.level = foeLevel;
        Battle.Kill(Battle.Foe);
        Assert.Equal(1000 + gain, Global.pData.ai_rating);
        Assert.Equal(1, Global.pData.ai_win);
        Assert.Equal(streak + 1, Global.pData.ai_winningstreak);
        Assert.Equal(exp, Global.MySelectedChampion.exp);
    }

    // The IP shown is 100 + 5 % of the rating; the box tier rolls better as the rating passes 1000
    // (far enough, always the best), and with all four slots taken there is no box.
    [Theory]
    [InlineData(101000, false, 5150, 4)]
    [InlineData(1000, true, 150, 999)]
    public void AWinsIpAndBoxFollowTheRatingAndTheFreeSlots(int rating, bool full, int ip, int tier)
    {
        Battle.Start();
        Global.pData.ai_rating = rating;
        for (int i = 1; i < 4; i++)
            Global.pData.boxSlot[i].bEmpty = !full;
        Battle.Kill(Battle.Foe);
        Assert.Equal(tier, GameEngine.engine.reward_boxTier);
        Assert.Contains("txt_ip: " + ip, Play.Run("show"));
        Assert.Equal(full, Battle.Active("box_NotReward"));
        Assert.Equal(!full, Battle.Active("box_Reward"));
    }

    // A solo loss costs 10 + 0.1 % of the rating (12 at 2000), the streak and a loss, charged when
    // leaving the result (a quit is charged at once); in farming mode only the farming rating pays
    // and a quit costs nothing. A lost match still pays its IP but no box.
    [Theory]
    [InlineData(false, false)]
    [InlineData(false, true)]
    [InlineData(true, true)]
    public void ALossIsChargedOnExitOrQuit(bool quit, bool farming)
    {
        Battle.Start();
        Global.bFarmingMode = farming;
        Global.pData.ai_rating = 2000;
        Global.pData.ai_winningstreak = 5;
        int ip = Global.pData.ip, mmr = Global.MySelectedChampion.farming_mmr;
        if (quit)
            Play.Run("press btn_Pause", "press btn_Exit", "press btn_Yes", "wait 0.2");
        else
        {
            Battle.Kill(Battle.Me);
            Assert.Equal(2000, Global.pData.ai_rating);
            Play.Run("press btn_Exit_Lose", "wait 0.2");
        }
        Assert.Equal(farming ? 2000 : 1988, Global.pData.ai_rating);
        Assert.Equal(farming ? 0 : 1, Global.pData.ai_lose);
        Assert.Equal(farming ? 5 : 0, Global.pData.ai_winningstreak);
        Assert.Equal(farming && !quit ? mmr - 12 : mmr, Global.MySelectedChampion.farming_mmr);
        Assert.Equal(quit ? ip : ip + 200, Global.pData.ip);
        Assert.True(Global.pData.boxSlot[1].bEmpty);
    }

    // The clock counts real seconds, also while paused, and turns red under 30 seconds.
    [Fact]
    public void TheClockCountsRealTimeAndTurnsRedUnder30Seconds()
    {
        Battle.Start();
        GameEngine.engine.limitTime = 310000000;
        Assert.Contains("txt_Timer: 00:30", Play.Run("wait 0.5", "show"));
        Assert.Equal(1f, GameEngine.engine.txt_Timer.color.g);
        Assert.Contains("txt_Timer: 00:29", Play.Run("wait 1", "show"));
        Assert.Equal(0f, GameEngine.engine.txt_Timer.color.g);
        Assert.Contains("txt_Timer: 00:28", Play.Run("press btn_Pause", "wait 1", "show"));
    }

    // PvP timeout: the higher share of max HP wins (Ezreal 1100 against Lucian 1155), a tie goes
    // to player 1. Reached from a solo match as a room's master with both views set.
    [Theory]
    [InlineData(500, 520, 1)]
    [InlineData(1100, 1155, 1)]
    [InlineData(400, 1155, 0)]
    public void PvpTimeoutGoesToTheHigherHpShare(int mine, int theirs, int loser)
    {
        Battle.Start(0, 2);
        Battle.Foe.StopAllCoroutines();
        AsPvpMaster();
        try
        {
            Battle.Me.CurrentHP = mine;
            Battle.Foe.CurrentHP = theirs;
            GameEngine.engine.limitTime = 10000000;
            Play.Run("wait 1.1");
            Assert.True(GameEngine.engine.bGameOver);
            Assert.Equal(0, GameEngine.Players[loser].CurrentHP);
            Assert.True(GameEngine.Players[1 - loser].CurrentHP > 0);
        }
        finally
        {
            GameEngine.mode = GameEngine.GameMode.Solo;
        }
    }

    // A room's master with both views set, as a PvP match has them.
    static void AsPvpMaster()
    {
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.CreateRoom("t");
        GameEngine.engine.player_network[0] = Battle.Me.GetComponent<PhotonView>();
        GameEngine.engine.player_network[1] = Battle.Foe.GetComponent<PhotonView>();
        GameEngine.mode = GameEngine.GameMode.PVP;
    }

    // The master sends each HP change to the other phone, also while the HP bar is hidden; the
    // loading panel hides when its fade ends.
    [Fact]
    public void APvpMasterSendsHpFromAHiddenBarAndHidesTheLoadingPanel()
    {
        Battle.Start();
        AsPvpMaster();
        try
        {
            Battle.Foe.HP_Bar.gameObject.SetActive(false);
            Assert.Contains("[photon] RPC SendHP", Play.Capture(() => Battle.Foe.Damaged(100, 2, false, Battle.Me)));
            GameEngine.engine.pvp_loadPanel.SetActive(true);
            Play.Run("call GameEngine DisablePanel");
            Assert.False(GameEngine.engine.pvp_loadPanel.activeSelf);
        }
        finally
        {
            GameEngine.mode = GameEngine.GameMode.Solo;
        }
    }

    // Ezreal's ultimate, cast again from the pool, hits as hard as the first time.
    [Fact]
    public void EzrealsUltimateHitsAsHardOnEveryCast()
    {
        Battle.Start();
        Battle.Freeze();
        int[] lost = new int[2];
        for (int i = 0; i < 2; i++)
        {
            Battle.Me.SkillCooltime[3] = 0;
            int hp = Battle.Foe.CurrentHP;
            Play.Run("wait 0.1", "press Player_R_Skill", "wait 2.5");
            lost[i] = hp - Battle.Foe.CurrentHP;
        }
        Assert.True(lost[0] > 0);
        Assert.Equal(lost[0], lost[1]);
    }

    // Holding Lucian's R key starts one ultimate; it does not cancel and start it again each step.
    [Fact]
    public void HoldingLuciansRKeyStartsOneUltimate()
    {
        Battle.Start(2);
        Battle.Freeze();
        Battle.Me.SkillCooltime[3] = 0;
        string said = Play.Run("wait 0.1", "key R 0.1");
        Assert.Single(Regex.Matches(said, "Ult : "));
        Assert.True(((Lucian)Battle.Me).bUltimating);
    }
}
