/*
 * Runs the reward features from the home screen: daily check-in, the daily red-envelope cap,
 * web-time day rollover, the lucky wheel, online-time tiers, the side job and floating bubbles.
 * Each test starts a fresh game and often seeds static fields on SingManagerScript,
 * WEBTimeManagerScript and OnLineTimeManagerScript, or PlayerPrefs, before opening a canvas by
 * path and tapping through it. Paid rewards go through AwardPanel: the test reads its texts, taps
 * "get", waits for the ad step and then checks balances. Times are written with the invariant
 * culture in the stored format, and Header gives the same instant in RFC 1123 form.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests
{
    const string Home = "UIRoot/Default/HomeMainPlane/";
    /// <summary>
    /// Paths into canvases instantiated as clones. GameObject.Find can only reach them while they
    /// are active.
    /// </summary>
    const string Claim = "SinginCanvas(Clone)/SinginBGImage/GetSingINAwardBUT";
    const string OnlineClaim = "SinginCanvas(Clone)/OnLineAward/GetAwardOnLineBUT";
    const string Spin = "LuckTurntableCanvas(Clone)/LuckyTruntable/StarBagTruntableButton";
    const string Work = "GoWorkPanle(Clone)/goWork_but";
    const string Get = "AwardPanel(Clone)/get";

    static AwardPanel Award => GameStart.Panel<AwardPanel>();
    static BubbleManager Bubbles => GameObject.Find("BubbleManager").GetComponent<BubbleManager>();
    /// <summary>
    /// This is the first Bubble under UIRoot in hierarchy order, or null when none has spawned yet.
    /// </summary>
    static Bubble FirstBubble => GameObject.Find("UIRoot").GetComponentInChildren<Bubble>();
    /// <summary>A time as the game stores the web time.</summary>
    static string Stored(DateTime time) => time.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
    /// <summary>
    /// Parsing and formatting again with Stored turns a dashed invariant time into the
    /// slash-separated form the game stores.
    /// </summary>
    static string Local(string invariant) => Stored(DateTime.Parse(invariant, CultureInfo.InvariantCulture));
    /// <summary>The server's Date header for that local time.</summary>
    static string Header(string invariant) => DateTime.Parse(invariant, CultureInfo.InvariantCulture).ToUniversalTime().ToString("r");

    [Fact]
    public void CheckInClaimsDayOneThroughAnAdAndLocksTheButtonForTheDay()
    {
        GameStart.Run();
        GameStart.Click(Home + "signBut");
        // Runs one more frame after the check-in canvas opens, before its claim button is looked
        // up.
        Engine.Step();
        GameStart.Click(Claim);
        // On a fresh install, day 1 opens AwardPanel with 50. The balance is credited only after
        // "get" and its ad wait.
        Assert.True(Award.gameObject.activeSelf);
        Assert.Equal("50", Award.hbMoney_text.text);
        GameStart.Click(Get);
        Engine.Wait(2);
        Assert.False(Award.gameObject.activeSelf);
        Assert.Equal("50", GameStart.Panel<HomeMainPlane>().hbMoney_text.text);
        Assert.Equal(1, SingManagerScript.SingInNumber);
        // After the claim, the button is disabled for the rest of the day, and only day 1 shows
        // its done mark.
        Assert.False(GameObject.Find(Claim).GetComponent<Button>().enabled);
        var days = GameObject.Find("SinginCanvas(Clone)/SinginBGImage/SingInList").GetComponentsInChildren<SIngIDSetScript>();
        Assert.Equal(new[] { 1 }, days.Where(d => d.transform.Find("RedBackground/AccomplishSinginImage").gameObject.activeSelf).Select(d => d.ID));
        GameStart.NoErrors();
    }

    [Fact]
    public void CheckInOnALaterDayUnlocksTheNextDay()
    {
        GameStart.Run();
        SingManagerScript.SingInNumber = 1;
        // A last check-in one day before the current web time makes today a new check-in day, so
        // the claim opens again and day 2 shows its green background.
        SingManagerScript.LastSingInTime = Stored(DateTime.Parse(WEBTimeManagerScript.CurrentTime, CultureInfo.InvariantCulture).AddDays(-1));
        GameStart.Click(Home + "signBut");
        Engine.Step();
        Assert.True(GameObject.Find(Claim).GetComponent<Button>().enabled);
        var day2 = GameObject.Find("SinginCanvas(Clone)/SinginBGImage/SingInList").GetComponentsInChildren<SIngIDSetScript>().Single(d => d.ID == 2);
        Assert.Equal(day2.greenBG, day2.GetComponent<Image>().sprite);
        GameStart.Click(Claim);
        Assert.Equal("50", Award.hbMoney_text.text);

        // Closed without taking the reward: the next start still offers day 2.
        GameStart.Click("AwardPanel(Clone)/close");
        // The restart uses the same data folder. Because the reward was closed and not taken,
        // SingInNumber is still 1 and day 2 is offered again.
        GameStart.Restart();
        GameStart.Click(Home + "signBut");
        Engine.Step();
        Assert.True(GameObject.Find(Claim).GetComponent<Button>().enabled);
        GameStart.Click(Claim);
        Assert.Equal("50", Award.hbMoney_text.text);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(0, 1050, 50)]
    [InlineData(9990, 1010, 10000)]
    [InlineData(10000, 1000, 10000)]
    public void ADaysRedEnvelopesStopAtTheCapAndAClaimCrossingItPaysWhatIsLeft(int dayTotal, int balance, int dayTotalAfter)
    {
        GameStart.Run();
        // These rows assume a daily cap of 10000. With 0 claimed, the full 50 is paid (balance
        // 1050). With 9990 claimed, only 10 is left (balance 1010, total 10000). At the cap,
        // nothing is paid and the cap notice is logged.
        GameStart.Data.HbMoney = 1000;
        GameStart.Data.GameDataModel.DayBuyHBMoney = dayTotal;
        GameStart.Click(Home + "signBut");
        Engine.Step();
        GameStart.Click(Claim);
        GameStart.Click(Get);
        Engine.Wait(2);
        Assert.Equal(balance.ToString(), GameStart.Panel<HomeMainPlane>().hbMoney_text.text);
        Assert.Equal(dayTotalAfter, GameStart.Data.GameDataModel.DayBuyHBMoney);
        Assert.Equal(dayTotal == 10000, GameStart.Log.Contains("提示：今日可获得的红包已到上限！"));
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData("2026-12-14 00:00:01", "2026-12-13 23:59:59", true)]
    [InlineData("2026-12-14 23:59:59", "2026-12-14 23:50:00", false)]
    public void ANewWebDayUnlocksCheckInAndResetsOnlineTiers(string now, string last, bool newDay)
    {
        GameStart.Run(0);
        WEBTimeManagerScript.CurrentTime = Local(now);
        SingManagerScript.LastSingInTime = Local(last);
        // In the first row the two times are two seconds apart but fall on different days. In the
        // second row they fall on the same day, so it is not a new day.
        Assert.Equal(newDay, SingManagerScript.WeatherSinginDay());
        WEBTimeManagerScript.LastOnLineTime = Local(last);
        WEBTimeManagerScript.CurrentOnLineTime = 900;
        OnLineTimeManagerScript.OnLineGetAwardCount = 3;
        // A session that began at `last` gets the web time `now`: a new day counts its online seconds from now.
        var time = new GameObject("time").AddComponent<OnLineTimeManagerScript>();
        // The first call starts a session at `last`. On the same day, the second call adds the
        // elapsed 23:59:59 − 23:50:00 = 599 seconds to 900 and keeps LastOnLineTime. On a new day,
        // the tier count and the seconds reset and LastOnLineTime moves to `now`.
        time.RecordTime(Header(last));
        time.RecordTime(Header(now));
        Assert.Equal(newDay ? 0 : 3, OnLineTimeManagerScript.OnLineGetAwardCount);
        Assert.Equal(newDay ? 0 : 900 + 599, WEBTimeManagerScript.CurrentOnLineTime);
        Assert.Equal(Local(newDay ? now : last), WEBTimeManagerScript.LastOnLineTime);
    }

    [Theory]
    [InlineData("Mon, 14 Dec 2026 12:00:00 GMT")]
    [InlineData("Mon, 14 Dec 2026 20:00:00 +0800")]
    public void NetworkDateHeaderConvertsToLocalTime(string header)
    {
        // Both headers name the same instant, because 20:00 at +0800 is 12:00 GMT. GMT2Local must
        // return that instant in local time.
        Assert.Equal(new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc).ToLocalTime(), OffLineTimer.GMT2Local(header));
    }

    [Fact]
    public void WheelSpinPaysItsSlotThroughAwardPanelAndMovesTheTurntableTask()
    {
        GameStart.Run();
        GameStart.Click(Home + "lotteryBut");
        // Slot 1's text is read before the spin. Its "金币+" prefix is compared against the award's
        // gold text afterwards.
        var slot = GameObject.Find("LuckTurntableCanvas(Clone)/LuckyTruntable").GetComponent<LuckyTruntableControllerScript>().newawardConfigs_text[1].text;
        int gold = GameStart.Data.GameDataModel.gold;
        GameStart.Click(Spin);
        // On a fresh install, the stored spin count drops to 9 as soon as the spin starts, before
        // the wheel stops.
        Assert.Equal(9, PlayerPrefs.GetInt("LuckyDrow"));
        // The 3.5-second wait lets the wheel stop and open AwardPanel.
        Engine.Wait(3.5f);
        Assert.Equal(slot, "金币+" + Award.gold_text.text);
        GameStart.Click(Get);
        Assert.Equal(gold + int.Parse(Award.gold_text.text), GameStart.Data.GameDataModel.gold);
        var tasks = GameStart.Data.GameTaskModel.everydayTask.Concat(GameStart.Data.GameTaskModel.principalTask);
        // The spin also moves one turntable task condition, in either the daily or the main list,
        // to an amount of 1.
        Assert.Contains(tasks.SelectMany(t => t.condition), c => c.conditionSign == "turntable" && c.currAmount == 1);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(9, false, 0, 0)]
    [InlineData(8, true, 100, -1)]
    [InlineData(4, false, 0, 1)]
    public void WheelPrizeFollowsTheSpinsLeftAndAdGatedSpinsWaitForTheAd(int left, bool ad, int hb, int goldSlot)
    {
        GameStart.Run();
        PlayerPrefs.SetInt("LuckyDrow", left);
        GameStart.Click(Home + "lotteryBut");
        var wheel = GameObject.Find("LuckTurntableCanvas(Clone)/LuckyTruntable").GetComponent<LuckyTruntableControllerScript>();
        // Only some spin counts are gated behind an ad. With 8 spins left, the tooltip is up, and
        // the count drops only after the ad, so it still reads 8 right after the tap and 7 after
        // the wait.
        Assert.Equal(ad, wheel.tootip.gameObject.activeSelf);
        GameStart.Click(Spin);
        Assert.Equal(ad ? left : left - 1, PlayerPrefs.GetInt("LuckyDrow"));
        Engine.Wait(5);
        Assert.Equal(left - 1, PlayerPrefs.GetInt("LuckyDrow"));
        Assert.True(Award.gameObject.activeSelf);
        Assert.Equal(hb.ToString(), Award.hbMoney_text.text);
        // With 9 left the prize is slot 0's gold, with 4 left it is slot 1's gold, and with 8 left
        // it is 100 red envelope with no gold.
        Assert.Equal(goldSlot < 0 ? "0" : wheel.newawardConfigs_text[goldSlot].text.Replace("金币+", ""), Award.gold_text.text);
        GameStart.NoErrors();
    }

    [Fact]
    public void LastWheelSpinTurnsTheHomeRedDotOffAndNoFurtherSpinRuns()
    {
        GameStart.Run();
        PlayerPrefs.SetInt("LuckyDrow", 1);
        GameStart.Click(Home + "lotteryBut");
        GameStart.Click(Spin);
        Engine.Wait(3.5f);
        GameStart.Click(Get);
        // The last spin turns the home red dot off. The next tap opens no award, logs the used-up
        // notice and leaves the count at 0.
        Assert.False(GameStart.Panel<HomeMainPlane>().hongdian1.activeSelf);
        GameStart.Click(Spin);
        Engine.Wait(3.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("LuckyDrow"));
        Assert.False(Award.gameObject.activeSelf);
        Assert.Contains("今日次数已用完", GameStart.Log);
    }

    [Fact]
    public void OnlineTierReachedIsClaimedThroughAnAd()
    {
        // The seconds count on a device culture that writes times with AM/PM.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            GameStart.Run(2);
            // Seeded at 130 seconds, the count rises during the wait, and the assertion below
            // expects it to stay under 200.
            WEBTimeManagerScript.CurrentOnLineTime = 130;
            Engine.Wait(6);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.InRange(WEBTimeManagerScript.CurrentOnLineTime, 130, 200);
        GameStart.Click(Home + "signBut");
        Engine.Step();
        var fill = GameObject.Find(Home + "onelineAward/OnLineTimeProgresssBGImage/Progress").GetComponent<Image>().fillAmount;
        // The progress bar fills as seconds over 1800, so 130 to 200 seconds fill between about
        // 0.07 and 0.11 of it.
        Assert.InRange(fill, 130 / 1800f, 200 / 1800f);
        GameStart.Click(OnlineClaim);
        Assert.Equal(GameManager.OnlineRewards[0].ToString(), Award.hbMoney_text.text);
        GameStart.Click(Get);
        Engine.Wait(2);
        Assert.Equal(GameManager.OnlineRewards[0], GameStart.Data.HbMoney);
        Assert.Equal(1, OnLineTimeManagerScript.OnLineGetAwardCount);
        // After claiming, the first tier counts as claimed, the button is disabled, and only tile
        // 1 shows its done mark.
        Assert.False(GameObject.Find(OnlineClaim).GetComponent<Button>().enabled);
        var tiles = GameObject.Find("SinginCanvas(Clone)/OnLineAward/AwardList").GetComponentsInChildren<IDOnLineAwardScript>();
        Assert.Equal(new[] { 1 }, tiles.Where(t => t.transform.Find("AccomplishGetImage").gameObject.activeSelf).Select(t => t.ID));
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(119, 0, false)]
    [InlineData(120, 0, true)]
    [InlineData(1800, 4, false)]
    public void OnlineTierBecomesClaimableAtItsThreshold(int seconds, int claimed, bool claimable)
    {
        GameStart.Run();
        SingManagerScript.SingInNumber = 1;
        // Check-in is marked done for today, so the sign button's mark depends only on the online
        // tiers.
        SingManagerScript.LastSingInTime = WEBTimeManagerScript.CurrentTime;
        GameStart.Click(Home + "signBut");
        WEBTimeManagerScript.CurrentOnLineTime = seconds;
        OnLineTimeManagerScript.OnLineGetAwardCount = claimed;
        Engine.Step();
        // The first tier opens at 120 seconds, so 119 is one second short. At 1800 seconds with
        // four tiers claimed, nothing is offered.
        Assert.Equal(claimable, GameObject.Find(OnlineClaim).GetComponent<Button>().enabled);
        Assert.Equal(claimable, GameStart.Panel<HomeMainPlane>().signBut.GetComponent<SinginTanhaoShwo>().tanhao.activeSelf);
    }

    [Fact]
    public void SideJobShiftCountsDownThenPays5000ThroughAnAd()
    {
        GameStart.Run();
        // With one shift left, starting it uses that shift, so the count drops to 0.
        GameStart.Data.GoWorkModel.goWorkNum = 1;
        GameStart.Click(Home + "gowordBut");
        var panel = GameStart.Panel<GoWorkPanle>();
        GameStart.Click(Work);
        Engine.Wait(1.5f);
        Assert.True(GameStart.Data.GoWorkModel.isWork);
        Assert.Equal(0, GameStart.Data.GoWorkModel.goWorkNum);
        // A new shift counts down from 60:00, and a few frames may already have passed.
        Assert.Matches("^(60:00|59:5[0-9])后可领取$", panel.DownTime_text.text);
        // Moving the due time back by 3601 seconds makes the shift due. DateTime.Parse and
        // ToString both use the current culture, so the text round-trips.
        GameStart.Data.GoWorkModel.Accomplish = DateTime.Parse(GameStart.Data.GoWorkModel.Accomplish).AddSeconds(-3601).ToString();
        Engine.Wait(1.5f);
        Assert.True(panel.tootipImage.gameObject.activeSelf);
        Assert.Equal(panel.icon[1], panel.tootipImage.sprite);
        Assert.True(GameStart.Panel<HomeMainPlane>().hongdian3.activeSelf);
        GameStart.Click(Work);
        Engine.Wait(2);
        Assert.Equal("5000", Award.hbMoney_text.text);
        GameStart.Click(Get);
        Assert.Equal(5000, GameStart.Data.HbMoney);
        Assert.False(GameStart.Data.GoWorkModel.isWork);
        // After the 5000 is paid, the shift ends, and the count of 0 shows the used-up text.
        Assert.Equal("今日打工次数以用完！", panel.DownTime_text.text);
        GameStart.NoErrors();
    }

    [Fact]
    public void SideJobTapBeforeTheShiftIsDueNeitherClaimsNorStartsAnother()
    {
        GameStart.Run();
        GameStart.Click(Home + "gowordBut");
        GameStart.Click(Work);
        Engine.Wait(1.5f);
        GameStart.Click(Work);
        Engine.Wait(2);
        // A fresh install starts a shift and leaves 2. The early tap neither claims that shift nor
        // starts another.
        Assert.Equal(2, GameStart.Data.GoWorkModel.goWorkNum);
        Assert.True(GameStart.Data.GoWorkModel.isWork);
        Assert.False(Award.gameObject.activeSelf);
    }

    [Fact]
    public void BubbleFloatsUpAndIsGoneAfter30SecondsUnclaimed()
    {
        GameStart.Run();
        // A two-second interval spawns a bubble during the wait. Raising the interval to 1000
        // afterwards stops new ones, so the same bubble is tracked.
        Bubbles.intervalTime = 2;
        Engine.Wait(2);
        var bubble = FirstBubble;
        Assert.True(bubble != null);
        Assert.Equal("UIRoot", bubble.transform.parent.name);
        var y = bubble.transform.position.y;
        Bubbles.intervalTime = 1000;
        bubble.GetComponent<Button>().Click();
        Engine.Step();
        Assert.True(Award.gameObject.activeSelf);
        GameStart.Click("AwardPanel(Clone)/close");
        Engine.Wait(10);
        Assert.True(bubble.transform.position.y > y);
        Engine.Wait(20.5f);
        // Unity's == reports a destroyed object as null. Together the waits come to just over 30
        // seconds, enough for the unclaimed bubble to be destroyed.
        Assert.True(bubble == null);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(2f, 10, 20, true)]
    [InlineData(-1f, 100, 150, false)]
    public void BubbleClaimPaysSmallAwardsDirectlyAndLargeOnesAfterAnAd(float probability, int min, int max, bool direct)
    {
        var was = GameManager.BubbleProbability;
        // A probability of 2 always draws the small 10 to 20 award, and -1 always draws the large
        // 100 to 150 award. The static field is restored in finally so later tests see the
        // original value.
        GameManager.BubbleProbability = probability;
        try
        {
            GameStart.Run();
            Bubbles.intervalTime = 2;
            Engine.Wait(2);
            var bubble = FirstBubble;
            bubble.GetComponent<Button>().Click();
            Engine.Step();
            int hb = int.Parse(Award.hbMoney_text.text);
            Assert.InRange(hb, min, max);
            GameStart.Click(Get);
            // A small award destroys the bubble as soon as "get" is tapped. A large one does so
            // only after the ad wait.
            Assert.Equal(direct, bubble == null);
            Engine.Wait(2);
            Assert.Equal(hb, GameStart.Data.HbMoney);
            Assert.True(bubble == null);
            GameStart.NoErrors();
        }
        finally
        {
            GameManager.BubbleProbability = was;
        }
    }
}
