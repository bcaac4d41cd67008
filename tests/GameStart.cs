// Starts the game as the program does (the host's scenes, scene 0, the player loop) and drives it like a player.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameStart
{
    public static string Server => Environment.GetEnvironmentVariable("UNITY_WEB_BASE") ?? "http://127.0.0.1:5217";
    static readonly StringWriter log = new StringWriter();
    static string data;

    static GameStart() => AppDomain.CurrentDomain.ProcessExit += (_, _) => DeleteData();

    /// <summary>Everything the game printed since the last Run.</summary>
    public static string Log => log.ToString();

    /// <summary>A fresh install: empty data folder, scene 0, then the loop until "main" has started.</summary>
    public static void Run(float seconds = 8)
    {
        Environment.SetEnvironmentVariable("UNITY_WEB_BASE", Server);
        Engine.Reset();
        log.GetStringBuilder().Clear();
        Console.SetOut(log);
        DeleteData();
        data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Host.Setup();
        SceneManager.LoadScene(0);
        Engine.Wait(seconds);
    }

    /// <summary>The last run's data folder goes when the next run starts or the test process ends.</summary>
    static void DeleteData()
    {
        if (data != null && Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
    }

    /// <summary>The game started again on the same data folder.</summary>
    public static void Restart()
    {
        Engine.Reset();
        Host.Setup();
        SceneManager.LoadScene(0);
        Engine.Wait(8);
    }

    /// <summary>A tap on the Button or Toggle at path, then one frame.</summary>
    public static void Click(string path)
    {
        var go = GameObject.Find(path);
        Assert.True(go != null, "nothing at " + path);
        if (go.GetComponent<Button>() is Button b)
        {
            b.Click();
        }
        else
        {
            go.GetComponent<Toggle>().Click();
        }
        Engine.Step();
    }

    public static T Panel<T>() where T : BaseUI => UnityDoDesSingle<UIManager>.Get.GetPanel<T>();

    public static GameDataManager Data => UnityDoDesSingle<GameDataManager>.Get;

    /// <summary>No exception was logged by the game's code.</summary>
    public static void NoErrors() => Assert.DoesNotContain("[Error]", Log);

    /// <summary>A test's own call to the server stand-in (e.g. /__test/pay), not the game's.</summary>
    public static string ServerCall(string path, string json)
    {
        using var http = new HttpClient();
        return http.PostAsync(Server + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
    }
}
