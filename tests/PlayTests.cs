/*
 * Drives whole game runs through GameStart and checks the gameplay rules: scoring and settlement,
 * role upgrades, gold and ad rewards, full-screen ad cadence, offline earnings, the gauge and the
 * formulas behind them. Each test starts with GameStart.Run on a fresh data folder and then seeds
 * fields on GameDataManager or the current role, so the asserted numbers follow from those seeded
 * values. PlayLevel is the shared path: it taps start, pins the gauge's Slider before each "click"
 * tap, and then waits for settlement. The helper properties are evaluated again on every access,
 * so each read gets the current instance.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static GameDataManager Data => GameStart.Data;
    static RoleDataModel Role => Data.GameDataModel.GetCurrRole();
    static SettlementPanel Settlement => GameStart.Panel<SettlementPanel>();
    /// <summary>
    /// The true argument includes inactive children, so the upgrade menu is found even while it is
    /// hidden.
    /// </summary>
    static UpgradeMenu Menu => GameStart.Panel<HomeMainPlane>().GetComponentInChildren<UpgradeMenu>(true);
    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so a panel under a hidden parent
    /// counts as not shown.
    /// </summary>
    static bool Shown(Component c) => c.gameObject.activeInHierarchy;

    /// <summary>Home start, then a tap on "click" per value with the sweeping gauge standing at that value, until settlement is up.</summary>
    internal static void PlayLevel(params float[] gauge)
    {
        Engine.Wait(1);
        GameStart.Click("start");
        foreach (var v in gauge)
        {
            // Setting the value fixes where the pointer stands when the tap is judged; for
            // example, 100 is judged as rank 1.2.
            PlayController.Ins.powerSlider.GetComponent<Slider>().value = v;
            GameStart.Click("click");
            Engine.Wait(1);
        }
        // The closing wait gives the last tap time to be scored and the settlement panel time to
        // open, whether the level was won or lost.
        Engine.Wait(8);
    }

    // The starting role scores 60 × rank a tap; the goal is 100 up to level 50 (two taps), then 150 (three taps).
    [Theory]
    [InlineData(1, 2, 60, 100f, 100f)]
    [InlineData(1, 1, 33, 10f, 190f)]
    [InlineData(51, 52, 93, 100f, 100f, 100f)]
    public void PlayingALevelScoresTheTapsAndOpensSettlement(int start, int level, int gold, params float[] taps)
    {
        // LevelGrade is seeded after Run, so the first row plays level 1 and the third row plays
        // level 51, past the point where the goal rises.
        GameStart.Run();
        Data.GameDataModel.LevelGrade = start;
        PlayLevel(taps);
        Assert.True(Shown(Settlement));
        Assert.Equal(level, Data.GameDataModel.LevelGrade);
        Assert.Equal(gold, Data.Gold);
        // The pass count is read back from the saved JSON, so this checks what was persisted: one
        // on a win, zero on a loss.
        Assert.Equal(level - start, JsonTool.Read<GamePlayerDataModel>().PassLevelNum);
        Assert.Equal($"第{level}关", GameStart.Panel<HomeMainPlane>().levelGrade_text.text);
        // The reward number is shown only when the level rose, which means it appears on a win and
        // stays hidden on a loss.
        Assert.Equal(level > start, Shown(Settlement.rewardNum_text));
        GameStart.NoErrors();
    }

    [Fact]
    public void WinningOnTheIntervalUpgradesTheRoleAndAdvancingOpensNewRolePanel()
    {
        GameStart.Run();
        // With the sign one below upgradeInterval, this win is the one that reaches the interval.
        // roleGrade goes from 1 to 2, and model 1_1 under player/1 is replaced by 1_2.
        Role.roleDisUpgradeSign = Role.GetCurrRole.upgradeInterval - 1;
        PlayLevel(100, 100);
        Assert.Equal(2, Role.roleGrade);
        Assert.NotNull(GameObject.Find("player/1/1_2(Clone)"));
        Assert.Null(GameObject.Find("player/1/1_1(Clone)"));
        GameStart.Click("next");
        Role.roleDisUpgradeSign = Role.GetCurrRole.upgradeInterval - 1;
        // With the grade one below roleLevelMax and the sign again at the edge, the next win
        // advances the role instead. NewRolePanel appears only after "next" leaves settlement, and
        // role 2's first model is loaded.
        Role.roleGrade = Role.GetCurrRole.roleLevelMax - 1;
        PlayLevel(100, 100);
        Assert.False(Shown(GameStart.Panel<NewRolePanel>()));
        GameStart.Click("next");
        Assert.True(Shown(GameStart.Panel<NewRolePanel>()));
        Assert.Equal(2, Role.roleId);
        Assert.NotNull(GameObject.Find("player/2/2_1(Clone)"));
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData("next")]
    [InlineData("three")]
    public void AWinCreditsTheRoundsGoldAndTheRedEnvelopeSettlementPaysDirectlyOrTimesNThroughAnAd(string button)
    {
        GameStart.Run();
        PlayLevel(100, 100);
        Assert.Equal(60, Data.Gold);
        Assert.Equal("直接领取", Settlement.next.GetComponent<Text>().text);
        Assert.Equal("当前余额：0红包币≈0.00元", Settlement.tishiqian_text.text);
        int hb = int.Parse(Settlement.rewardNum_text.text);
        // "next" pays the shown amount once, while "three" pays it GetAwardMultiplicity times
        // after an ad.
        int times = button == "next" ? 1 : Data.GetAwardMultiplicity(out _);
        Assert.True(GameManager.IsOpenFee);
        GameStart.Click(button);
        Engine.Wait(3);
        // Only the red-envelope balance changes on the claim. Gold stays at the 60 credited at the
        // win, and IsOpenFee drops once settlement closes.
        Assert.Equal(hb * times, Data.HbMoney);
        Assert.Equal((hb * times).ToString(), GameStart.Panel<HomeMainPlane>().hbMoney_text.text);
        Assert.Equal(60, Data.Gold);
        Assert.False(Shown(Settlement));
        Assert.NotNull(GameObject.Find("start"));
        Assert.False(GameManager.IsOpenFee);
        GameStart.NoErrors();
    }

    [Fact]
    public void LosingRestartsTheSameLevelFromHome()
    {
        GameStart.Run();
        // Taps at 10 are judged 0.7, so each scores 60 × 0.7 = 42. Two taps make 84, which is
        // below the goal of 100, so the level is lost.
        PlayLevel(10, 10);
        GameStart.Click("three");
        Assert.False(Shown(Settlement));
        PlayLevel(100, 100);
        // Reaching level 2 on the next win shows that the lost level 1 was replayed and not
        // skipped.
        Assert.Equal(2, Data.GameDataModel.LevelGrade);
        GameStart.NoErrors();
    }

    [Fact]
    public void FullScreenAdShowsAtLevelSevenThenEveryThirdLevel()
    {
        GameStart.Run();
        // Starting at level 4, the six wins end on levels 5 through 10.
        Data.GameDataModel.LevelGrade = 4;
        var shown = new int[6];
        for (int i = 0; i < shown.Length; i++)
        {
            PlayLevel(100, 100);
            // The log keeps everything since Run, so each entry is a running total taken right
            // after that round's settlement. The total first rises on the third round and rises
            // again on the sixth.
            shown[i] = Regex.Matches(GameStart.Log, "穿山甲全屏视频展示").Count;
            GameStart.Click("next");
        }
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2 }, shown);
        GameStart.NoErrors();
    }

    [Fact]
    public void UpgradePlanesSpendGoldOrOneAdAndStackWeapons()
    {
        GameStart.Run();
        // Ten gold is exactly the grade-2 cost, so the weapon tap leaves 0 gold and the next cost
        // shows 20.
        Data.AddGlod(10);
        GameStart.Click("ZhuankuaiPlane/up_button");
        Assert.Equal(2, Role.EquipWeapon.grade);
        Assert.Equal(0, Data.Gold);
        Assert.Equal("（2级）", Menu.ZhuankuaiPlane.level_text.text);
        Assert.Equal("20", Menu.ZhuankuaiPlane.cost_text.text);
        // Each hand holds as many weapon children as the weapon's grade.
        Assert.Equal(2, GameObject.Find("player").GetComponentInChildren<PlayerSwitchWeapons>().head[0].transform.childCount);
        // With no gold left, the speed upgrade goes through the ad path. The wait lets the ad
        // finish, and after it the button stays off until gold covers the next cost of 20.
        GameStart.Click("SpeedPlane/up_button");
        Engine.Wait(3);
        Assert.Equal(2, Role.speedAttribute.level);
        Assert.False(Menu.SpeedPlane.up_button.interactable);
        Data.AddGlod(20);
        Assert.True(Menu.SpeedPlane.up_button.interactable);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData("get", 1)]
    [InlineData("threeGet", 3)]
    public void OfflineEarningsCountFromLeavingTheGameNotFromItsStart(string button, int times)
    {
        GameStart.Run();
        // Half an hour played since the start stored its off time; quitting stores a new one.
        PlayerPrefs.SetString("OffLineTime", DateTime.Now.AddMinutes(-30).ToString("yyyy-MM-dd HH:mm:ss"));
        Engine.SendQuit();
        GameStart.Restart();
        // The quit stored a fresh off time, so the restart finds almost no time away and the panel
        // stays hidden.
        Assert.False(Shown(GameStart.Panel<OffLineEarningsPanel>()));

        // Without a quit, the half-hour-old time stands, and OfflineEarningsFormula(30) = 150 is
        // offered. "threeGet" pays that amount three times.
        PlayerPrefs.SetString("OffLineTime", DateTime.Now.AddMinutes(-30).ToString("yyyy-MM-dd HH:mm:ss"));
        GameStart.Restart();
        var panel = GameStart.Panel<OffLineEarningsPanel>();
        Assert.True(Shown(panel));
        Assert.Equal("150", panel.goldText.text);
        GameStart.Click(button);
        Engine.Wait(3);
        Assert.Equal(150 * times, Data.Gold);
        Assert.False(Shown(panel));
        GameStart.NoErrors();
    }

    // maxPower 200 in eleven segments of 18.18: blue is 5–6, then rings one segment further out on each side.
    [Theory]
    [InlineData(100, 1.2f)]
    [InlineData(80, 1.1f)]
    [InlineData(60, 1.0f)]
    [InlineData(40, 0.9f)]
    [InlineData(180, 0.8f)]
    [InlineData(10, 0.7f)]
    public void GaugeJudgesTheBandThePointerStandsIn(float value, float rank)
    {
        GameStart.Run();
        var gauge = PlayController.Ins.powerSlider;
        gauge.GetComponent<Slider>().value = value;
        // Judge returns the band's rank and puts the slider value, truncated to int, into power.
        Assert.Equal(rank, gauge.Judge(out int power));
        Assert.Equal((int)value, power);
    }

    [Fact]
    public void FormulasGiveScoreGoalCostAndOfflineEarnings()
    {
        GameStart.Run();
        var gm = GameManager.Ins;
        Assert.Equal(60, gm.ScoreComputationalFormula(1), 3);
        Assert.Equal(100, gm.LevelNumValueFormula(1));
        Assert.Equal(150, gm.OfflineEarningsFormula(30));
        Role.levelGrade = 3;
        Role.EquipWeapon.grade = 2;
        Role.OfflineEarningsGrade = 3;
        // Raising the role's level, weapon grade and offline grade changes both results: the score
        // at rank 1.2 becomes 102 and the earnings for 200 become 1320.
        Assert.Equal(102, gm.ScoreComputationalFormula(1.2f), 3);
        Assert.Equal(1320, gm.OfflineEarningsFormula(200));
        Data.GameDataModel.LevelGrade = 10;
        // Past level 50 the goal is 1.5 times as large, so 160 at level 10 becomes 240 at level
        // 51, in the same way that 100 becomes 150.
        Assert.Equal(160, gm.LevelNumValueFormula(4));
        Data.GameDataModel.LevelGrade = 51;
        Assert.Equal(240, gm.LevelNumValueFormula(4));
        // A grade's cost is the price of reaching it: grade 1 costs 0, grade 2 costs 10 and grade
        // 3 costs 20.
        Assert.Equal(new[] { 0, 10, 20, 42, 111, 247 }, new[] { 1, 2, 3, 5, 11, 21 }.Select(gm.UpgradeCostFormula));
    }

    [Theory]
    [InlineData(6, false, 80, 80)]
    [InlineData(2, true, 30, 32)]
    [InlineData(21, false, 25, 27)]
    [InlineData(52, false, 20, 25)]
    public void RedEnvelopeAwardFallsInTheBandOfTheLevel(int level, bool oldUser, int min, int max)
    {
        GameStart.Run();
        Data.GameDataModel.LevelGrade = level;
        Data.GameDataModel.IsOldUser = oldUser;
        // With 200 draws, a band only a few values wide is expected to hit both its ends. Level 6
        // for a new user always gives 80, and an old user at level 2 gets 30 to 32.
        var draws = Enumerable.Range(0, 200).Select(_ => GameManager.Ins.DiamondAwardRange()).ToList();
        Assert.All(draws, d => Assert.InRange(d, min, max));
        Assert.Equal(min, draws.Min());
        Assert.Equal(max, draws.Max());
    }

    [Theory]
    [InlineData(1, 1, RoleUpgradeType.Not, 1, 2)]
    [InlineData(10, 1, RoleUpgradeType.Upgrade, 2, 1)]
    [InlineData(10, 5, RoleUpgradeType.Advance, 6, 1)]
    [InlineData(10, 5, RoleUpgradeType.Max, 6, 1)]
    public void RoleGradeRisesOnTheIntervalAndAdvancesAtItsMax(int sign, int grade, RoleUpgradeType type, int newGrade, int newSign)
    {
        GameStart.Run();
        if (type == RoleUpgradeType.Max)
        {
            // Pointing role 1's next role at id 9 turns the same step that the previous row
            // reports as Advance into Max.
            Data.RolesDic[1].mayUnlockRoleId = 9;
        }
        var role = new RoleDataModel { roleDisUpgradeSign = sign, roleGrade = grade };
        // At sign 1 only the sign counts on, to 2. At sign 10 the grade rises and the sign
        // restarts at 1.
        Assert.Equal(type, role.UpGrade());
        Assert.Equal(newGrade, role.roleGrade);
        Assert.Equal(newSign, role.roleDisUpgradeSign);
    }

    // Grade 2 of anything costs 10 gold.
    [Theory]
    [InlineData(0, 10, 2, 0)]
    [InlineData(0, 9, 1, 9)]
    [InlineData(1, 10, 2, 0)]
    [InlineData(1, 9, 1, 9)]
    [InlineData(2, 10, 2, 0)]
    [InlineData(2, 9, 1, 9)]
    public void GoldUpgradeNeedsTheCostAndSpendsIt(int kind, int gold, int grade, int goldLeft)
    {
        GameStart.Run();
        var plane = new[] { Menu.ZhuankuaiPlane, Menu.SpeedPlane, Menu.LXSYPlane }[kind];
        Data.AddGlod(gold);
        // The plane's icon uses sprite 0 when gold covers the cost of 10 and sprite 1 otherwise.
        Assert.Same(plane.sprites[gold >= 10 ? 0 : 1], plane.icon.sprite);
        new Action<bool>[] { Data.UpWeapon, Data.UpSpeed, Data.UpOffline }[kind](false);
        Assert.Equal(grade, new[] { Role.EquipWeapon.grade, Role.speedAttribute.level, Role.OfflineEarningsGrade }[kind]);
        // The remaining gold is read back from the saved JSON, so the spend must have been
        // persisted.
        Assert.Equal(goldLeft, JsonTool.Read<GamePlayerDataModel>().gold);
    }
}
