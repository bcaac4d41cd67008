/*
 * Drives the running game through its test harness to check daily and principal task progress,
 * badges and claims, the guide that moves buttons under a mask, the award for a trip to settings,
 * and the daily reset. Each test starts a fresh run with GameStart.Run and acts through clicks,
 * direct TaskManager calls or a simulated pause and resume. It then reads back UI text and saved
 * data, and most tests end with GameStart.NoErrors. Tests that change shared state, such as
 * Android.Device.PermissionsGranted or Config.EverydayTaskDic, restore it in a finally block so
 * later tests see the default.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TaskGuideTests
{
    /// <summary>
    /// Both properties are re-evaluated on each use, so the test never holds on to a manager
    /// instance across a Restart.
    /// </summary>
    static GuideManager Guide => UnityDoDesSingle<GuideManager>.Get;
    static TaskManager Tasks => UnityDoDesSingle<TaskManager>.Get;

    /// <summary>
    /// Inactive objects are searched too, so items in hidden panels are found. It returns null once
    /// no item for that id exists, which the tests use to detect a claimed task.
    /// </summary>
    static TaskGo Item(int id) => UnityEngine.Object.FindObjectsOfType<TaskGo>(true).FirstOrDefault(g => g.Task.id == id);

    /// <summary>
    /// An inactive badge reads as the empty string, so "" means no badge is showing, not an empty
    /// label.
    /// </summary>
    static string Badge(GameObject badge) => badge.activeSelf ? badge.GetComponentInChildren<Text>(true).text : "";

    static void Tap(Button b)
    {
        b.Click();
        // The engine is advanced one step so the next assertion sees the state after the click has
        // been handled.
        Engine.Step();
    }

    /// <summary>Level 1 from home: start, two taps on the gauge, then the ×3 ad on the settlement back home.</summary>
    static void PlayFirstLevelAndTakeTriple()
    {
        // The two taps on the gauge are 3 seconds apart, and the 6 second wait lets the level end
        // so the settlement panel is up before the triple button is tapped. The last wait covers
        // the trip back home.
        GameStart.Click("start");
        GameStart.Click("click");
        Engine.Wait(3);
        GameStart.Click("click");
        Engine.Wait(6);
        Assert.True(GameStart.Panel<SettlementPanel>().gameObject.activeInHierarchy);
        GameStart.Click("SettlementPanel(Clone)/three");
        Engine.Wait(3);
    }

    static void Resume()
    {
        // Pausing and then unpausing stands in for the player leaving the app and coming back,
        // which is when the settings award is checked. The step lets the resume handling run.
        Engine.SendPause(true);
        Engine.SendPause(false);
        Engine.Step();
    }

    [Fact]
    public void TasksMoveWithPlayAndAdsAndAFinishedTaskClaimsFromThePanel()
    {
        GameStart.Run();
        var panel = GameStart.Panel<TaskPanel>();
        // The principal list holds one item per principal task. The daily list holds one per daily
        // task plus one more, the ten-task item, whose clone name is checked next.
        Assert.Equal(Config.PrincipalTaskDic.Count, panel.parent.GetComponentsInChildren<TaskGo>(true).Length);
        Assert.Equal(Config.EverydayTaskDic.Count + 1, panel.everyParent.GetComponentsInChildren<TaskGo>(true).Length);
        Assert.Equal("tentaskGo(Clone)", Item(TaskManager.TenTaskId).name);

        PlayFirstLevelAndTakeTriple();
        // One level with the triple ad counts once toward the play tasks (ten-task 1/10, task 1
        // 1/5) and once toward ad task 107, which is now finished at 1/1.
        Assert.Equal("1/10", Item(TaskManager.TenTaskId).schedule_text.text);
        Assert.Equal("1/5", Item(1).schedule_text.text);
        Assert.Equal("1/1", Item(107).schedule_text.text);
        // The menu badge and the daily badge both count finished but unclaimed tasks, here only
        // 107. The principal line badge stays hidden.
        Assert.Equal("1", Badge(GameStart.Panel<MenuPanel>().taskNumTotip));
        Assert.Equal("1", Badge(panel.evertTotip));
        Assert.Equal("", Badge(panel.lineTotip));

        GameStart.Click("MenuPanel(Clone)/task");
        Assert.True(panel.gameObject.activeInHierarchy);
        int gold = GameStart.Data.Gold;
        // Claiming 107 pays 60 gold, removes its item and clears the menu badge.
        Tap(Item(107).get);
        Assert.Equal(gold + 60, GameStart.Data.Gold);
        Assert.Null(Item(107));
        Assert.Equal("", Badge(GameStart.Panel<MenuPanel>().taskNumTotip));

        // After a restart the claim and the progress are both kept, so they are saved and not only
        // shown on screen.
        GameStart.Restart();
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
        // The guide starts at step 1 with the start button reparented under the Mask object.
        Assert.True(Guide.IBeStart);
        Assert.Equal(1, Guide.GetcurrGuideId());
        Assert.Equal("Mask", home.start.transform.parent.name);

        PlayFirstLevelAndTakeTriple();
        // Finishing the first level returns start to its startNode parent and moves the guide to
        // step 5, which puts the upgrade menu's Toggle2 under Mask.
        Assert.Equal("startNode", home.start.transform.parent.name);
        Assert.Equal(5, Guide.GetcurrGuideId());
        var menu = home.GetComponentInChildren<UpgradeMenu>(true);
        Assert.Equal("Mask", menu.Toggle2.transform.parent.name);

        // Each tap on the masked button moves the guide one step: Toggle2 leads to 6 and up_button
        // to 7. The withdraw button then opens the withdraw panel with its hand hint.
        GameStart.Click("Mask/Toggle2");
        Assert.Equal(6, Guide.GetcurrGuideId());
        Assert.Equal("Mask", menu.ZhuankuaiPlane.up_button.transform.parent.name);
        GameStart.Click("Mask/up_button");
        Assert.Equal(7, Guide.GetcurrGuideId());
        GameStart.Click("Mask/Withdrawbut");
        Assert.True(GameStart.Panel<WithdrawPanel>().shou.activeSelf);
        GameStart.Click("shou/extract");
        Engine.Wait(1);

        // Once the extract tap has been handled the guide is over: the Mask image is hidden and
        // Withdrawbut is back directly under the home panel.
        Assert.False(Guide.IBeStart);
        Assert.False(GameObject.FindObjectsOfType<Image>(true).First(i => i.name == "Mask").gameObject.activeSelf);
        Assert.Equal(home.transform, home.Withdrawbut.transform.parent);
        GameStart.NoErrors();
    }

    [Fact]
    public void AtLevelSevenCheatsPanelSendsThePlayerToSettingsAndTheReturnPays200Once()
    {
        try
        {
            GameStart.Run();
            var home = GameStart.Panel<HomeMainPlane>();
            var award = GameStart.Panel<AwardPanel>();
            // Set to 6 so that the level played brings the player to level 7, where the cheats
            // panel and its miji button appear.
            GameStart.Data.GameDataModel.LevelGrade = 6;
            PlayTests.PlayLevel(100, 100);
            GameStart.Click("SettlementPanel(Clone)/next");
            Assert.True(home.mijiBut.gameObject.activeSelf);
            Assert.True(GameStart.Panel<CheatsPanel>().gameObject.activeInHierarchy);
            int hb = GameStart.Data.HbMoney;
            GameStart.Click("CheatsPanel(Clone)/goSetting");
            // The trip to settings grants the permission on the test device, which the log line
            // confirms.
            Assert.Contains("permission granted", GameStart.Log);

            // Coming back after that trip shows the award panel with 200. Claiming adds exactly
            // 200 and hides the miji button.
            Resume();
            Assert.True(award.gameObject.activeInHierarchy);
            Assert.Equal("200", award.hbMoney_text.text);
            GameStart.Click("AwardPanel(Clone)/get");
            Assert.Equal(hb + 200, GameStart.Data.HbMoney);
            Assert.False(home.mijiBut.gameObject.activeSelf);

            // The player withdraws the permission outside the game, then goes through the miji button once more.
            Android.Device.PermissionsGranted = false;
            // A second trip, made after the permission was withdrawn, pays nothing more: there is
            // no award panel, only the claimed-before message in the log, and the balance stays at
            // hb + 200.
            Resume();
            GameStart.Click("HomeMainPlane/mijiBut");
            GameStart.Click("CheatsPanel(Clone)/goSetting");
            Resume();
            Assert.False(award.gameObject.activeInHierarchy);
            Assert.Contains("已领取过奖励！", GameStart.Log);
            Assert.Equal(hb + 200, GameStart.Data.HbMoney);
            GameStart.NoErrors();
        }
        finally
        {
            // The device permission is state shared by all tests, so it is reset here and later
            // tests start without it.
            Android.Device.PermissionsGranted = false;
        }
    }

    [Fact]
    public void SettingsRewardNeedsTheTripToSettingsAndThePermissionChangedThere()
    {
        GameStart.Run();
        var award = GameStart.Panel<AwardPanel>();
        // With IsGoSetting set but no permission, resuming shows no award yet still clears the
        // flag, so that trip is used up.
        GameStart.Data.GameDataModel.IsGoSetting = true;
        Resume();
        Assert.False(award.gameObject.activeInHierarchy);
        Assert.False(GameStart.Data.GameDataModel.IsGoSetting);

        try
        {
            // Having the permission without a fresh trip flag also shows nothing. The award opens
            // only when both hold.
            Android.Device.PermissionsGranted = true;
            Resume();
            Assert.False(award.gameObject.activeInHierarchy);

            GameStart.Data.GameDataModel.IsGoSetting = true;
            Resume();
            // Closing the award instead of taking it leaves IsGetSettingAward false, so the reward
            // is not marked as claimed.
            GameStart.Click("AwardPanel(Clone)/close");
            Assert.False(GameStart.Data.GameDataModel.IsGetSettingAward);
        }
        finally
        {
            Android.Device.PermissionsGranted = false;
        }
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(1, 1, 1, 1, "play")]
    [InlineData(0, 2, 3, 1, "turntable")]
    [InlineData(0, 0, 3, 1, "adv")]
    [InlineData(0, 0, 0, 4, null)]
    public void ReturnConditionTakesTheFirstTargetInPlayTurntableAdvOrder(int play, int turntable, int adv, int upgrade, string sign)
    {
        // The condition comes from the first nonzero target in play, turntable, adv order. With
        // (0, 2, 3) it is turntable, and a task with only an upgrade target gets no condition at
        // all.
        GameStart.Run(1);
        var test = new TaskTest { id = 999, describe = "t", play_target_num = play, turntable_target_num = turntable, adv_target_num = adv, upgrade_target_num = upgrade };
        // The test task is added to the shared config and removed in finally, so other tests see
        // the usual daily list.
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
        // Seven ads move every ad task but stop each at its target. Task 107 caps at 1/1, 108 at
        // 5/5 and 109 reaches 7/10, while play task 1 stays at 0/5.
        Tasks.RefreshTask(new TaskArgs { sign = "adv", amount = 7 });
        Assert.Equal("1/1", Item(107).schedule_text.text);
        Assert.Equal("5/5", Item(108).schedule_text.text);
        Assert.Equal("7/10", Item(109).schedule_text.text);
        Assert.Equal("0/5", Item(1).schedule_text.text);
        Assert.False(Item(109).get.interactable);
        // The daily badge counts the two finished tasks, 107 and 108.
        Assert.Equal("2", Badge(GameStart.Panel<TaskPanel>().evertTotip));

        int gold = GameStart.Data.Gold;
        var t109 = Item(109).Task;
        // Claiming the unfinished 109 does nothing, and a second claim on 107 pays nothing more,
        // so gold rises by 60 only once.
        Tasks.GetAward(t109);
        Assert.False(t109.isGet);
        var t107 = Item(107).Task;
        Tasks.GetAward(t107);
        Tasks.GetAward(t107);
        Assert.Equal(gold + 60, GameStart.Data.Gold);

        GameStart.Click("MenuPanel(Clone)/task");
        // A tap on 108 pays its 160 gold only after a delay, so the balance is checked both before
        // and after the two-second wait.
        Tap(Item(108).get);
        Assert.Equal(gold + 60, GameStart.Data.Gold);
        Engine.Wait(2);
        Assert.Equal(gold + 60 + 160, GameStart.Data.Gold);
        Assert.Equal("", Badge(GameStart.Panel<TaskPanel>().evertTotip));

        var ten = Item(TaskManager.TenTaskId).Task;
        // Ten plays finish the ten-task, whose reward is red-envelope money rather than gold. The
        // equality check expects a fresh run to start with no red-envelope balance.
        Tasks.RefreshTask(new TaskArgs { sign = "play", amount = 10 });
        Tap(Item(TaskManager.TenTaskId).get);
        Engine.Wait(2);
        Assert.True(ten.hbMoney > 0);
        Assert.Equal(ten.hbMoney, GameStart.Data.HbMoney);
        GameStart.NoErrors();
    }

    [Fact]
    public void ANewDayClearsTheDailyTasksAndRedrawsThemButKeepsPrincipalProgress()
    {
        GameStart.Run();
        // Three plays and one ad are recorded and 107 is claimed, so the reset can be seen
        // clearing both progress and a claim.
        Tasks.RefreshTask(new TaskArgs { sign = "play", amount = 3 });
        Tasks.RefreshTask(new TaskArgs { sign = "adv", amount = 1 });
        Tasks.GetAward(Item(107).Task);
        Engine.Step();
        Assert.Null(Item(107));

        // The saved login time is moved back one day, so after the two-second wait the game treats
        // this as a new day, which the log confirms.
        PlayerPrefs.SetString("UpLoginTime", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
        Engine.Wait(2);
        Assert.Contains("不是一天", GameStart.Log);
        // Daily tasks, including the claimed 107 and the ten-task, start over at zero, while
        // principal task 1 keeps its 3/5. The daily list is redrawn to the configured size and
        // LuckyDrow is reset to 10.
        Assert.Equal("0/1", Item(107).schedule_text.text);
        Assert.Equal("0/5", Item(104).schedule_text.text);
        Assert.Equal("0/10", Item(TaskManager.TenTaskId).schedule_text.text);
        Assert.Equal("3/5", Item(1).schedule_text.text);
        Assert.Equal(Config.EverydayTaskDic.Count, GameStart.Data.GameTaskModel.everydayTask.Count);
        Assert.Equal(10, PlayerPrefs.GetInt("LuckyDrow"));
        GameStart.NoErrors();
    }
}
