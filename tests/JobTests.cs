/*
 * Tests each player-facing behaviour by sending the example program's text commands through Play's
 * Do and Wait. Each test then checks the returned screen text, the captured console output or the
 * scene's object fields. Each test starts from Play's constructor, which clears PlayerPrefs, seeds
 * Random with 1 and resets every writable static field, so runs do not leak into one another.
 * Restart begins a new run but keeps PlayerPrefs, which is how the tests check saving and loading.
 * Single screen lines are read through Line and Shown, and "wait n" moves the game on by n
 * seconds.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game_Controller.GameState;

/// <summary>
/// One test for each thing the game does, through the example's commands as a player gives them.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void MenusAndGameStates()
    {
        // A fresh run starts in MENU with only the menu canvas shown, and the first canvas
        // animator's Animate flag is off.
        Assert.Equal((MENU, "MENU"), (Game_Controller.gameState, Shown()));
        Assert.Contains("animating MENU |", screen);
        Assert.False(scene.CanvasAnimators[0].GetBool("Animate"));

        // The extra second lets the fade reach zero alpha.
        Do("SetGame", "wait 1");
        Assert.Equal((GAME, "GAME", 0f), (Game_Controller.gameState, Shown(), scene.Fade.alpha));

        // Pausing sets timeScale to 0. A second later the ball's progress is unchanged, yet the
        // fade has reached full alpha, so the fade runs even though game time is stopped.
        Assert.Contains("animating PAUSE |", Do("SetPause"));
        Assert.Equal((PAUSE, "PAUSE", 0f), (Game_Controller.gameState, Shown(), Time.timeScale));
        double percent = scene.Ball.result.percent;
        Do("wait 1");
        Assert.Equal((percent, 1f), (scene.Ball.result.percent, scene.Fade.alpha));

        Do("SetGameFromPause");
        Assert.Equal((GAME, "GAME", 1f), (Game_Controller.gameState, Shown(), Time.timeScale));

        Assert.Contains("animating MENU |", Do("SetMenuFromPause"));
        Assert.Equal((MENU, "MENU"), (Game_Controller.gameState, Shown()));

        // The shop leaves the state at MENU but shows no canvas, and SetMenu brings the menu
        // canvas back.
        Do("SetShop");
        Assert.Equal((MENU, ""), (Game_Controller.gameState, Shown()));
        Do("SetMenu");
        Assert.Equal("MENU", Shown());
    }

    [Fact]
    public void ScoreBestScoreAndCoinsAreSavedAndLoaded()
    {
        // Two gates and a coin give score 2 and one coin. Best follows the score at once, and the
        // menu, game-over and pause texts all show the same numbers.
        Do("SetGame", "gate", "gate", "coin");
        Assert.Contains("score 2 | best 2 | coins 1 | menu coins 1 | gameover 2 best 2 | pause 2", screen);
        // A hit while paused ends nothing: what is kept is what pause saved.
        Do("SetPause", "hit");
        // Score goes back to 0 in the new run, while best and coins come back from what was saved.
        Restart();
        Assert.Contains("score 0 | best 2 | coins 1 | menu coins 1", screen);

        Do("SetGame", "gate");
        Assert.Contains("score 1 | best 2 |", screen);
        // Three gates followed by a crash save best 3, which the next run loads.
        Do("gate", "gate", "hit");
        Restart();
        Assert.Contains("| best 3 |", screen);
    }

    [Fact]
    public void BallRunsAlongTheRoad()
    {
        // For the first half second the ball does not move and the player sits at the local
        // origin.
        Do("SetGame", "wait 0.5");
        Assert.Equal((0f, Vector3.zero), (scene.Ball.followSpeed, scene.Player.transform.localPosition));
        Do("wait 2");
        // After two seconds the player has reached the detection's initial position. The engine
        // sound then plays at volume 0.9, with pitch equal to speed times pitchCoef.
        Assert.Equal(scene.Detection.initialPosition, scene.Player.transform.localPosition);
        Assert.True(scene.Ball.followSpeed > scene.Follower.minimumSpeed);
        Assert.Equal((0.9f, scene.Ball.followSpeed * scene.Follower.pitchCoef), (scene.Follower.engineSound.volume, scene.Follower.engineSound.pitch));
        // The road's window moves with the ball, every 0.05 of its progress.
        Assert.InRange(scene.Ball.result.percent - (scene.Road.clipTo - 0.1), 0d, 0.05);

        // After a crash and a new game, the ball is back at 0.002 with zero speed. The window is
        // 0.000 to 0.102, and 0.102 minus 0.1 gives the 0.002 centre that the earlier check
        // compares with the ball.
        Do("hit", "wait 2", "SetGame");
        Assert.Contains("ball 0.002 speed 0.00", screen);
        Assert.Contains("road clip 0.000-0.102", screen);
    }

    [Fact]
    public void CameraZoomsWithSpeed()
    {
        float initial = scene.Camera.fieldOfView;
        Do("SetGame", "wait 3");
        // Field of view widens by more than a degree at speed. After a crash and a new game it
        // returns to the starting value, compared to one decimal place.
        Assert.True(scene.Camera.fieldOfView > initial + 1f);
        Do("hit", "wait 2", "SetGame", "wait 1");
        Assert.Equal(initial, scene.Camera.fieldOfView, 1);
    }

    [Fact]
    public void TapSwitchesSidesInGameOnly()
    {
        // A tap in the menu leaves goRight at 0 and plays no sound. In game, taps alternate
        // goRight 2, 1, 2, so MoveSound appears exactly three times.
        Do("tap");
        Assert.Equal(0, scene.PlayerAnimator.GetInteger("goRight"));
        Do("SetGame");
        foreach (int goRight in new[] { 2, 1, 2 })
        {
            Do("tap");
            Assert.Equal(goRight, scene.PlayerAnimator.GetInteger("goRight"));
        }
        Assert.Equal(3, Regex.Matches(output.ToString(), "sound: MoveSound").Count);
    }

    [Fact]
    public void CrashEndsTheGameAndExplodes()
    {
        // A hit outside a game changes nothing; only a hit during play gives GAMEOVER, the
        // explosion sound and a hidden player.
        Do("hit");
        Assert.Equal(MENU, Game_Controller.gameState);
        Do("SetGame", "wait 2", "hit");
        Assert.Equal(GAMEOVER, Game_Controller.gameState);
        Assert.Contains("sound: ExplodeSound", output.ToString());
        Assert.Contains(") hidden", Line("player"));
        // A new game waits for the explosion to end.
        Do("SetGame");
        Assert.Equal(GAMEOVER, Game_Controller.gameState);
        // Once the explosion's duration has passed, the player is shown again at the origin with
        // goRight 0, and SetGame is then accepted.
        Wait(scene.Detection.ExplodePS.main.duration);
        Assert.Equal("player goRight 0 at (0.00, 0.00, 0.00) shown", Line("player"));
        Do("SetGame");
        Assert.Equal(GAME, Game_Controller.gameState);
    }

    [Fact]
    public void FreeRidePowerup()
    {
        Collider player = scene.Player.GetComponent<SphereCollider>();
        Do("SetGame", "powerup");
        // A pickup makes the player's sphere collider a trigger and shows the "Free Ride !" text
        // with the shield.
        Assert.EndsWith("shown | \"Free Ride !\" | shield", Line("player"));
        Assert.True(player.isTrigger);
        // Counted from the pickup, "3" is shown at duration minus 3 seconds, then "2", "1" and "
        // GO " a second apart. By duration plus 1 the text and shield are gone and the collider is
        // solid again.
        Wait(scene.Detection.duration - 3f);
        foreach (string countdown in new[] { "3", "2", "1", " GO " })
        {
            Assert.EndsWith("| \"" + countdown + "\" | shield", Line("player"));
            Do("wait 1");
        }
        Assert.EndsWith("shown", Line("player"));
        Assert.False(player.isTrigger);
        // A powerup taken during another's countdown gives a whole free ride: the first does not end it.
        scene.Powerup.gameObject.SetActive(true);
        Do("powerup");
        Wait(scene.Detection.duration - 1f);
        // The second pickup comes at duration minus 1 into the first ride. After 2.5 more seconds,
        // that is duration plus 1.5, the first ride would already have ended, yet the shield is
        // still on.
        scene.Powerup.gameObject.SetActive(true);
        Do("powerup");
        Wait(2.5f);
        Assert.EndsWith("| \"3\" | shield", Line("player"));
        Assert.True(player.isTrigger);
    }

    [Fact]
    public void TunnelColours()
    {
        Color[] colors = scene.Road.GetComponent<Tunnel_Color>().LerpColors;
        Wait(scene.Road.GetComponent<Tunnel_Color>().changeColorAfter + 3f);
        // Assert.Contains compares through Color.Equals, so it passes for any listed colour within
        // about 1e-5. The player's and enemy's glow must match the road's.
        Color road = scene.RoadMaterial.GetColor("_MKGlowColor");
        Assert.Contains(road, colors);
        Assert.Equal(road, scene.Player.GetComponent<MeshRenderer>().material.GetColor("_MKGlowColor"));
        Assert.Equal(road, scene.Enemy.material.GetColor("_MKGlowColor"));
    }

    [Fact]
    public void TunnelOpening()
    {
        string[] gates = Enumerable.Repeat("gate", scene.Road.GetComponent<Tunnel_Opening>().scoreToOpen).ToArray();
        Do("SetGame");
        // Reaching scoreToOpen gates plays the opening sound once. Five seconds later integrity is
        // between 170 and 180, and pausing puts it back to 360.
        Do(gates);
        Assert.Single(Regex.Matches(output.ToString(), "sound: OpeningSound"));
        Do("wait 5");
        Assert.InRange(scene.Road.integrity, 170f, 180f);
        Do("SetPause");
        Assert.Equal(360f, scene.Road.integrity);
        // Each new game opens it again at that score; an opening cut short by game over ends with its game.
        Do("SetGameFromPause", "hit", "wait 2", "SetGame");
        Do(gates);
        Do("hit", "wait 2", "SetGame", "wait 5");
        Assert.Equal(360f, scene.Road.integrity);
        Do(gates);
        Do("wait 5");
        Assert.InRange(scene.Road.integrity, 170f, 180f);
        Assert.Equal(3, Regex.Matches(output.ToString(), "sound: OpeningSound").Count);
    }

    [Fact]
    public void RotatingObstacles()
    {
        Rotate_Object_Controller rotation = scene.Circles.GetComponent<Rotate_Object_Controller>();
        Do("wait 1");
        // The spinner does not turn in the menu.
        Assert.Equal(0f, scene.Spinner.localEulerAngles.z);
        Do("SetGame");
        // One gate past scoreToEnableRotation starts rotation. Halfway through durationON, the
        // obstacles' offset is past 90 and the spinner has turned.
        Do(Enumerable.Repeat("gate", rotation.scoreToEnableRotation + 1).ToArray());
        Wait(rotation.durationON / 2f);
        Assert.True(scene.Obstacles.maxRotationOffset.z > 90f);
        Assert.True(scene.Spinner.localEulerAngles.z > 0f);
        // Halfway through the off period that follows, the offset holds.
        Wait(rotation.durationON / 2f + rotation.durationOFF / 2f);
        float held = scene.Obstacles.maxRotationOffset.z;
        Wait(rotation.durationOFF / 4f);
        Assert.Equal(held, scene.Obstacles.maxRotationOffset.z);
        // A crash sets the offset back to 90 and stops the spinner where it was.
        Do("hit");
        float spinner = scene.Spinner.localEulerAngles.z;
        Do("wait 1");
        Assert.Equal((90f, spinner), (scene.Obstacles.maxRotationOffset.z, scene.Spinner.localEulerAngles.z));
    }

    [Fact]
    public void CirclesAlongTheRoad()
    {
        // Removes each circle's ":+90" or ":-90" side label, leaving only the numbers, and "-" for
        // the hidden circle.
        string Numbers() => Regex.Replace(Line("circles"), ":[+-]90", "");
        Assert.Equal("circles 1 2 3 - 4 5 6 7 8 9", Numbers());
        // The fourth circle has no number, and its renderers and colliders are all off. The nine
        // others each carry a side label.
        Transform hidden = scene.Circles.GetChild(3);
        Assert.False(hidden.GetChild(0).GetComponent<MeshRenderer>().enabled || hidden.GetChild(0).GetComponent<MeshCollider>().enabled
            || hidden.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled || hidden.GetChild(1).GetComponent<BoxCollider>().enabled);
        Assert.Equal(9, Regex.Matches(Line("circles"), ":[+-]90").Count);

        // Rotations and number texts are cleared here so that SetGame must rebuild them. Every
        // child, the hidden one included, ends at plus or minus 90, and numbering restarts at 1.
        for (int i = 0; i < scene.Circles.childCount; i++)
        {
            scene.Circles.GetChild(i).localEulerAngles = Vector3.zero;
            scene.Circles.GetChild(i).GetChild(0).GetChild(0).GetComponent<TextMesh>().text = "";
        }
        Do("SetGame");
        Assert.Equal("circles 1 2 3 - 4 5 6 7 8 9", Numbers());
        Assert.All(Enumerable.Range(0, scene.Circles.childCount), i => Assert.Equal(90f, Mathf.Abs(scene.Circles.GetChild(i).localEulerAngles.z)));
        // A lap carries the numbering on by nine, so it continues at 10 to 18.
        Do("lap");
        Assert.Equal("circles 10 11 12 - 13 14 15 16 17 18", Numbers());
    }

    [Fact]
    public void CoinsComeBackOnANewGame()
    {
        // Each coin taken shows as "-". A new game brings all four back, each at plus or minus 90.
        Do("SetGame", "coin", "coin");
        Assert.StartsWith("coins - - ", Line("coins"));
        Do("SetGame");
        Assert.Matches("^coins [+-]90 [+-]90 [+-]90 [+-]90$", Line("coins"));
    }

    [Fact]
    public void MenuDecorations()
    {
        Color[] colors = scene.Dots.GetComponent<Color_Circles_Manager>().Colors;
        // Each menu dot is coloured from Colors, compared with the stub's tolerant Color equality.
        Assert.All(Enumerable.Range(0, scene.Dots.childCount), i => Assert.Contains(scene.Dots.GetChild(i).GetComponent<SpriteRenderer>().color, colors));
        Do("wait 1");
        // The graph part of the dots line changes between the first second and half a second
        // later.
        string graph = Line("dots").Split("graph ")[1];
        Do("wait 0.5");
        Assert.NotEqual(graph, Line("dots").Split("graph ")[1]);
    }

    [Fact]
    public void AmbientSoundsFade()
    {
        Do("SetGame", "wait 1");
        // Both ambient sounds drop below half volume in play and rise above it within a second of
        // pausing.
        Assert.True(scene.Ambient.Binary.volume < 0.5f && scene.Ambient.Heartbeat.volume < 0.5f);
        Do("SetPause", "wait 1");
        Assert.True(scene.Ambient.Binary.volume > 0.5f && scene.Ambient.Heartbeat.volume > 0.5f);
    }

    [Fact]
    public void Links()
    {
        Do("RateGame", "OpenFacebookLink");
        // Carriage returns are removed so that the expected "\n" between the two lines also
        // matches output written with Windows line endings.
        Assert.Contains("open: " + scene.Controller.androidRateLink + "\n" + "open: " + scene.Controller.facebookLink, output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void Leaderboard()
    {
        // A board of this test's own: the stand-in keeps what earlier tests' games reported.
        scene.Controller.leaderboardID = nameof(Leaderboard);
        // Two gates and a crash report a score of 2 to the board named by leaderboardID.
        Do("SetGame", "gate", "gate", "hit", "OpenLeaderboard");
        Assert.Contains("leaderboard: Leaderboard 2", output.ToString());
    }
}
