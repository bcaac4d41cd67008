using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

public class AdSyncTests
{
    static AdManager Ads => AdManager.Get;
    static GamePlayerDataModel Model => GameStart.Data.GameDataModel;

    [Theory]
    [InlineData(0, "穿山甲激励视频展示")]
    [InlineData(1, "优量宝激励视频加载完成")]
    [InlineData(2, "优量汇激励视频展示")]
    [InlineData(3, "激励视频广告播放开始")]
    [InlineData(4, "SigMob激励视频播放开始")]
    public void RewardedAdOnTheTopRankedNetworkEndsInItsRewardAction(int network, string shown)
    {
        GameStart.Run();
        var ranks = new int[5];
        ranks[network] = 10;
        Ads.SetRank(ranks[0], ranks[1], ranks[2], ranks[3], ranks[4]);
        bool rewarded = false;
        Ads.ShowRewardAd(() => rewarded = true);
        Engine.Wait(2);
        Assert.True(rewarded);
        Assert.Contains(shown, GameStart.Log);
        Assert.Equal(29, Model.awardMultiplicityNumData.Sum);
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData(false, 30, false, "此功能暂未开启", false)]
    [InlineData(true, 0, false, "今日广告次数已用完！", false)]
    [InlineData(true, 30, true, null, true)]
    public void ShowRewardAdNeedsTheNetworkAndDailyViewsAndSkipsTheAdWhenExempt(bool online, int viewsLeft, bool exempt, string tooltip, bool rewarded)
    {
        GameStart.Run();
        Model.awardMultiplicityNumData.Sum = viewsLeft;
        bool got = false;
        GameManager.IsHaveWifi = online;
        GameManager.IsExemptAd = exempt;
        try
        {
            Ads.ShowRewardAd(() => got = true);
        }
        finally
        {
            GameManager.IsHaveWifi = true;
            GameManager.IsExemptAd = false;
        }
        Engine.Wait(2);
        Assert.Equal(rewarded, got);
        Assert.False(Ads.isBeReawrd);
        Assert.DoesNotContain("激励视频展示", GameStart.Log);
        if (tooltip != null)
        {
            Assert.Contains("提示：" + tooltip, GameStart.Log);
        }
    }

    [Fact]
    public void AdsFromTheStartRotateByServerQuotaAndRunSplashFullScreenFeedAndDownloadTaskAds()
    {
        GameStart.ServerCall("/__test/config", "{\"ttNum\":2}");
        try
        {
            GameStart.Run();
        }
        finally
        {
            GameStart.ServerCall("/__test/config", "{\"ttNum\":3}");
        }
        Assert.Contains("穿山甲开屏展示", GameStart.Log);
        for (int i = 0; i < 2; i++)
        {
            Ads.ShowRewardAd();
            Engine.Wait(2);
        }
        Assert.Equal(1, Ads.AdModel.currPriority);
        Assert.Contains("加载广告YlbNumber", GameStart.Log);

        Model.LevelGrade = 7;
        Ads.ShowFullScreenVideoAd();
        Engine.Wait(1);
        Assert.Contains("穿山甲全屏视频展示", GameStart.Log);
        Assert.False(GameManager.IsOpenSing);
        Ads.ShowFeedAd();
        Engine.Wait(0.5f);
        Assert.Contains("穿山甲信息流展示", GameStart.Log);
        Ads.DisFeedAd();
        Engine.Wait(1.5f);
        Assert.False(GameManager.IsOpenFee);

        var platforms = new int[2];
        for (int i = 0; i < 2; i++)
        {
            Ads.ShowDownLoadTastReward();
            platforms[i] = DownLoadTaskTool.Get.StartTaskPlatform;
            Engine.Wait(2);
        }
        Assert.Equal(new[] { 0, 1 }, platforms);
        Assert.Equal(1, Ads.AdModel.currPriority);
        Assert.Equal(0, Ads.AdModel.ylbNum);
        Assert.Equal(26, Model.awardMultiplicityNumData.Sum);
        GameStart.NoErrors();
    }

    [Fact]
    public void ServerSyncLogsInVerifiesTheAdPassportAndEvery300sUploadsDataAndRefreshesConfig()
    {
        GameStart.Run();
        GameStart.Click("HomeMainPlane/Withdrawbut");
        GameStart.Click("WithdrawPanel(Clone)/shou/extract");
        Engine.Wait(2);
        Assert.NotEqual("", Model.Token);
        Assert.False(string.IsNullOrEmpty(Model.AdToken));
        Ads.ShowRewardAd();
        Engine.Wait(2);
        Assert.Equal(1, Model.AdSunNum);
        Assert.Contains("stat/incview\ns网络请求返回数据{\"status\":1,\"message\":\"ok\"", GameStart.Log);
        string level = null;
        HttpTool.Get.GetGameData(s => level = JsonMapper.ToObject(s)["data"]["Level"].ToString());
        Engine.Wait(0.5f);
        Assert.Equal("1", level);
        Assert.Contains("请求地址：https://api.example:15003/v2/game/data/get", GameStart.Log);

        // With the server out of reach, no callback takes the failed request's empty body as its answer.
        string server = GameStart.Server, body = null;
        Environment.SetEnvironmentVariable("UNITY_WEB_BASE", "http://127.0.0.1:9");
        try
        {
            HttpTool.Get.GetGameData(s => body = s);
            Engine.Wait(0.5f);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_WEB_BASE", server);
        }
        Assert.Null(body);

        GameStart.Data.AddLevelGrade();
        GameStart.ServerCall("/__test/config", "{\"ttNum\":7}");
        try
        {
            Engine.Wait(300);
        }
        finally
        {
            GameStart.ServerCall("/__test/config", "{\"ttNum\":3}");
        }
        Assert.Equal(7, Ads.CsjNumber.targetNum);
        HttpTool.Get.GetGameData(s => level = JsonMapper.ToObject(s)["data"]["Level"].ToString());
        Engine.Wait(0.5f);
        Assert.Equal("2", level);
        GameStart.NoErrors();
    }

    [Fact]
    public void ANewDayResetsTheDailyCounts()
    {
        GameStart.Run();
        Model.AccomplishDownLoadTaskNum = 5;
        Model.awardMultiplicityNumData.Sum = 0;
        PlayerPrefs.SetInt("LuckyDrow", 0);
        PlayerPrefs.SetString("UpLoginTime", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
        Engine.Wait(1.5f);
        Assert.Equal(0, Model.AccomplishDownLoadTaskNum);
        Assert.Equal(30, Model.awardMultiplicityNumData.Sum);
        Assert.Equal(10, PlayerPrefs.GetInt("LuckyDrow"));
        GameStart.NoErrors();
    }

    [Fact]
    public void AServerVersionAbove103OpensUpdatePanelThatDownloadsAndInstallsTheApk()
    {
        GameStart.ServerCall("/__test/config", "{\"jfmnqDownLoadVersion\":104}");
        try
        {
            GameStart.Run();
            var panel = GameStart.Panel<UpdatePanel>();
            Assert.True(panel.gameObject.activeInHierarchy);
            Assert.Equal("V104", panel.version.text);
            var apk = Path.Combine(Application.persistentDataPath, "DownLoadApk", "jfmnq104.apk");

            // The APK host no longer has the file: nothing is saved or installed, and the next tap tries again.
            GameStart.ServerCall("/__test/config", "{\"jfmnqDownLoadUrl\":\"http://apk.example/moved.apk\"}");
            GameStart.Click("UpdatePanel(Clone)/jindu");
            Engine.Wait(0.5f);
            Assert.False(File.Exists(apk));
            Assert.Equal("更新中", panel.Text.text);
            Assert.DoesNotContain("Android: install APK", GameStart.Log);
            GameStart.ServerCall("/__test/config", "{\"jfmnqDownLoadUrl\":\"http://apk.example/jfmnq.apk\"}");

            GameStart.Click("UpdatePanel(Clone)/jindu");
            Engine.Wait(0.5f);
            Assert.True(File.Exists(apk));
            Assert.Equal("更新完成", panel.Text.text);
            Assert.Contains("Android: install APK " + apk, GameStart.Log);
            GameStart.Click("UpdatePanel(Clone)/url");
            Assert.Contains("Application.OpenURL http://apk.example/jfmnq.apk", GameStart.Log);
            GameStart.NoErrors();
        }
        finally
        {
            GameStart.ServerCall("/__test/config", "{\"jfmnqDownLoadVersion\":103,\"jfmnqDownLoadUrl\":\"http://apk.example/jfmnq.apk\"}");
        }
    }

    [Fact]
    public void DownloadTaskStartsWithAnAdIsDoneAfterAnInstallPays1000AndStopsAtFiveADay()
    {
        var tz = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
        TimeZoneInfo.ClearCachedData();
        try
        {
            GameStart.Run();
            Model.WithdrawNum = 2;
            GameStart.Click("HomeMainPlane/Withdrawbut");
            GameStart.Click("WithdrawPanel(Clone)/back");
            GameStart.Click("HomeMainPlane/downloadtaskbut");
            var panel = GameStart.Panel<DownLoadTaskPanel>();
            GameStart.Click("DownLoadTaskPanel(Clone)/start");
            Engine.Wait(2);
            Assert.False(panel.get.interactable);
            Android.Device.InstalledPackages++;
            Engine.SendPause(true);
            Engine.SendPause(false);
            Assert.True(panel.get.interactable);
            GameStart.Click("DownLoadTaskPanel(Clone)/get");
            Assert.Equal("1000", GameStart.Panel<AwardPanel>().hbMoney_text.text);
            GameStart.Click("AwardPanel(Clone)/get");
            Engine.Wait(2);
            Assert.Equal(1000, GameStart.Data.HbMoney);
            Assert.Equal("今日次数：1/5", panel.ciShu_text.text);
            Assert.False(panel.get.interactable);
            Model.AccomplishDownLoadTaskNum = 5;
            GameStart.Click("DownLoadTaskPanel(Clone)/start");
            Assert.Contains("提示：今日次数达到上限，明日再试", GameStart.Log);
            GameStart.NoErrors();
        }
        finally
        {
            Android.Device.InstalledPackages--;
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Theory]
    [InlineData(0, 60, 0, 1)]
    [InlineData(2, 60, 1, 0)]
    [InlineData(2, 3600, 0, 2)]
    public void CutRuleRotatesOnlyWhenTheQuotaIsReachedInsideTheWindow(int views, int oldestAgeSeconds, int priority, int csjViews)
    {
        GameStart.Run();
        Ads.AdModel.adTime.Add(DateTime.Now.AddSeconds(-oldestAgeSeconds).ToString());
        Ads.CsjNumber.currNum = views;
        Ads.GetReward();
        Engine.Wait(1);
        Assert.Equal(priority, Ads.AdModel.currPriority);
        Assert.Equal(csjViews, Ads.AdModel.csjNum);
    }

    [Theory]
    [InlineData(2, 9, 5, 0, 7, "YlbNumber,SigMobNumber,YlhNumber,CsjNumber,KsNumber")]
    public void SetRankOrdersNetworksByDescendingIndex(int csj, int ylb, int ylh, int ks, int sigmob, string order)
    {
        GameStart.Run();
        Ads.SetRank(csj, ylb, ylh, ks, sigmob);
        var priority = (Number[])typeof(AdManager).GetField("priority", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ads);
        Assert.Equal(order, string.Join(",", priority.Select(n => n.ToString())));
    }

    [Fact]
    public void NextAdWrapsToTheFirstNetworkAndSkipsANetworkWithNoQuota()
    {
        GameStart.Run();
        Ads.AdModel.currPriority = 3;
        Ads.NextAd(false);
        Assert.Equal(4, Ads.AdModel.currPriority);
        Ads.AdModel.sigmobNum = 1;
        Ads.AdModel.adTime.Add(DateTime.Now.ToString());
        Ads.NextAd(false);
        Assert.Equal(0, Ads.AdModel.currPriority);
        Assert.Equal(0, Ads.AdModel.sigmobNum);
        Assert.Empty(Ads.AdModel.adTime);
        Ads.SetEachNum(0, 5, 1, 1, 1);
        Ads.LoadRewardAd();
        Assert.Equal(1, Ads.AdModel.currPriority);
        Assert.Contains("加载广告YlbNumber", GameStart.Log);
    }

    [Theory]
    [InlineData(1, 3, 5, 10, 30, 10, 1)]
    [InlineData(0, 3, 5, 10, 30, 8, 3)]
    [InlineData(0, 0, 5, 10, 30, 6, 5)]
    [InlineData(0, 0, 0, 10, 30, 3, 10)]
    [InlineData(0, 0, 0, 0, 30, 2, 30)]
    [InlineData(0, 0, 0, 0, 0, 0, 0)]
    public void GetAwardMultiplicityTakesTheHighestMultipleLeft(int ten, int eight, int six, int three, int sum, int multiple, int left)
    {
        GameStart.Run();
        Model.awardMultiplicityNumData = new AwardMultiplicityNum { Ten = ten, Eight = eight, Six = six, Three = three, Sum = sum };
        Assert.Equal(multiple, GameStart.Data.GetAwardMultiplicity(out int count));
        Assert.Equal(left, count);
    }

    [Theory]
    [InlineData(30, 1, true, true)]
    [InlineData(30, 0, false, true)]
    [InlineData(-1, 1, false, false)]
    public void JudgeTaskIsDoneOnlyWhenAnAppWasInstalledBeforeTheDeadline(int minutesLeft, int newApps, bool done, bool kept)
    {
        GameStart.Run();
        var tool = DownLoadTaskTool.Get;
        var task = new DownLoadTaskModel { dueDataTime = DateTime.Now.AddMinutes(minutesLeft).ToString(), AppNum = Android.Device.InstalledPackages - newApps };
        typeof(DownLoadTaskTool).GetField("downLoadTaskModel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tool, task);
        tool.JudgeTask();
        Assert.Equal(done, tool.IsAccomplish);
        Assert.Equal(kept, task.dueDataTime != "");
    }

    [Theory]
    [InlineData("http://apk.example/jfmnq.apk", "104", "jfmnq", "jfmnq104.apk")]
    [InlineData("https://cdn.example/apps/fit.apk", "", "fit", "fit.apk")]
    public void DownLoadToolSavesTheApkUnderDownLoadApkNamedAfterTheUrlAndVersion(string url, string version, string name, string file)
    {
        Assert.Equal(name, DownLoadTool.GetFileName(url));
        Assert.Equal(Path.Combine(Application.persistentDataPath, "DownLoadApk", file), DownLoadTool.GetSavePath(url + version, version));
    }
}
