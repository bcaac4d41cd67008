/*
 * Checks what a fresh start leaves: the home panel visible on level 1 with zero balances, the wifi
 * flag set, and the task panel hidden but filled. It also checks that the sync loop logs an upload
 * only after 300 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensHomeWithBalancesAndRunsTheLoops()
    {
        GameStart.Run();
        var home = GameStart.Panel<HomeMainPlane>();
        Assert.True(home.gameObject.activeInHierarchy);
        Assert.Equal("第1关", GameObject.Find("levelGrade_text").GetComponent<Text>().text);
        Assert.Equal("0", home.glod_text.text);
        Assert.Equal("0", home.hbMoney_text.text);
        Assert.True(GameManager.IsHaveWifi);
        var tasks = GameObject.Find("UIRoot").GetComponentInChildren<TaskPanel>(true);
        Assert.False(tasks.gameObject.activeSelf);
        Assert.True(tasks.parent.childCount > 0);
        GameStart.NoErrors();
    }

    [Fact]
    public void SyncLoopUploadsGameDataEvery300Seconds()
    {
        GameStart.Run();
        Assert.DoesNotContain("上传数据::", GameStart.Log);
        Engine.Wait(300);
        // The uploaded payload starts with the level written as a JSON string.
        Assert.Contains("上传数据::{\"Level\":\"1\"", GameStart.Log);
        GameStart.NoErrors();
    }
}
