/*
 * Drives whole solo matches through the Play harness: the game boots, lobby buttons are pressed,
 * keys are held and time is waited, and then game state and on-screen text are checked. The static
 * Battle helper holds the steps shared with BattleRuleTests: Start for a match, Freeze for a still
 * target, Kill to end a match, and Active for a visibility check. Me and Foe are re-read from
 * GameEngine.Players on each access, so after a scene reload they refer to the new match's
 * players. Each test starts over from Play.Boot, because Start calls it first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A solo match started from the lobby, and the two champions in it.</summary>
public static class Battle
{
    /// <summary>
    /// Slot 0 of GameEngine.Players is the local champion and slot 1 is the opponent. Every test
    /// here and in BattleRuleTests relies on that order.
    /// </summary>
    public static Player Me { get { return GameEngine.Players[0]; } }
    public static Player Foe { get { return GameEngine.Players[1]; } }

    /// <summary>
    /// Boots, picks my champion and the AI (champion index, items), then presses the lobby's AI
    /// button twice as the player does.
    /// </summary>
    public static void Start(int champ = 0, int enemy = 0, params ItemData[] foeItems)
    {
        // Boot runs before any Global data is touched, so the edits below go onto the freshly
        // booted profile.
        Play.Boot();
        // Index 0 needs no setup, so the booted profile already owns and selects it. Any other
        // index is added as a new ChampionInfo and made the selected champion before the match
        // starts.
        if (champ != 0)
        {
            Global.pData.Champs.Add(new ChampionInfo(champ));
            Global.pData.selected_champ = champ;
            Global.MySelectedChampion = Global.pData.GetMySelectedChampion(champ);
            Global.SetMyChampion();
        }
        // The AI is built for the profile's current rating. Items go into its equip slots in the
        // order given, and CheckChampionStat runs after them so the items count in its stats.
        Champion ai = Global.SetAI(enemy, Global.pData.ai_rating);
        for (int i = 0; i < foeItems.Length; i++)
            ai.equip[i] = foeItems[i];
        ai.CheckChampionStat();
        // The AI must be stored in pData before the lobby buttons are pressed, because the match
        // is started from the lobby.
        Global.pData.AI = ai;
        Play.Run("call UIManager GameModeSelect btn_AI", "call UIManager GameModeSelect btn_AI", "wait 0.1");
    }

    /// <summary>
    /// Holds the AI still (a stunned enemy also pulls my aim onto it), takes the creature out of
    /// the line of fire and makes my hits land without crits.
    /// </summary>
    public static void Freeze(float stun = 1000)
    {
        // The default stun of 1000 outlasts every wait in these tests. Freeze(0.5f) in the HP bar
        // test lets the AI move again soon after the hit.
        Foe.Stuned(stun);
        GameEngine.engine.Creature.gameObject.SetActive(false);
        // Both the champion data's crit and the player's live Crit are zeroed, so hit sizes can be
        // compared exactly.
        Me.C.crit = 0;
        Me.Crit = 0;
    }

    /// <summary>Ends the match as the game does when a champion's HP runs out.</summary>
    public static void Kill(Player p)
    {
        // Type 2 is true damage, so defence does not cut the hit, as BattleRuleTests shows. 100000
        // is far above any champion's HP here. The attacker is the victim's enemy, so the win or
        // loss is scored as a real kill.
        p.Damaged(100000, 2, false, p.enemy);
        Play.Run("wait 0.1");
    }

    public static bool Active(string name)
    {
        // True only if the harness's "is" output contains the exact text "name: True". An unknown
        // name therefore reads as false.
        return Play.Run("is " + name).Contains(name + ": True");
    }
}

public class BattleTests
{
    [Fact]
    public void SoloMatchAgainstTheAIStartsFromTheLobby()
    {
        // The first btn_AI press opens Popup_AIBattle, and a second one inside the popup starts
        // the match. Battle.Start repeats this without the mode-select step.
        Play.Boot();
        Play.Run("press btn_OpenSelectMode", "press btn_AI");
        Assert.True(Battle.Active("Popup_AIBattle"));
        string shown = Play.Run("press btn_AI", "wait 1", "show");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.True(Battle.Foe.bAI);
        Assert.Equal(GameEngine.GameMode.Solo, GameEngine.mode);
        // After a wait of 1 second, a clock that starts at 3:00 reads 02:59.
        Assert.Contains("txt_Timer: 02:59", shown);
        Assert.Contains("txt_hp: " + Battle.Me.MaxHP, shown);
        Assert.True(Battle.Active("Player_UI_1"));
    }

    [Fact]
    public void ArrowKeysMoveMyChampionAndTheAimArrowSwingsAboveIt()
    {
        Battle.Start();
        Transform aim = GameEngine.engine.Player_Aim[0];
        // The aim arrow's angle is read before moving and compared after, so any swing caused by
        // the movement is detected.
        float x = Battle.Me.transform.position.x, angle = aim.eulerAngles.z;
        Play.Run("key RightArrow 0.5");
        float right = Battle.Me.transform.position.x;
        Play.Run("key LeftArrow 1");
        // Half a second to the right must move the champion more than 1 unit. The full second to
        // the left must then take it more than 2 units back past that point.
        Assert.True(right > x + 1);
        Assert.True(Battle.Me.transform.position.x < right - 2);
        Assert.NotEqual(angle, aim.eulerAngles.z);
        // The arrow stays 2 units above the champion's current height, checked to 3 decimals.
        Assert.Equal(Battle.Me.transform.position.y + 2, aim.position.y, 3);
    }

    // Each skill starts its cooldown (the label on its button) and together they hurt the enemy;
    // Kennen's R alone does too.
    [Theory]
    [InlineData(0, false)]
    [InlineData(1, false)]
    [InlineData(2, false)]
    [InlineData(3, false)]
    [InlineData(0, true)]
    [InlineData(1, true)]
    [InlineData(2, true)]
    [InlineData(3, true)]
    public void EachChampionCastsQWERByButtonAndByKey(int champ, bool byKey)
    {
        Battle.Start(champ);
        Battle.Freeze();
        // R is on cooldown when a match starts, as the pause test relies on, so it is cleared here
        // to let R be cast.
        Battle.Me.SkillCooltime[3] = 0;
        int hp = Battle.Foe.CurrentHP;
        Play.Run("wait 0.1");
        foreach (string k in new[] { "Q", "W", "E", "R" })
        {
            int before = Battle.Foe.CurrentHP;
            // Keys are held for 0.06 s. R gets a 3.2 s wait so the ultimate can finish before the
            // next skill is used. The cooldown label is read while the skill is still cooling
            // down.
            string shown = Play.Run(byKey ? "key " + k + " 0.06" : "press Player_" + k + "_Skill", k == "R" ? "wait 3.2" : "wait 0.04", "show", "wait 0.5");
            Assert.Contains("Player_" + k + "_Skill/Cooltime: ", shown);
            // Only Kennen (index 3) is checked to do damage with R alone. For the others, only the
            // total loss across all four skills is asserted.
            if (champ == 3 && k == "R")
                Assert.True(Battle.Foe.CurrentHP < before);
        }
        Assert.True(Battle.Foe.CurrentHP < hp);
    }

    // Q, W (with the chain's root) and E do what the skill data says at level 1 against no magic
    // defence; E again returns; R repeats the last of them with the ultimate's damage (146, and
    // 177 more when a copied chain roots).
    [Theory]
    [InlineData("Q", 105, 146)]
    [InlineData("W", 73 + 141, 146 + 177)]
    [InlineData("E", 0, 0)]
    public void LeblancReturnsOnASecondEAndCopiesHerLastSkillWithR(string last, int damage, int rDamage)
    {
        Battle.Start(1);
        Battle.Freeze();
        // StatSetting is needed after the change, so that the zero magic defence takes effect and
        // the damage equals the raw skill values.
        Battle.Foe.C.ap_defence = 0;
        Battle.Foe.StatSetting();
        float x = Battle.Me.transform.position.x;
        Play.Run("wait 0.1", "press Player_" + last + "_Skill", "wait 0.5");
        if (last == "E")
        {
            // E moves her 10 units to the left, and a second E returns her to where she started,
            // to 3 decimals.
            Assert.Equal(x - 10, Battle.Me.transform.position.x, 3);
            Play.Run("press Player_E_Skill", "wait 0.1");
            Assert.Equal(x, Battle.Me.transform.position.x, 3);
        }
        // The long wait lets every hit of the first skill land before the damage total is read
        // against the AI's full HP.
        Play.Run("wait 3.5");
        Assert.Equal(damage, Battle.Foe.MaxHP - Battle.Foe.CurrentHP);
        Battle.Me.SkillCooltime[3] = 0;
        int hp = Battle.Foe.CurrentHP;
        Play.Run("press Player_R_Skill", "wait 2");
        Assert.Equal(rDamage, hp - Battle.Foe.CurrentHP);
        // After the copy, R's cooldown runs again, so the copied skill counts as a cast of R.
        Assert.True(Battle.Me.SkillCooltime[3] > 0);
        if (last == "E")
        {
            // When the copied skill is E, R dashes her the same 10 units, and a second R brings
            // her back, as a second E does.
            Assert.Equal(x - 10, Battle.Me.transform.position.x, 3);
            Play.Run("press Player_R_Skill", "wait 0.1");
            Assert.Equal(x, Battle.Me.transform.position.x, 3);
        }
    }

    [Fact]
    public void LeblancLeavesAnIllusionOnceWhenHerHpFallsUnder40Percent()
    {
        Battle.Start(1);
        Leblanc me = (Leblanc)Battle.Me;
        // Losing two thirds of her max HP leaves about 33 %, which is under the 40 % trigger. Type
        // 2 makes the loss exact.
        me.Damaged(me.MaxHP * 2 / 3, 2, false, Battle.Foe);
        Play.Run("wait 0.1");
        Assert.True(me.MirrorPassive.gameObject.activeSelf);
        Assert.True(me.bInvisible);
        // By 4.2 s the illusion and her invisibility are gone. The 10-damage hit that follows,
        // still under 40 %, must not bring the illusion back.
        Play.Run("wait 4.2");
        Assert.False(me.MirrorPassive.gameObject.activeSelf);
        Assert.False(me.bInvisible);
        me.Damaged(10, 2, false, Battle.Foe);
        Play.Run("wait 0.1");
        Assert.False(me.MirrorPassive.gameObject.activeSelf);
    }

    [Fact]
    public void TheAIMovesAndCasts()
    {
        Battle.Start();
        // The creature is hidden so the AI's behaviour does not depend on it. After 8 s the AI
        // must have moved and have at least one Q in Q_List.
        GameEngine.engine.Creature.gameObject.SetActive(false);
        float x = Battle.Foe.transform.position.x;
        Play.Run("wait 8");
        Assert.NotEqual(x, Battle.Foe.transform.position.x);
        Assert.NotEmpty(Battle.Foe.Q_List);
    }

    [Fact]
    public void AHitLowersTheHpBarAndShowsTheDamageLabel()
    {
        Battle.Start();
        Battle.Freeze(0.5f);
        HP_Status bar = Battle.Foe.HP_Bar;
        string shown = Play.Run("wait 0.1", "press Player_Q_Skill", "wait 0.3", "show");
        // The lost HP is measured from max HP, since the foe starts the match at full HP.
        int lost = Battle.Foe.MaxHP - Battle.Foe.CurrentHP;
        Assert.True(lost > 0);
        Assert.Contains("DamageLabel(Clone)/text: " + lost, shown);
        // The gauge fill equals current HP divided by max HP to 3 decimals. The txt_hp label is
        // checked only after a further half second.
        Assert.Equal((float)Battle.Foe.CurrentHP / Battle.Foe.MaxHP, bar.HP_Gauge.fillAmount, 3);
        Assert.Contains("txt_hp: " + Battle.Foe.CurrentHP, Play.Run("wait 0.5", "show"));
    }

    // Sterak's Gage or Seraph's Embrace on the AI: a hit that would take it under 30 % raises a
    // shield that takes the hit, shown on the HP bar above the HP.
    [Theory]
    [InlineData(0, 22)]
    [InlineData(1, 21)]
    public void AnEquippedSteraksGageOrSeraphsEmbraceShieldsALowHpChampionOnItsHpBar(int type, int index)
    {
        Battle.Start(0, 0, Global.Item_Data[type][index]);
        Battle.Freeze();
        Player foe = Battle.Foe;
        // HP is set 5 above the 30 % line, so a Q hit would take it below that line and trigger
        // the item's shield.
        foe.CurrentHP = (int)(foe.MaxHP * 0.3f) + 5;
        int hp = foe.CurrentHP;
        Play.Run("wait 0.1", "press Player_Q_Skill", "wait 0.3");
        Assert.True((type == 0 ? foe.Shield_Sterak : foe.Shield_Angel).activeSelf);
        // An HP that has not changed shows that the shield took the whole hit. The shield gauge
        // fills beyond the HP gauge.
        Assert.Equal(hp, foe.CurrentHP);
        Assert.True(foe.HP_Bar.Shield_Gauge.fillAmount > foe.HP_Bar.HP_Gauge.fillAmount);
    }

    [Fact]
    public void TheCreatureMovesTakesHitsAndBuffsItsKiller()
    {
        Battle.Start();
        Battle.Freeze();
        // The creature is turned on again after Freeze hid it. First it is watched moving, then it
        // is placed at the origin and stunned, so that Q hits it.
        Player crab = GameEngine.engine.Creature.creature;
        GameEngine.engine.Creature.gameObject.SetActive(true);
        float x = crab.transform.position.x;
        Play.Run("wait 0.5");
        Assert.NotEqual(x, crab.transform.position.x);
        crab.transform.position = Vector3.zero;
        crab.Stuned(1000);
        Play.Run("press Player_Q_Skill", "wait 0.3");
        Assert.True(crab.CurrentHP < crab.MaxHP);
        // With 1 HP left and Q's cooldown cleared, the second Q kills it. The creature is then
        // inactive and my Speed is higher than before.
        crab.CurrentHP = 1;
        float speed = Battle.Me.Speed;
        Battle.Me.SkillCooltime[0] = 0;
        Play.Run("press Player_Q_Skill", "wait 0.3");
        Assert.False(crab.gameObject.activeSelf);
        Assert.True(Battle.Me.Speed > speed);
    }

    // A win at rating 1000 shows 150 IP, a box, and 30 EXP that levels up from 90 of 100.
    [Fact]
    public void WinningShowsTheRewardsAndTheLevelUp()
    {
        Battle.Start();
        // Starting at 90 of 100 EXP, the 30 EXP from a win gives 120, enough for level 2.
        Global.MySelectedChampion.exp = 90;
        Battle.Kill(Battle.Foe);
        string shown = Play.Run("wait 1.5", "show");
        Assert.True(Battle.Active("Win_Panel"));
        Assert.True(Battle.Active("Reward_Panel"));
        Assert.Contains("txt_ip: 150", shown);
        Assert.True(Battle.Active("box_Reward"));
        Assert.Contains("txt_boxName: " + Global.BoxName[GameEngine.engine.reward_boxTier].text, shown);
        Assert.True(Battle.Active("LevelUpEffect"));
        Assert.Contains("txt_notice: " + Global.Strings[99].text, shown);
        Assert.Contains("txt_ChampLevel: 2", shown);
    }

    // The ending match keeps its champion; the next one, in the lobby's match popup, has the new level.
    [Fact]
    public void ALevelUpReachesTheChampionOfTheNextMatch()
    {
        Battle.Start();
        Global.MySelectedChampion.exp = 90;
        Battle.Kill(Battle.Foe);
        // The hp of 1100 read right after the kill shows the ending match's champion data still at
        // level 1. The popup of the next match shows 1200 for level 2.
        Assert.Equal(1100, Battle.Me.C.hp);
        string shown = Play.Run("press btn_Exit_Win", "wait 0.5", "press btn_OpenSelectMode", "press btn_AI", "show");
        Assert.Contains("Popup_AIBattle/Me/txt_Level: Lv.2", shown);
        Assert.Contains("Popup_AIBattle/Me/StatInfo/txt_champ_hp: 1200", shown);
    }

    [Fact]
    public void BackToTheLobbyKeepsTheRewards()
    {
        Battle.Start();
        int ip = Global.pData.ip;
        Battle.Kill(Battle.Foe);
        int tier = GameEngine.engine.reward_boxTier;
        Play.Run("press btn_Exit_Win", "wait 0.5");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        // The win's 150 IP is 100 plus 5 % of the starting rating of 1000. The box lands in slot 1
        // with the tier that the result screen rolled.
        Assert.Equal(ip + 150, Global.pData.ip);
        Assert.False(Global.pData.boxSlot[1].bEmpty);
        Assert.Equal(tier, Global.pData.boxSlot[1].tier);
        // The game boots again from Play.Dir. The IP and the rating must still be there: 1010 is
        // 1000 plus 10 for a win with no streak.
        Play.Boot(Play.Dir);
        Assert.Equal(ip + 150, Global.pData.ip);
        Assert.Equal(1010, Global.pData.ai_rating);
    }

    [Fact]
    public void NextLevelShowsTheNextAIThenReloadsTheBattle()
    {
        Battle.Start();
        int ip = Global.pData.ip;
        Player old = Battle.Foe;
        Battle.Kill(Battle.Foe);
        Play.Run("press btn_Next");
        Assert.True(Battle.Active("AI_BattlePanel"));
        Play.Run("press btn_Start", "wait 0.5");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        // NotSame shows that the reloaded battle built a new Player for the AI, and not the old
        // one.
        Assert.NotSame(old, Battle.Foe);
        Assert.True(GameEngine.engine.bGameStart);
        Assert.Equal(ip + 150, Global.pData.ip);
    }

    // The clock runs down from 3:00; when it runs out a solo match is lost, even with more HP.
    [Fact]
    public void TimeoutEndsASoloMatchAsALoss()
    {
        Battle.Start();
        // The AI has only 1 HP left, so the loss comes from the timeout and not from HP. limitTime
        // 10000000 runs out within the 1.1 s wait.
        Battle.Foe.CurrentHP = 1;
        GameEngine.engine.limitTime = 10000000;
        Play.Run("wait 1.1");
        Assert.Equal(0, Battle.Me.CurrentHP);
        Assert.True(Battle.Active("Lose_Panel"));
        Assert.True(GameEngine.engine.bGameOver);
    }

    [Fact]
    public void PauseStopsTheBattleUntilResumed()
    {
        Battle.Start();
        Play.Run("press btn_Pause");
        Assert.True(Battle.Active("Popup_Pause"));
        Assert.True(GameEngine.engine.bPause);
        float cool = Battle.Me.SkillCooltime[3];
        Play.Run("wait 1");
        // While paused, R's cooldown must stay within 0.1 over 1 second. After Resume, the same
        // second must take it down by more than 0.9.
        Assert.Equal(cool, Battle.Me.SkillCooltime[3], 1);
        Play.Run("press btn_Resume", "wait 1");
        Assert.False(Battle.Active("Popup_Pause"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Battle.Me.SkillCooltime[3] < cool - 0.9f);
    }

    [Fact]
    public void TheExitPopupOpensFromPauseAndNoClosesIt()
    {
        Battle.Start();
        Play.Run("press btn_Pause", "press btn_Exit");
        Assert.True(Battle.Active("Exit_Popup"));
        Play.Run("press btn_No");
        Assert.False(Battle.Active("Exit_Popup"));
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuittingMidMatchReturnsToTheLobbyAsALoss()
    {
        Battle.Start();
        Play.Run("press btn_Pause", "press btn_Exit", "press btn_Yes", "wait 0.5");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        // A quit costs 10 plus 0.1 % of the rating: at 1000 that is 11.
        Assert.Equal(1000 - 11, Global.pData.ai_rating);
        Assert.Equal(1, Global.pData.ai_lose);
    }

    // A full ad lets the lost match go on once, with full HP and the clock set back to 3:00.
    [Fact]
    public void ContinueByAdResumesALostMatchOnce()
    {
        Battle.Start();
        // The clock is set away from 3:00 first, so that the 02:59 after Continue shows that the
        // clock was reset.
        GameEngine.engine.limitTime = 500000000;
        Battle.Kill(Battle.Me);
        Assert.True(Battle.Active("Lose_Panel"));
        string shown = Play.Run("press btn_Continue", "wait 0.1", "show");
        Assert.False(Battle.Active("Lose_Panel"));
        Assert.Contains("txt_Timer: 02:59", shown);
        Assert.Equal(Battle.Me.MaxHP, Battle.Me.CurrentHP);
        Assert.True(GameEngine.engine.bGameStart);
        Assert.False(Battle.Me.bDead);
        // After a second death, Continue has no effect and the Lose_Panel stays, so the ad works
        // once per match.
        Battle.Kill(Battle.Me);
        Play.Run("press btn_Continue", "wait 0.1");
        Assert.True(Battle.Active("Lose_Panel"));
    }

    // The ad triples the IP and raises the box one tier, once.
    [Fact]
    public void BoxUpgradeByAdTriplesTheIpAndRaisesTheBox()
    {
        Battle.Start();
        int ip = Global.pData.ip;
        Battle.Kill(Battle.Foe);
        int tier = GameEngine.engine.reward_boxTier;
        string shown = Play.Run("press btn_BoxUpgrade", "show");
        // 450 is the base 150 IP tripled. The button is hidden after use, and the raised tier is
        // the one saved in slot 1 on exit.
        Assert.Contains("txt_ip: 450", shown);
        Assert.Contains("txt_boxName: " + Global.BoxName[tier + 1].text, shown);
        Assert.False(Battle.Active("btn_BoxUpgrade"));
        Play.Run("press btn_Exit_Win", "wait 0.2");
        Assert.Equal(ip + 450, Global.pData.ip);
        Assert.Equal(tier + 1, Global.pData.boxSlot[1].tier);
    }
}
