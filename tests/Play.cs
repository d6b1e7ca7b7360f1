using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the example program for each test, driven by its own commands, with what it writes.
/// </summary>
public abstract class Play : IDisposable
{
    protected Scene scene;
    protected string screen;
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Restart();
    }

    // A new run of the program, with the scene's fields set as given before its first frame. The game's
    // static fields outlive a scene, as in the engine, so they are set back to what a new process has.
    protected void Restart(Action<Scene> setUp = null)
    {
        foreach (FieldInfo field in typeof(Game_Controller).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly))
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        Game_Controller.canPlay = true;
        Time.timeScale = 1f;
        scene = new Scene();
        setUp?.Invoke(scene);
        screen = Program.Start(scene);
    }

    // Gives the commands one by one, and the screen after the last.
    protected string Do(params string[] lines)
    {
        foreach (string line in lines)
            screen = Program.Command(scene, line);
        return screen;
    }

    // The wait command for these seconds, written as the program reads numbers, whatever the culture.
    protected string Wait(float seconds) => Do(FormattableString.Invariant($"wait {seconds}"));

    // The line of the last screen that starts with these words.
    protected string Line(string start) => screen.Split('\n').First(line => line.StartsWith(start));

    // The canvases that the last screen shows.
    protected string Shown() => Line("state").Split(" | ")[1].Substring("shown ".Length);

    public void Dispose() => Console.SetOut(console);
}
