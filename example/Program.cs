/*
 * Runs the game's scripts as a console session: it builds one Scene, runs its first frame, then
 * reads commands from standard input until it ends and prints the screen after each. Command turns
 * each word into input, a contact sent to the player, or a call on the UI controller. It then
 * advances the shared Engine clock in whole frames of Frame seconds. Start must come before any
 * command so that every script's Start has run. The scene's NextCircle is the only scene value
 * that these methods change.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static System.FormattableString;

/// <summary>
/// Does the engine's part for the game's scripts: builds the scene, runs frames, and turns typed lines
/// into taps, button clicks and contacts, printing the screen after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame runs at this length, so a span of seconds becomes a count of these frames.
    /// </summary>
    public const float Frame = 1f / 60f;

    public static void Main()
    {
        Scene scene = new Scene();
        Console.Write(Start(scene));
        // The loop ends when ReadLine gives null at the end of input.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Echoing the command keeps each printed screen next to the line that caused it.
            Console.WriteLine("> " + line);
            Console.Write(Command(scene, line));
        }
    }

    // The scene's first frame, and the screen after it.
    public static string Start(Scene scene)
    {
        Run(Frame);
        return Show(scene);
    }

    // Runs the frames that a typed command needs, and gives the screen after them.
    public static string Command(Scene scene, string line)
    {
        // RemoveEmptyEntries lets extra or leading spaces pass, so "  tap " reads as "tap".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 0 ? words[0] : string.Empty;
        switch (name)
        {
            // A "wait" without exactly one number in invariant form, such as "wait 1,5", falls
            // through to the default case.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Run(seconds);
                break;
            case "tap":
                Tap(scene);
                break;
            case "gate":
            case "coin":
            case "powerup":
            case "lap":
                // With no collider to pass, no message is sent, but the frame still runs.
                Collider other = Contact(scene, name);
                if (other != null)
                    scene.Player.SendMessage("OnTriggerEnter", other);
                Run(Frame);
                break;
            case "hit":
                scene.Player.SendMessage("OnCollisionEnter", new Collision());
                Run(Frame);
                break;
            default:
                // Any other word names a public parameterless instance method declared on
                // Game_Controller itself, as a button click would call it; inherited methods and
                // overloads with parameters are not matched.
                MethodInfo click = typeof(Game_Controller).GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (click == null)
                    return "unknown command: " + line + "\n";
                click.Invoke(scene.Controller, null);
                Run(Frame);
                break;
        }
        return Show(scene);
    }

    static void Run(float seconds)
    {
        // The frame count is rounded and at least one: 0.3 s is 0.3 / (1/60) = 18 frames, and 0 or
        // a negative span still runs 1.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Frame)); i > 0; i--)
            Engine.RunFrame(Frame);
    }

    static void Tap(Scene scene)
    {
        // Reading goRight before and after the tap's frame shows whether the tap started a move.
        int goRight = scene.PlayerAnimator.GetInteger("goRight");
        // The press lasts only the next frame, because RunFrame clears the pressed keys when it
        // ends.
        Input.Press(KeyCode.Mouse0);
        Run(Frame);
        if (scene.PlayerAnimator.GetInteger("goRight") != goRight)
        {
            // The move animation plays, and its last frame's event lets the player move again.
            Run(0.3f);
            scene.Player.SendMessage("CanMoveAgain", null);
        }
    }

    // The collider that the player passes: the next active circle whose gate is on, the next active
    // coin, the powerup while it is there, or the lap trigger.
    static Collider Contact(Scene scene, string name)
    {
        if (name == "gate")
        {
            // The search starts at NextCircle and wraps: with 10 circles and NextCircle 8 it tries
            // 8, 9, 0, 1 and so on. A gate found at index 9 sets NextCircle to 10, which the
            // modulo turns into 0 next time.
            for (int n = 0; n < scene.Circles.childCount; n++)
            {
                int index = (scene.NextCircle + n) % scene.Circles.childCount;
                Transform circle = scene.Circles.GetChild(index);
                if (circle.gameObject.activeSelf && circle.GetChild(1).GetComponent<BoxCollider>().enabled)
                {
                    scene.NextCircle = index + 1;
                    return circle.GetChild(1).GetComponent<BoxCollider>();
                }
            }
            // No active circle has its gate enabled, so no contact happens.
            return null;
        }
        if (name == "coin")
            return Children(scene.Coins).FirstOrDefault(coin => coin.gameObject.activeSelf)?.GetComponent<Collider>();
        if (name == "powerup")
            return scene.Powerup.gameObject.activeSelf ? scene.Powerup : null;
        // Every other name, which Command only sends as "lap", gets the lap trigger.
        return scene.LapTrigger;
    }

    static Transform[] Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();

    // The screen; then each canvas animation that is playing has played, and its event ends it.
    static string Show(Scene scene)
    {
        // The screen is taken before the animations end, so it still lists them as animating.
        string screen = Screen(scene);
        foreach (Animator canvas in scene.CanvasAnimators.Where(a => a.GetBool("Animate")))
            canvas.gameObject.SendMessage("StopAnimation", null);
        return screen;
    }

    static string Screen(Scene scene)
    {
        Game_Controller ui = scene.Controller;
        // A canvas counts as shown while its alpha is above zero, listed in MENU, GAME, GAMEOVER,
        // PAUSE order.
        string shown = string.Join(" ", new[] { ui.MENU, ui.GAME, ui.GAMEOVER, ui.PAUSE }.Where(c => c.alpha > 0f).Select(c => c.gameObject.name));
        string animating = string.Join(" ", scene.CanvasAnimators.Where(a => a.GetBool("Animate")).Select(a => a.gameObject.name));
        Transform player = scene.Player.transform;
        string freeRide = scene.Detection.FreeRideText.activeSelf ? " | \"" + scene.Detection.FreeRideText.GetComponent<UnityEngine.UI.Text>().text + "\"" : "";
        string shield = scene.Detection.Shield.activeSelf ? " | shield" : "";
        // A circle shows its number and side only while it is active and its ring is drawn;
        // otherwise it prints "-".
        string circles = string.Join(" ", Children(scene.Circles).Select(c =>
            c.gameObject.activeSelf && c.GetChild(0).GetComponent<MeshRenderer>().enabled ? c.GetChild(0).GetChild(0).GetComponent<TextMesh>().text + ":" + Side(c) : "-"));
        string coins = string.Join(" ", Children(scene.Coins).Select(c => c.gameObject.activeSelf ? Side(c) : "-"));
        string dots = string.Join(" ", Children(scene.Dots).Select(d => Rgb(d.GetComponent<SpriteRenderer>().color)));
        string graph = string.Join(" ", scene.Graph.Points.Select(p => Invariant($"{p.y:0.0}")));
        // Invariant keeps the decimal point a dot in every culture; the verbatim string's line
        // breaks become the screen's lines.
        return Invariant($@"state {Game_Controller.gameState} | shown {shown} | animating {animating} | fade {scene.Fade.alpha:0.00}
score {ui.ScoreText.text} | best {ui.BestScoreText.text} | coins {ui.CoinsGameText.text} | menu coins {ui.CoinsMenuText.text} | gameover {ui.GameoverText.text} best {ui.GameoverBestScoreText.text} | pause {ui.PauseScoreText.text}
ball {scene.Ball.result.percent:0.000} speed {scene.Ball.followSpeed:0.00} | fov {scene.Camera.fieldOfView:0.00} | engine {scene.Follower.engineSound.volume:0.00} pitch {scene.Follower.engineSound.pitch:0.00} | ambient {scene.Ambient.Binary.volume:0.00} {scene.Ambient.Heartbeat.volume:0.00}
road clip {scene.Road.clipFrom:0.000}-{scene.Road.clipTo:0.000} integrity {scene.Road.integrity:0} colour {Rgb(scene.RoadMaterial.GetColor("_MKGlowColor"))} | player {Rgb(scene.Player.GetComponent<MeshRenderer>().material.GetColor("_MKGlowColor"))} | enemy {Rgb(scene.Enemy.material.GetColor("_MKGlowColor"))} | obstacles offset {scene.Obstacles.maxRotationOffset.z:0} | spinner {scene.Spinner.localEulerAngles.z:0}
player goRight {scene.PlayerAnimator.GetInteger("goRight")} at ({player.localPosition.x:0.00}, {player.localPosition.y:0.00}, {player.localPosition.z:0.00}) {(scene.Player.GetComponent<MeshRenderer>().enabled ? "shown" : "hidden")}{freeRide}{shield}
circles {circles}
coins {coins}
dots {dots} | graph {graph}
");
    }

    /// <summary>
    /// Any z not above zero, 0 included, prints as "-90".
    /// </summary>
    static string Side(Transform t) => t.localEulerAngles.z > 0f ? "+90" : "-90";

    static string Rgb(Color c) => Invariant($"({c.r:0.00},{c.g:0.00},{c.b:0.00})");
}
