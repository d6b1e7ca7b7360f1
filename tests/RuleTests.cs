/*
 * Checks the rules beneath the behaviours in JobTests: how speed follows the slope, how the road
 * window follows the ball, how circle sides are drawn, which canvas animates, and how prefs are
 * saved and wiped. Each test runs on Play's fresh scene, seeded with Random 1, unless it reseeds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on. SetGame's wait for the explosion is in CrashEndsTheGameAndExplodes.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void SpeedEasesToTheMaximumDownhillToTheMinimumUphillAndIsZeroOutsideTheGame()
    {
        Do("SetGame", "wait 3");
        // An angle over 90 degrees from up means the ball faces downhill, where speed has reached
        // maximumSpeed to one decimal. Three seconds later it faces level or uphill and speed is
        // at minimumSpeed.
        Assert.True(Vector3.Angle(Vector3.up, scene.Ball.transform.forward) > 90f);
        Assert.Equal(scene.Follower.maximumSpeed, scene.Ball.followSpeed, 1);
        Do("wait 3");
        Assert.True(Vector3.Angle(Vector3.up, scene.Ball.transform.forward) <= 90f);
        Assert.Equal(scene.Follower.minimumSpeed, scene.Ball.followSpeed, 1);
        Do("SetPause");
        Assert.Equal(0f, scene.Ball.followSpeed);
    }

    [Fact]
    public void RoadWindowStartsAtZeroMovesEveryFivePercentAndMovesAgainAfterALap()
    {
        Do("SetGame");
        Assert.Equal(0d, scene.Road.clipFrom);
        // Until the ball passes the road's end, the window is centred where it last passed a 0.05 step.
        for (double percent = 0d; scene.Ball.result.percent >= percent; Do("wait 0.5"))
        {
            percent = scene.Ball.result.percent;
            double centre = scene.Road.clipTo - 0.1;
            Assert.InRange(percent - centre, -1e-6, 0.05);
            Assert.InRange(centre % 0.05, -1e-6, 0.003);
        }
        // Before a lap the window stays near the end. After one it starts again at 0.
        Assert.True(scene.Road.clipFrom > 0.8);
        Do("lap", "wait 0.1");
        Assert.Equal(0d, scene.Road.clipFrom);
        Assert.InRange(scene.Ball.result.percent - (scene.Road.clipTo - 0.1), 0d, 0.05);
    }

    [Fact]
    public void CirclesAreNeverFourInARowOnASideAtTheChildrenThatAreChecked()
    {
        for (int seed = 0; seed < 40; seed++)
        {
            // Each of 40 seeds rebuilds the circles. A single distinct angle across four children
            // would mean all four sit on one side.
            Random.InitState(seed);
            Do("SetGame");
            float[] sides = Enumerable.Range(0, scene.Circles.childCount).Select(i => scene.Circles.GetChild(i).localEulerAngles.z).ToArray();
            // The code checks each fourth child against the three before it.
            foreach (int checkedChild in new[] { 3, 6, 9 })
                Assert.NotEqual(1, sides.Skip(checkedChild - 3).Take(4).Distinct().Count());
        }
    }

    [Fact]
    public void OnlyTheCanvasNamedForTheStateAnimates()
    {
        Assert.Contains("animating GAMEOVER |", Do("SetGame", "hit"));
        Do("wait 2", "SetGame");
        // In game, forcing the static trigger animates no canvas, so the animating name is empty.
        UI_Animation_Trigger.animationTrigger = true;
        Assert.Contains("animating  |", Do("wait 0.1"));
    }

    [Fact]
    public void DeletePrefsErasesWhatIsSavedAndSkipTutorialSavesFirstTime()
    {
        // Setting SkipTutorial before the first frame saves FIRSTTIME as 1. Game over then saves
        // best and coins, and turning DeletePrefs on clears all three on the next frame.
        Restart(s => s.Controller.SkipTutorial = true);
        Assert.Equal(1, PlayerPrefs.GetInt("FIRSTTIME"));
        Do("SetGame", "gate", "coin", "hit");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("BESTSCORE"), PlayerPrefs.GetInt("COINS")));
        scene.Controller.DeletePrefs = true;
        Do("wait 0.1");
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("BESTSCORE"), PlayerPrefs.GetInt("COINS"), PlayerPrefs.GetInt("FIRSTTIME")));
    }
}
