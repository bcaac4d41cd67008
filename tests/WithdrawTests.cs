/*
 * Checks the withdrawal flow and the red-envelope panel against the game's scene hierarchy and a
 * test payment server. Tests reach UI objects by the full hierarchy paths held in the constants,
 * and set balance, view count, level and user kind before opening the panel. They read the outcome
 * from the newest tooltip, the view popup and saved model fields. Paid switches whether the server
 * pays, and each test that turns it on turns it off again in finally. Balances are integers shown
 * in yuan after dividing by 10000, so 3500 appears as 0.35.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WithdrawTests
{
    /// <summary>
    /// These are full hierarchy paths used with GameStart.Click and GameObject.Find, so a change to
    /// the scene layout breaks them.
    /// </summary>
    const string Home = "UIRoot/Default/HomeMainPlane/";
    const string Menu = "UIRoot/Middle/MenuPanel(Clone)/";
    const string W = "UIRoot/Default/WithdrawPanel(Clone)/";
    const string Hb = "UIRoot/Default/OpenHbPanel(Clone)/";

    static GamePlayerDataModel Model => GameStart.Data.GameDataModel;

    /// <summary>Starts the game with this balance, view count, level and user kind, then opens WithdrawPanel from home.</summary>
    static WithdrawPanel OpenWithdraw(int hb, int views = 0, int level = 1, bool oldUser = false)
    {
        GameStart.Run();
        GameStart.Data.HbMoney = hb;
        Model.AdSunNum = views;
        Model.LevelGrade = level;
        Model.IsOldUser = oldUser;
        GameStart.Click(Home + "Withdrawbut");
        return GameStart.Panel<WithdrawPanel>();
    }

    /// <summary>A tap on the panel's extract button (under the hand hint or in its place), then time for the server.</summary>
    static void Extract()
    {
        // Half a second gives the server replies time to arrive before the test reads the tooltip
        // or the balance.
        GameStart.Panel<WithdrawPanel>().extract.Click();
        Engine.Wait(0.5f);
    }

    static string Tip()
    {
        // UIRoot's children are scanned from last to first, so the newest Tooltip is the one read.
        // Null means no tip was shown.
        var root = GameObject.Find("UIRoot").transform;
        for (int i = root.childCount - 1; i >= 0; i--)
        {
            if (root.GetChild(i).name == "Tooltip")
            {
                return root.GetChild(i).GetComponent<Text>().text;
            }
        }
        return null;
    }

    /// <summary>
    /// Switches whether the test server completes the payment. Callers set it back to false in
    /// finally, so unpaid is the default for other tests.
    /// </summary>
    static void Paid(bool paid) => GameStart.ServerCall("/__test/pay", paid ? "{\"paid\":true}" : "{\"paid\":false}");

    [Fact]
    public void WithdrawLogsInThroughWeChatAndPaysOnlyWhenTheServerPays()
    {
        // With 6500 and 8 views, the first extract logs the player in but the server does not pay,
        // so the failure tip shows and the balance is untouched.
        var panel = OpenWithdraw(6500, views: 8);
        Assert.True(panel.shou.activeSelf);
        Extract();
        Assert.StartsWith("微信用户", Model.WxName);
        Assert.NotEqual("", Model.Token);
        Assert.Equal("提现失败，商户尚未开通企业付款", Tip());
        Assert.Equal(6500, GameStart.Data.HbMoney);
        try
        {
            // This time the server pays. 3000 is deducted from 6500, leaving 3500 (shown as 0.35),
            // the view count restarts at 0, both withdraw counters reach 1 and the player becomes
            // an old user. A second extract on the same day is then refused by the daily limit.
            Paid(true);
            // Another tier tapped while the payment is under way changes neither what is paid nor what is deducted.
            panel.extract.Click();
            GameStart.Click(W + "tiers/Toggle1");
            Engine.Wait(0.5f);
            Assert.Equal("提现成功", Tip());
            Assert.Equal(3500, GameStart.Data.HbMoney);
            Assert.Equal("0.35", panel.Hb_text.text);
            Assert.Equal(1, Model.WithdrawNum);
            Assert.Equal(1, Model.DayWithdrawNum);
            Assert.Equal(0, Model.AdSunNum);
            Assert.True(Model.IsOldUser);
            GameStart.Click(W + "tiers/Toggle0");
            Extract();
            Assert.Equal("每日可提现1次，请明日再试！", Tip());
        }
        finally
        {
            Paid(false);
        }
        // The logged JSON carries the 3500 left after the payment.
        Assert.Contains("\"Diamond\":3500,\"Life\":1", GameStart.Log);
        // The play button closes the withdraw panel and shows home again.
        GameStart.Click(W + "play");
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(GameStart.Panel<HomeMainPlane>().gameObject.activeSelf);
        GameStart.NoErrors();
    }

    [Fact]
    public void GradeSixNewUserMustTryExtractBeforePlayLeaves()
    {
        var panel = OpenWithdraw(0, level: 6);
        // A new user at grade 6 cannot leave with play until one extract has been tried.
        GameStart.Click(W + "play");
        Assert.True(panel.gameObject.activeSelf);
        Extract();
        GameStart.Click(W + "play");
        Assert.False(panel.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(2999, 0, 1, false, 0, "当前余额不足！请继续游戏！")]
    [InlineData(50000, 0, 1, false, 4, null)]
    [InlineData(50000, 170, 1, false, 4, "当前系统繁忙")]
    [InlineData(3000, 0, 6, false, 0, "提现失败，商户尚未开通企业付款")]
    public void WithdrawGatesRunInOrderWithTheGradeSixNewUserExemption(int hb, int views, int level, bool oldUser, int tier, string tip)
    {
        // The rows trace the gates. 2999 is below the smallest tier and gets the low-balance tip.
        // 50000 with 0 views on tier 4 gets the view popup and no tip, while 170 views passes that
        // check and gets a busy tip. A new grade-6 user with 3000 skips the view check and reaches
        // the server, which refuses. No row changes the balance.
        var panel = OpenWithdraw(hb, views, level, oldUser);
        GameStart.Click(W + "tiers/Toggle" + tier);
        Extract();
        Assert.Equal(tip, Tip());
        // The view popup shows exactly when no tip does.
        Assert.Equal(tip == null, panel.payLose.activeSelf);
        Assert.Equal(hb, GameStart.Data.HbMoney);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(4, "5", 170)]
    public void TheChosenTierAsksForItsOwnViewCount(int tier, string yuan, int views)
    {
        // Being one view short of the tier's 170 opens the popup naming 5 yuan, the 170 views
        // needed and the 169 watched.
        var panel = OpenWithdraw(100000, views - 1);
        var toggle = W + "tiers/Toggle" + tier;
        Assert.True(GameObject.Find(toggle + "/Image (4)").activeSelf);
        GameStart.Click(toggle);
        Extract();
        Assert.Equal($"{yuan}元提现需要至少{views}次观看视频", panel.payLose.transform.Find("bg/targetNum").GetComponent<Text>().text);
        Assert.Equal($"当前观看<color=red>{views - 1}</color>次", panel.payLose.transform.Find("bg/currNum").GetComponent<Text>().text);
    }

    [Fact]
    public void ViewPopupAdIsVerifiedByTheServerAndRecounted()
    {
        // With 7 views the popup opens. Watching its ad and waiting three seconds leaves the count
        // at 1, so the value comes from the server's recount and not from 7 + 1.
        var panel = OpenWithdraw(3000, 7);
        Extract();
        Assert.True(panel.payLose.activeSelf);
        GameStart.Click(W + "payLose/bg/look");
        Engine.Wait(3);
        Assert.Equal(1, Model.AdSunNum);
        Assert.Equal("当前观看<color=red>1</color>次", panel.payLose.transform.Find("bg/currNum").GetComponent<Text>().text);
        GameStart.Click(W + "payLose/back");
        Assert.False(panel.payLose.activeSelf);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(123456, "12.34")]
    public void BalanceShowsInYuanFlooredToTheCent(int hb, string shown)
    {
        // 123456 divided by 10000 is 12.3456, which is floored to 12.34 rather than rounded.
        Assert.Equal(shown, OpenWithdraw(hb).Hb_text.text);
    }

    [Fact]
    public void RecordsListTheServersWithdrawals()
    {
        // A paid 3000 withdrawal shows up in the records as a single row of 0.3 dated today.
        OpenWithdraw(3000, 8);
        try
        {
            Paid(true);
            Extract();
        }
        finally
        {
            Paid(false);
        }
        GameStart.Click(W + "back");
        GameStart.Click(Home + "openMy");
        GameStart.Click("UIRoot/Default/MyPanel(Clone)/record");
        Engine.Wait(0.5f);
        var row = GameObject.Find("UIRoot/Default/RecordPanel(Clone)/parent").transform;
        Assert.Equal(1, row.childCount);
        Assert.Equal("0.3", row.GetChild(0).Find("jine").GetComponent<Text>().text);
        Assert.StartsWith("到账日期：" + System.DateTime.Now.ToString("yyyy-MM-dd"), row.GetChild(0).Find("driqi").GetComponent<Text>().text);
        GameStart.NoErrors();
    }

    [Fact]
    public void MenuTogglesSwitchTaskAndProfileAndProfileShowsTheWeChatLogin()
    {
        GameStart.Run();
        // Gold is set before the profile opens, while HbMoney is changed after it is open and the
        // text still follows, so the profile reflects a later balance change.
        GameStart.Data.Gold = 1234;
        GameStart.Click(Menu + "task");
        Assert.True(GameStart.Panel<TaskPanel>().gameObject.activeSelf);
        GameStart.Click(Menu + "my");
        var my = GameStart.Panel<MyPanel>();
        Assert.True(my.gameObject.activeSelf);
        Assert.False(GameStart.Panel<TaskPanel>().gameObject.activeSelf);
        Assert.False(my.shou.activeSelf);
        Assert.Equal("1234", my.glod.text);
        GameStart.Data.HbMoney = 3500;
        Assert.Equal("3500", my.hb.text);
        GameStart.Click("UIRoot/Default/MyPanel(Clone)/TiXian");
        Assert.True(GameStart.Panel<WithdrawPanel>().gameObject.activeSelf);
        Assert.False(GameStart.Panel<WithdrawPanel>().shou.activeSelf);
        // An extract reached from the profile logs the player in, after which the profile shows
        // the login name and an icon.
        Extract();
        Assert.Equal(Model.WxName, my.name.text);
        Assert.StartsWith("微信用户", my.name.text);
        Assert.True(my.icon.texture != null);
        GameStart.Click(Menu + "play");
        Assert.False(my.gameObject.activeSelf);
        GameStart.NoErrors();
    }

    [Fact]
    public void EveryFifthWinOpensARedEnvelopeThatTopsANewUserUpThenPaysOnceAfterAnAd()
    {
        GameStart.Run();
        // From level 5 the won level is a fifth one, so the settlement announces a red envelope
        // and next opens it with a hand hint.
        Model.LevelGrade = 5;
        PlayTests.PlayLevel(100, 100);
        Assert.Equal("通过本关可领取红包", GameStart.Panel<SettlementPanel>().tootipt_text.text);
        GameStart.Click("SettlementPanel(Clone)/next");
        var hb = GameStart.Panel<OpenHbPanel>();
        Assert.True(hb.gameObject.activeInHierarchy);
        Assert.True(hb.shou.activeSelf);
        int before = GameStart.Data.HbMoney;
        // A new user below 3500 is topped up to exactly 3500. The shown gain is the difference,
        // and the total reads 0.35.
        GameStart.Click(Hb + "open");
        Assert.Equal(3500, GameStart.Data.HbMoney);
        Assert.Equal((3500 - before).ToString(), hb.getnum.text);
        Assert.Equal("累计红包：0.35", hb.sumnum.text);
        GameStart.Click(Hb + "tixian");
        Assert.False(hb.gameObject.activeSelf);
        Assert.True(GameStart.Panel<WithdrawPanel>().shou.activeSelf);
        GameStart.Click(W + "back");

        // At level 10 the envelope pays only after the three-second ad, between 100 and 120, and
        // then offers next.
        Model.LevelGrade = 10;
        PlayTests.PlayLevel(100, 100);
        GameStart.Click("SettlementPanel(Clone)/next");
        Assert.True(hb.gameObject.activeInHierarchy);
        before = GameStart.Data.HbMoney;
        GameStart.Click(Hb + "open");
        Engine.Wait(3);
        Assert.InRange(GameStart.Data.HbMoney - before, 100, 120);
        Assert.Equal((GameStart.Data.HbMoney - before).ToString(), hb.getnum.text);
        Assert.True(hb.next.gameObject.activeSelf);
        GameStart.NoErrors();
    }

    [Fact]
    public void RedEnvelopeOpenedAgainPaysANewUserWhoHasReached3500OnceATap()
    {
        GameStart.Run();
        // At 4000, already past 3500, reopening the panel and tapping open pays 150 to 170 right
        // away and shows chaiHb.
        GameStart.Data.HbMoney = 4000;
        UIManager.Get.OpenUI<OpenHbPanel>();
        UIManager.Get.HideUI<OpenHbPanel>();
        UIManager.Get.OpenUI<OpenHbPanel>();
        var hb = GameStart.Panel<OpenHbPanel>();
        GameStart.Click(Hb + "open");
        Assert.InRange(GameStart.Data.HbMoney - 4000, 150, 170);
        Assert.Equal((GameStart.Data.HbMoney - 4000).ToString(), hb.getnum.text);
        Assert.True(hb.chaiHb.activeSelf);
        GameStart.NoErrors();
    }
}
