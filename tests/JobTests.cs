using UnityEngine;
using Xunit;
using static Game_Controller.GameState;

/// <summary>
/// One test a job of shared/jobs.md, through the example's commands as a player gives them.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void Job1_MenusAndGameStates()
    {
        Assert.Equal((MENU, "MENU"), (Game_Controller.gameState, Shown()));
        Assert.Contains("animating MENU ", screen);
        Assert.False(scene.CanvasAnimators[0].GetBool("Animate"));

        Do("SetGame", "wait 1");
        Assert.Equal((GAME, "GAME", 0f), (Game_Controller.gameState, Shown(), scene.Fade.alpha));

        Assert.Contains("animating PAUSE ", Do("SetPause"));
        Assert.Equal((PAUSE, "PAUSE", 0f), (Game_Controller.gameState, Shown(), Time.timeScale));
        double percent = scene.Ball.result.percent;
        Do("wait 1");
        Assert.Equal((percent, 1f), (scene.Ball.result.percent, scene.Fade.alpha));

        Do("SetGameFromPause");
        Assert.Equal((GAME, "GAME", 1f), (Game_Controller.gameState, Shown(), Time.timeScale));

        Assert.Contains("animating MENU ", Do("SetMenuFromPause"));
        Assert.Equal((MENU, "MENU"), (Game_Controller.gameState, Shown()));

        Do("SetShop");
        Assert.Equal((MENU, ""), (Game_Controller.gameState, Shown()));
        Do("SetMenu");
        Assert.Equal("MENU", Shown());
    }
}
