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
        Assert.True(GameManager.IsHaveWifi);
        Assert.True(GameStart.Panel<TaskPanel>() != null);
        GameStart.NoErrors();
    }
}
