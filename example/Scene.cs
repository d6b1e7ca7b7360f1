/*
 * Builds a fresh scene for the host: it empties the engine's object list, then creates each object
 * with its components and fills their inspector fields. It keeps the references that Program reads
 * and drives. The engine runs scripts in the order their objects were created, so the order of the
 * steps sets the order of each frame's Start and Update calls. Only NextCircle changes after
 * construction, through Program's gate contacts.
 */
using System;
using System.Linq;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds in code, on a fresh scene, the objects that the game's scripts expect and wires their
/// inspector fields, as the game's scene would. The values are chosen so that each job shows within
/// seconds.
/// </summary>
public class Scene
{
    /// <summary>
    /// Set once in the constructor; Program reads through these and never replaces them.
    /// </summary>
    public readonly Game_Controller Controller;
    public readonly CanvasGroup Fade;
    public readonly Animator[] CanvasAnimators;
    public readonly TubeGenerator Road;
    public readonly Material RoadMaterial;
    public readonly SplineFollower Ball;
    public readonly Follower_Behavior Follower;
    public readonly GameObject Player;
    public readonly Animator PlayerAnimator;
    public readonly Player_Detection Detection;
    public readonly ObjectController Obstacles;
    public readonly Transform Circles;
    public readonly Transform Coins;
    public readonly Collider Powerup;
    public readonly Collider LapTrigger;
    public readonly MeshRenderer Enemy;
    public readonly Transform Spinner;
    public readonly Camera Camera;
    public readonly Sounds_Manager Ambient;
    public readonly Transform Dots;
    public readonly UILineRenderer Graph;
    //! The circle whose gate the player passes next.
    public int NextCircle;

    public Scene()
    {
        // Must come first: each new GameObject adds itself to the engine's list, so clearing later
        // would drop this scene's own objects.
        Engine.Clear();

        // The UI comes first, so a crash reported to its controller is handled in the same frame.
        Controller = Add<Game_Controller>("UI");
        // GAME is built without an Animator, so CanvasAnimators holds only the three animated
        // canvases, in MENU, PAUSE, GAMEOVER order.
        Controller.MENU = Canvas("MENU", true);
        Controller.GAME = Canvas("GAME", false);
        Controller.GAMEOVER = Canvas("GAMEOVER", true);
        Controller.PAUSE = Canvas("PAUSE", true);
        CanvasAnimators = new[] { Controller.MENU, Controller.PAUSE, Controller.GAMEOVER }.Select(c => c.GetComponent<Animator>()).ToArray();
        // Each text is a top-level object of its own; Screen reads them through the controller's
        // fields.
        Controller.ScoreText = Add<Text>("ScoreText");
        Controller.BestScoreText = Add<Text>("BestScoreText");
        Controller.GameoverText = Add<Text>("GameoverText");
        Controller.GameoverBestScoreText = Add<Text>("GameoverBestScoreText");
        Controller.CoinsMenuText = Add<Text>("CoinsMenuText");
        Controller.CoinsGameText = Add<Text>("CoinsGameText");
        Controller.PauseScoreText = Add<Text>("PauseScoreText");
        Controller.iOSRateLink = "https://example.com/rate/ios";
        Controller.androidRateLink = "https://example.com/rate/android";
        Controller.facebookLink = "https://example.com/page";
        Controller.leaderboardID = "BEST_SCORE";

        Fade fade = Add<Fade>("Fade");
        // The one CanvasGroup on the Fade object is both the script's imageToFade and the scene's
        // Fade, so Screen prints the alpha that the script changes.
        Fade = fade.imageToFade = fade.gameObject.AddComponent<CanvasGroup>();
        fade.step = 0.05f;

        // The road falls and climbs twice around a closed loop.
        SplineComputer spline = Add<SplineComputer>("Road");
        // Points sit 15 degrees apart on a circle of radius 40; the height -8·sin(2θ) runs two
        // full cycles. For i = 3, θ = π/4, giving about (28.28, -8, 28.28).
        spline.points = new Vector3[24];
        for (int i = 0; i < spline.points.Length; i++)
        {
            float angle = 2f * Mathf.PI * i / spline.points.Length;
            spline.points[i] = new Vector3(40f * MathF.Cos(angle), -8f * Mathf.Sin(2f * angle), 40f * Mathf.Sin(angle));
        }
        Road = spline.gameObject.AddComponent<TubeGenerator>();
        // Renderer.material returns the same instance on each access, so RoadMaterial sees what
        // the scripts set on the road's renderer.
        RoadMaterial = spline.gameObject.AddComponent<MeshRenderer>().material;
        RoadMaterial.SetColor("_MKGlowColor", new Color(1f, 1f, 1f));
        Tunnel_Color colors = spline.gameObject.AddComponent<Tunnel_Color>();
        colors.LerpColors = new[] { new Color(1f, 0f, 0.5f), new Color(0f, 0.8f, 1f), new Color(1f, 0.8f, 0f) };
        colors.changeColorAfter = 3f;
        Tunnel_Opening opening = spline.gameObject.AddComponent<Tunnel_Opening>();
        opening.scoreToOpen = 5;
        opening.step = 10f;
        opening.OpeningSound = Add<AudioSource>("OpeningSound");

        Ball = Add<SplineFollower>("Ball");
        Ball.spline = spline;
        Follower = Ball.gameObject.AddComponent<Follower_Behavior>();
        Follower.minimumSpeed = 10f;
        Follower.maximumSpeed = 20f;
        Follower.lerpTime = 0.2f;
        Follower.TG = Road;
        Follower.engineSound = Add<AudioSource>("EngineSound");
        Follower.pitchCoef = 0.1f;

        // Player is a child of Ball, so it is active in the hierarchy only while Ball is.
        Player = Add<MeshRenderer>("Player", Ball.transform).gameObject;
        Player.AddComponent<SphereCollider>();
        // The Animator starts with no values, so goRight reads 0 until a script sets it.
        PlayerAnimator = Player.AddComponent<Animator>();
        Player_Controller controls = Player.AddComponent<Player_Controller>();
        controls.MoveSound = Add<AudioSource>("MoveSound");
        controls.moveCoefficient = 2f;
        Detection = Player.AddComponent<Player_Detection>();
        Detection.initialPosition = new Vector3(0f, -2f, 0f);
        Detection.lerpTime = 0.2f;
        Detection.ExplodePS = Add<ParticleSystem>("Explosion");
        Detection.ExplodePS.main.duration = 1f;
        Detection.explodeSound = Add<AudioSource>("ExplodeSound");
        Detection.duration = 5f;
        Detection.FreeRideText = Add<Text>("FreeRideText").gameObject;
        // Starts inactive; Screen prints its text only while it is active.
        Detection.FreeRideText.SetActive(false);
        Detection.Shield = Add<MeshRenderer>("Shield", Player.transform).gameObject;
        Player.AddComponent<Lap_Management>();

        // Each circle: its ring (child 0) holding its number, and its gate (child 1).
        Obstacles = Add<ObjectController>("Circles");
        Obstacles.maxRotationOffset = new Vector3(0f, 0f, 90f);
        Circles = Obstacles.transform;
        // Program relies on these child indexes: ring at 0 with its number at 0 below it, gate at
        // 1.
        for (int i = 0; i < 10; i++)
        {
            // A bare GameObject is enough for the circle, since it registers itself with the
            // engine without a component.
            Transform circle = new GameObject("Circle").transform;
            circle.SetParent(Circles);
            Add<MeshRenderer>("Ring", circle).gameObject.AddComponent<MeshCollider>();
            // The number goes under the ring just added, which is why the ring must be created
            // first.
            Add<MeshRenderer>("Number", circle.GetChild(0)).gameObject.AddComponent<TextMesh>();
            Add<BoxCollider>("Gate", circle).tag = "Gate";
        }
        Manage_Children_Objects circlesManager = Circles.gameObject.AddComponent<Manage_Children_Objects>();
        circlesManager.indexesToDisable = new[] { 4 };
        Rotate_Object_Controller rotation = Circles.gameObject.AddComponent<Rotate_Object_Controller>();
        rotation.scoreToEnableRotation = 3;
        rotation.rotationSpeed = 2f;
        rotation.durationON = 2f;
        rotation.durationOFF = 1f;

        // Coin_Placement's Start activates these four coins and turns each to a random 90 or -90
        // degrees on z.
        Coins = Add<Coin_Placement>("Coins").transform;
        for (int i = 0; i < 4; i++)
            Add<SphereCollider>("Coin", Coins).tag = "Coin";
        Powerup = Add<SphereCollider>("Powerup");
        Powerup.tag = "Powerup";
        LapTrigger = Add<BoxCollider>("LapTrigger");
        LapTrigger.tag = "LapTrigger";

        Enemy = Add<MeshRenderer>("Enemy");
        Enemy.gameObject.AddComponent<Enemy_Color>();
        Add<MeshRenderer>("Enemy").gameObject.AddComponent<Enemy_Color>();
        Rotate spin = Add<Rotate>("Spinner");
        spin.enabled = true;
        spin.Angles = new Vector3(0f, 0f, 3f);
        Spinner = spin.transform;

        Camera = Add<Camera>("Camera");
        // The tag lets Camera.main find this camera.
        Camera.tag = "MainCamera";
        Camera_Management zoom = Camera.gameObject.AddComponent<Camera_Management>();
        zoom.SphereFollower = Ball;
        zoom.fovCoef = 0.5f;
        zoom.lerpTime = 0.1f;

        Graph = Add<UILineRenderer>("Graph");
        // Six points at x = 0, 20, …, 100, all at height 0 to start.
        Graph.Points = new Vector2[6];
        for (int i = 0; i < Graph.Points.Length; i++)
            Graph.Points[i] = new Vector2(i * 20f, 0f);
        Graph_Anim graphAnimation = Graph.gameObject.AddComponent<Graph_Anim>();
        graphAnimation.minMagnitude = 5;
        graphAnimation.maxMagnitude = 20;
        graphAnimation.minFrequence = 2f;
        graphAnimation.maxFrequence = 6f;

        Color_Circles_Manager dots = Add<Color_Circles_Manager>("Dots");
        dots.Colors = new[] { new Color(1f, 0f, 0.5f), new Color(0f, 0.8f, 1f), new Color(1f, 0.8f, 0f) };
        Dots = dots.transform;
        for (int i = 0; i < 5; i++)
            Add<SpriteRenderer>("Dot", Dots);

        Ambient = Add<Sounds_Manager>("Ambient");
        Ambient.Binary = Add<AudioSource>("Binary");
        Ambient.Heartbeat = Add<AudioSource>("Heartbeat");
        Ambient.lerpTime = 0.05f;
    }

    /// <summary>
    /// A null parent leaves the object at the top level; the new object joins the engine's list
    /// before its component is added.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// An animated canvas also gets an Animator and a UI_Animation_Trigger told its name; every
    /// CanvasGroup starts at alpha 1.
    /// </summary>
    static CanvasGroup Canvas(string name, bool animated)
    {
        CanvasGroup group = Add<CanvasGroup>(name);
        if (animated)
        {
            group.gameObject.AddComponent<Animator>();
            group.gameObject.AddComponent<UI_Animation_Trigger>().canvas = name;
        }
        return group;
    }
}
