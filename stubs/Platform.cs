// Stand-ins for the game engine's platform services (UnityEngine): saved preferences, kept in
// playerprefs.txt in the working folder, a key=value line each; the browser, whose OpenURL writes
// "open: <url>" to standard output; and the log, which goes to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";

        static Dictionary<string, int> Read() =>
            File.Exists(FileName)
                ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
                : new Dictionary<string, int>();

        static void Write(Dictionary<string, int> prefs) => File.WriteAllLines(FileName, prefs.Select(pair => pair.Key + "=" + pair.Value));

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        // 0 for a key that was never saved.
        public static int GetInt(string key) => Read().GetValueOrDefault(key);

        public static void DeleteAll() => Write(new Dictionary<string, int>());
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}
