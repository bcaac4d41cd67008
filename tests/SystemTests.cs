/*
 * Covers engine-level services: background music and pooled sound sources, the CSV static tables,
 * analytics calls, the debug buttons, the cooldown button and the weapon pool. Audio and analytics
 * are checked through lines the engine logs, such as "AudioSource <action> <clip>" and "Umeng
 * ...", so LastAudio and the analytics filter read GameStart.Log. Tests that change
 * CultureInfo.CurrentCulture restore it in finally. The CSV parsing test copies the tables to a
 * writable folder and points Engine.StreamingAssetsPath there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemTests
{
    /// <summary>
    /// AudioManager's children in hierarchy order. Index 0 is the looping background source.
    /// </summary>
    static AudioSource[] Sources => GameObject.Find("AudioManager").GetComponentsInChildren<AudioSource>();

    /// <summary>The last Play, Pause or Stop the AudioSources logged for the clip.</summary>
    static string LastAudio(string clip) => GameStart.Log.Split('\n').Last(l => l.StartsWith("AudioSource ") && l.EndsWith(" " + clip));

    [Fact]
    public void BackgroundMusicPlaysFromMainAndPausesForSplashAdAndWithdrawPanel()
    {
        GameStart.Run(0);
        // Run(0) runs no frames, so frames are stepped until AudioManager exists, with a limit of
        // 400.
        for (int i = 0; i < 400 && GameObject.Find("AudioManager") == null; i++)
        {
            Engine.Step();
        }
        var bg = Sources[0];
        Assert.Equal("背景", bg.clip.name);
        Assert.True(bg.loop);
        // Music starts paused while the splash ad shows, plays after two seconds, and pauses again
        // while WithdrawPanel is open.
        Assert.Equal("AudioSource Pause 背景", LastAudio("背景"));
        Engine.Wait(2);
        Assert.Equal("AudioSource Play 背景", LastAudio("背景"));
        GameStart.Click("Withdrawbut");
        Assert.True(GameStart.Panel<WithdrawPanel>().gameObject.activeInHierarchy);
        Assert.Equal("AudioSource Pause 背景", LastAudio("背景"));
        GameStart.Click("WithdrawPanel(Clone)/back");
        Assert.Equal("AudioSource Play 背景", LastAudio("背景"));
        GameStart.NoErrors();
    }

    [Fact]
    public void SoundSourcesReturnToThePoolAfterTheClipAndAreReused()
    {
        GameStart.Run();
        var audio = UnityDoDesSingle<AudioManager>.Get;
        int before = Sources.Length;
        audio.PlaySound("欢呼");
        audio.PlaySound("欢呼");
        // Each play at this point adds one source, because no pooled source is free yet.
        Assert.Equal(before + 2, Sources.Length);
        Assert.All(Sources.Skip(before), s => Assert.Equal("欢呼", s.clip.name));
        Engine.Wait(0.2f);
        // After 0.2 seconds both sounds have logged Stop, which frees their sources.
        Assert.Equal(2, GameStart.Log.Split('\n').Count(l => l == "AudioSource Stop 欢呼"));
        audio.PlaySound("欢呼");
        audio.PlaySound("欢呼");
        audio.PlaySound("欢呼");
        // Three plays add only one source, because the two stopped sources are reused first.
        Assert.Equal(before + 3, Sources.Length);
        Assert.Equal("AudioSource Play 背景", LastAudio("背景"));
    }

    static void LoadTables()
    {
        // Clearing Ins lets Start build the tables again from the new reader.
        StaticData.Ins = null;
        var read = new LoadStaticData();
        read.init();
        StaticData.Start(read);
    }

    [Fact]
    public void StaticTablesLoadTheFourCsvFilesIntoTheirDictionaries()
    {
        GameStart.Run();
        // A device culture that writes decimals with a comma still reads the tables' dotted decimals.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            LoadTables();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        var d = StaticData.Ins;
        Assert.Equal(1.2f, d.SonglistData[1].speed2);
        Assert.Equal(1.2f, d.WeaponlistDate[2].goldatt);
        // These checks assume the keys come in file order and that each table has a fixed row
        // count.
        Assert.Equal(new[] { 1, 2 }, d.SonglistData.Keys);
        Assert.Equal(new[] { 1, 2, 3, 4 }, d.WeaponlistDate.Keys);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, d.MusicshootlevelData.Keys);
        Assert.Equal(new[] { 1, 2 }, d.PasstoexpgoldData.Keys);
        Assert.Equal("double", d.WeaponlistDate[3].aim);
        Assert.Equal(2000, d.WeaponlistDate[3].gold);
        Assert.Equal(180f, d.MusicshootlevelData[5].exp);
        Assert.Equal(240, d.PasstoexpgoldData[2].hardstargold);
        Assert.False(string.IsNullOrEmpty(d.SonglistData[1].songname));
        GameStart.NoErrors();
    }

    [Theory]
    [InlineData("int,float\rid|关卡id,exp|经验\r1,100\r2,120\r", "1:100 2:120")]
    [InlineData("int,float\r\nid,exp|经验\r\n7,5\r\n8,6", "7:5")]
    public void CsvRowsSkipTheTypeRowNameFieldsBeforeTheBarAndDropWhatFollowsTheLastBreak(string csv, string expected)
    {
        GameStart.Run(0);
        var dir = Path.Combine(Application.persistentDataPath, "StreamingAssets");
        Directory.CreateDirectory(Path.Combine(dir, "Csv"));
        // The bundled tables are copied first, so only Musicshootlevel differs from the shipped
        // data.
        foreach (var f in Directory.GetFiles(Path.Combine(Engine.StreamingAssetsPath, "Csv")))
        {
            File.Copy(f, Path.Combine(dir, "Csv", Path.GetFileName(f)));
        }
        File.WriteAllText(Path.Combine(dir, "Csv", "Musicshootlevel.csv"), csv);
        Engine.StreamingAssetsPath = dir;
        var read = new LoadStaticData();
        read.init();
        var rows = new Dictionary<int, MusicshootlevelDataAuto>();
        read.getData(rows, "Musicshootlevel");
        Assert.Equal(expected, string.Join(" ", rows.Select(r => r.Key + ":" + r.Value.exp)));
        // Each row's id field must match its key.
        Assert.All(rows, r => Assert.Equal(r.Key, r.Value.id));
    }

    [Fact]
    public void LifecycleAndGameEventsReachTheAnalytics()
    {
        GameStart.Run();
        // Only lines logged from here on are counted, so calls made during startup are left out.
        int from = GameStart.Log.Length;
        Engine.SendPause(true);
        Engine.SendPause(false);
        GameStart.Click("upmenu/SpeedPlane/up_button");
        Engine.Wait(2);
        GameStart.Click("start");
        Engine.SendQuit();
        var calls = GameStart.Log.Substring(from).Split('\n').Where(l => l.StartsWith("Umeng ")).Select(l => l.Substring("Umeng ".Length)).ToList();
        Assert.Equal(new[] { "onPause", "onResume" }, calls.Take(2));
        Assert.Contains("StartLevel 1", calls);
        Assert.Contains("Event RewardVideo UpgradeVideo", calls);
        Assert.Contains("Event UpgradeVideo", calls);
        // The pause and resume come first, the level start and the upgrade's video events come in
        // between, and the quit comes last.
        Assert.Equal("onKillProcess", calls.Last());
    }

    [Fact]
    public void DebugButtonsOpenHidePopAndClearHomeUIAndShowAKsAd()
    {
        GameStart.Run();
        HomeUI Home() => GameStart.Panel<HomeUI>();
        GameStart.Click("NewBehaviourScript/open");
        var first = Home();
        Assert.True(first.gameObject.activeInHierarchy);
        GameStart.Click("NewBehaviourScript/Hide");
        Assert.False(first.gameObject.activeInHierarchy);
        GameStart.Click("NewBehaviourScript/open");
        GameStart.Click("NewBehaviourScript/Pop");
        Assert.False(first.gameObject.activeInHierarchy);
        Assert.True(GameStart.Panel<HomeMainPlane>().gameObject.activeInHierarchy);
        GameStart.Click("NewBehaviourScript/clear");
        // "clear" destroys the panel, so the old reference compares as null, and the next Panel
        // call returns a new instance.
        Assert.True(first == null);
        Assert.True(Home() != null && Home() != first);
        GameStart.NoErrors();
        GameStart.Click("NewBehaviourScript/LoadReweard");
        GameStart.Click("NewBehaviourScript/ShowReweard");
        Engine.Wait(2);
        Assert.Contains("快手激励视频关闭", GameStart.Log);
        Assert.Contains("/passport/verify", GameStart.Log);
    }

    /// <summary>
    /// The object is built inactive so that the text, interval and action are set before the
    /// component runs when the object is activated. One Step then lets it start.
    /// </summary>
    static (Button, CountDownBut, Text) CooldownButton(float interval, Action action)
    {
        var go = new GameObject("CountDownBut");
        go.SetActive(false);
        var button = go.AddComponent<Button>();
        var text = new GameObject("downTime_tete").AddComponent<Text>();
        text.transform.SetParent(go.transform);
        var cd = go.AddComponent<CountDownBut>();
        cd.downTime_tete = text;
        cd.intervalTime = interval;
        cd.ClickAction = action;
        go.SetActive(true);
        Engine.Step();
        return (button, cd, text);
    }

    [Fact]
    public void CooldownButtonRunsItsActionThenWaitsTheIntervalWithACountdown()
    {
        GameStart.Run();
        int runs = 0;
        var (button, _, text) = CooldownButton(0.3f, () => runs++);
        Assert.False(text.gameObject.activeSelf);
        button.Click();
        Engine.Step();
        Assert.Equal(1, runs);
        Assert.False(button.interactable);
        Assert.True(text.gameObject.activeSelf);
        // With a 0.3-second interval, the minutes:seconds text reads 0:00.
        Assert.Equal("0:00", text.text);
        var clock = Stopwatch.StartNew();
        // The loop steps frames until the button turns back on. A three-second real-time limit
        // keeps the test from looping forever if it never does.
        while (!button.interactable && clock.ElapsedMilliseconds < 3000)
        {
            Engine.Step();
        }
        Assert.True(button.interactable);
        Assert.False(text.gameObject.activeSelf);
        button.Click();
        // Click runs the action right away, so no frame is needed before the count is checked.
        Assert.Equal(2, runs);
        GameStart.NoErrors();
    }

    [Fact]
    public void CooldownButtonIgnoresClicksWhileCounting()
    {
        GameStart.Run(0);
        int runs = 0;
        var (button, _, text) = CooldownButton(120, () => runs++);
        // onClick.Invoke ignores interactable, so the component itself must drop the two extra
        // clicks while the countdown runs.
        button.onClick.Invoke();
        Engine.Step();
        button.onClick.Invoke();
        button.onClick.Invoke();
        Engine.Wait(1);
        Assert.Equal(1, runs);
        Assert.False(button.interactable);
        // A 120-second interval shows 2:00, or 1:59 once a second has passed.
        Assert.Contains(text.text, new[] { "2:00", "1:59" });
    }

    [Fact]
    public void WeaponPoolIsPrewarmedGivesWeaponsToTheRoleAndTakesThemBack()
    {
        GameStart.Run();
        var pool = GameObject.Find("Pool/weapon").transform;
        var hands = GameObject.Find("player").GetComponentInChildren<PlayerSwitchWeapons>().head;
        int grade = GameStart.Data.GameDataModel.GetCurrRole().EquipWeapon.grade;
        Assert.True(grade > 0);
        Assert.All(hands, h => Assert.Equal(grade, h.transform.childCount));
        // The pool is prewarmed with 100 weapons. The count leaves out 2 × grade for the weapons
        // held in the hands, and all remaining weapons are inactive.
        Assert.Equal(100 - 2 * grade, pool.childCount);
        Assert.All(Enumerable.Range(0, pool.childCount), i => Assert.False(pool.GetChild(i).gameObject.activeSelf));
        // RemoveAll returns every weapon to the pool, so the hands are empty and all 100 "zhuan"
        // renderers still exist, including the inactive ones.
        UnityDoDesSingle<GOPoolManager>.Get.RemoveAll("weapon");
        Assert.Equal(100, pool.childCount);
        Assert.All(hands, h => Assert.Equal(0, h.transform.childCount));
        Assert.Equal(100, UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(true).Count(r => r.name.StartsWith("zhuan")));
        GameStart.NoErrors();
    }
}
