using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TaskGuideTests
{
    static GuideManager Guide => UnityDoDesSingle<GuideManager>.Get;
    static TaskManager Tasks => UnityDoDesSingle<TaskManager>.Get;

    static TaskGo Item(int id) => UnityEngine.Object.FindObjectsOfType<TaskGo>(true).FirstOrDefault(g => g.Task.id == id);

    static string Badge(GameObject badge) => badge.activeSelf ? badge.GetComponentInChildren<Text>(true).text : "";

    static void Tap(Button b)
    {
        b.Click();
        Engine.Step();
    }

    /// <summary>Level 1 from home: start, two taps on the gauge, then the ×3 ad on the settlement back home.</summary>
    static void PlayFirstLevelAndTakeTriple()
    {
        GameStart.Click("start");
        GameStart.Click("click");
        Engine.Wait(3);
        GameStart.Click("click");
        Engine.Wait(6);
        Assert.True(GameStart.Panel<SettlementPanel>().gameObject.activeInHierarchy);
        GameStart.Click("SettlementPanel(Clone)/three");
        Engine.Wait(3);
    }

    /// <summary>The game started again on the same data folder.</summary>
    static void Restart()
    {
        Engine.Reset();
        Host.Setup();
        SceneManager.LoadScene(0);
        Engine.Wait(8);
    }

    static void Resume()
    {
        Engine.SendPause(true);
        Engine.SendPause(false);
        Engine.Step();
    }

    [Fact]
    public void TasksMoveWithPlayAndAdsAndAFinishedTaskClaimsFromThePanel()
    {
        GameStart.Run();
        var panel = GameStart.Panel<TaskPanel>();
        Assert.Equal(Config.PrincipalTaskDic.Count, panel.parent.GetComponentsInChildren<TaskGo>(true).Length);
        Assert.Equal(Config.EverydayTaskDic.Count + 1, panel.everyParent.GetComponentsInChildren<TaskGo>(true).Length);
        Assert.Equal("tentaskGo(Clone)", Item(TaskManager.TenTaskId).name);

        PlayFirstLevelAndTakeTriple();
        Assert.Equal("1/10", Item(TaskManager.TenTaskId).schedule_text.text);
        Assert.Equal("1/5", Item(1).schedule_text.text);
        Assert.Equal("1/1", Item(107).schedule_text.text);
        Assert.Equal("1", Badge(GameStart.Panel<MenuPanel>().taskNumTotip));
        Assert.Equal("1", Badge(panel.evertTotip));
        Assert.Equal("", Badge(panel.lineTotip));

        GameStart.Click("MenuPanel(Clone)/task");
        Assert.True(panel.gameObject.activeInHierarchy);
        int gold = GameStart.Data.Gold;
        Tap(Item(107).get);
        Assert.Equal(gold + 60, GameStart.Data.Gold);
        Assert.Null(Item(107));
        Assert.Equal("", Badge(GameStart.Panel<MenuPanel>().taskNumTotip));

        Restart();
        Assert.Null(Item(107));
        Assert.Equal("1/10", Item(TaskManager.TenTaskId).schedule_text.text);
        Assert.Equal("1/5", Item(1).schedule_text.text);
        GameStart.NoErrors();
    }

    [Fact]
    public void GuideStepsFollowThePlayersTapsUnderTheMaskAndEnd()
    {
        GameStart.Run();
        var home = GameStart.Panel<HomeMainPlane>();
        Assert.True(Guide.IBeStart);
        Assert.Equal(1, Guide.GetcurrGuideId());
        Assert.Equal("Mask", home.start.transform.parent.name);

        PlayFirstLevelAndTakeTriple();
        Assert.Equal("startNode", home.start.transform.parent.name);
        Assert.Equal(5, Guide.GetcurrGuideId());
        var menu = home.GetComponentInChildren<UpgradeMenu>(true);
        Assert.Equal("Mask", menu.Toggle2.transform.parent.name);

        GameStart.Click("Mask/Toggle2");
        Assert.Equal(6, Guide.GetcurrGuideId());
        Assert.Equal("Mask", menu.ZhuankuaiPlane.up_button.transform.parent.name);
        GameStart.Click("Mask/up_button");
        Assert.Equal(7, Guide.GetcurrGuideId());
        GameStart.Click("Mask/Withdrawbut");
        Assert.True(GameStart.Panel<WithdrawPanel>().shou.activeSelf);
        GameStart.Click("shou/extract");
        Engine.Wait(1);

        Assert.False(Guide.IBeStart);
        Assert.False(GameObject.FindObjectsOfType<Image>(true).First(i => i.name == "Mask").gameObject.activeSelf);
        Assert.Equal(home.transform, home.Withdrawbut.transform.parent);
        GameStart.NoErrors();
    }

    [Fact]
    public void GoingToSettingsFromCheatsPanelPays200OnReturn()
    {
        GameStart.Run();
        // IsOpenHB is off, so JudgeInstall is true and nothing opens the panel; opened here as GoMain does (only when JudgeInstall is false).
        Assert.True(GameManager.Ins.JudgeInstall());
        Assert.False(GameStart.Panel<HomeMainPlane>().mijiBut.gameObject.activeSelf);
        UnityDoDesSingle<UIManager>.Get.OpenUI<CheatsPanel>(new CheatsPanelData { IHave = false });
        GameStart.Click("CheatsPanel(Clone)/goSetting");
        Assert.True(GameStart.Data.GameDataModel.IsGoSetting);
        Assert.Contains("open the app's settings page", GameStart.Log);

        Resume();
        var award = GameStart.Panel<AwardPanel>();
        Assert.True(award.gameObject.activeInHierarchy);
        Assert.Equal("200", award.hbMoney_text.text);
        GameStart.Click("AwardPanel(Clone)/get");
        Assert.False(award.gameObject.activeInHierarchy);
        Assert.True(JsonTool.Read<GamePlayerDataModel>().IsGetSettingAward);
        GameStart.NoErrors();
    }

    [Fact]
    public void SettingsRewardIsPaidOnceAndOnlyAfterGoingToSettings()
    {
        GameStart.Run();
        var award = GameStart.Panel<AwardPanel>();
        Resume();
        Assert.False(award.gameObject.activeInHierarchy);

        GameStart.Data.GameDataModel.IsGoSetting = true;
        Resume();
        Assert.True(award.gameObject.activeInHierarchy);
        GameStart.Click("AwardPanel(Clone)/close");
        Assert.False(GameStart.Data.GameDataModel.IsGoSetting);
        Assert.False(GameStart.Data.GameDataModel.IsGetSettingAward);

        GameStart.Data.GameDataModel.IsGoSetting = true;
        Resume();
        GameStart.Click("AwardPanel(Clone)/get");
        Assert.True(GameStart.Data.GameDataModel.IsGetSettingAward);

        GameStart.Data.GameDataModel.IsGoSetting = true;
        Resume();
        Assert.False(award.gameObject.activeInHierarchy);
        Assert.False(GameStart.Data.GameDataModel.IsGoSetting);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(1, 1, 1, 1, "play")]
    [InlineData(0, 2, 3, 1, "turntable")]
    [InlineData(0, 0, 3, 1, "adv")]
    [InlineData(0, 0, 0, 4, null)]
    public void ReturnConditionTakesTheFirstTargetInPlayTurntableAdvOrder(int play, int turntable, int adv, int upgrade, string sign)
    {
        GameStart.Run(1);
        var test = new TaskTest { id = 999, describe = "t", play_target_num = play, turntable_target_num = turntable, adv_target_num = adv, upgrade_target_num = upgrade };
        Config.EverydayTaskDic.Add(test.id, test);
        try
        {
            var task = GameStart.Data.GetEverydayTaskModel(test.id);
            Assert.Equal(sign, task.condition.SingleOrDefault()?.conditionSign);
            Assert.Equal(sign == null ? 0 : 1, task.condition.Count);
        }
        finally
        {
            Config.EverydayTaskDic.Remove(test.id);
        }
    }

    [Fact]
    public void ProgressIsCappedAtTheTargetAndAClaimPaysOnceAndOnlyWhenFinished()
    {
        GameStart.Run();
        Tasks.RefreshTask(new TaskArgs { sign = "adv", amount = 7 });
        Assert.Equal("1/1", Item(107).schedule_text.text);
        Assert.Equal("5/5", Item(108).schedule_text.text);
        Assert.Equal("7/10", Item(109).schedule_text.text);
        Assert.Equal("0/5", Item(1).schedule_text.text);
        Assert.False(Item(109).get.interactable);
        Assert.Equal("2", Badge(GameStart.Panel<TaskPanel>().evertTotip));

        int gold = GameStart.Data.Gold;
        var t109 = Item(109).Task;
        Tasks.GetAward(t109);
        Assert.False(t109.isGet);
        var t107 = Item(107).Task;
        Tasks.GetAward(t107);
        Tasks.GetAward(t107);
        Assert.Equal(gold + 60, GameStart.Data.Gold);

        GameStart.Click("MenuPanel(Clone)/task");
        Tap(Item(108).get);
        Assert.Equal(gold + 60, GameStart.Data.Gold);
        Engine.Wait(2);
        Assert.Equal(gold + 60 + 160, GameStart.Data.Gold);
        Assert.Equal("", Badge(GameStart.Panel<TaskPanel>().evertTotip));
        GameStart.NoErrors();
    }

    [Fact]
    public void ANewDayClearsTheDailyTasksAndRedrawsThemButKeepsPrincipalProgress()
    {
        GameStart.Run();
        Tasks.RefreshTask(new TaskArgs { sign = "play", amount = 3 });
        Tasks.RefreshTask(new TaskArgs { sign = "adv", amount = 1 });
        Tasks.GetAward(Item(107).Task);
        Engine.Step();
        Assert.Null(Item(107));

        PlayerPrefs.SetString("UpLoginTime", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
        Engine.Wait(2);
        Assert.Contains("不是一天", GameStart.Log);
        Assert.Equal("0/1", Item(107).schedule_text.text);
        Assert.Equal("0/5", Item(104).schedule_text.text);
        Assert.Equal("0/10", Item(TaskManager.TenTaskId).schedule_text.text);
        Assert.Equal("3/5", Item(1).schedule_text.text);
        Assert.Equal(Config.EverydayTaskDic.Count, GameStart.Data.GameTaskModel.everydayTask.Count);
        Assert.Equal(10, PlayerPrefs.GetInt("LuckyDrow"));
        GameStart.NoErrors();
    }
}
