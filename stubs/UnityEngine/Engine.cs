// Stand-in for Unity's engine: Time, Debug, SystemInfo, PlayerPrefs, Resources, TextAsset, Sprite,
// TouchPhase, Animator and ParticleSystem. Written from the project's calls, not from Unity's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>Simulated time, advanced by FrameLoop.Step.</summary>
    public static class Time
    {
        private static float scale = 1;
        internal static double timeD, unscaledTimeD;

        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>Multiplies the passing of scaled time; 0 freezes it.</summary>
        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0f, value);
        }

        internal static void Advance(float delta)
        {
            deltaTime = delta * scale;
            unscaledTimeD += delta;
            timeD += (double)delta * scale;
            frameCount++;
        }

        internal static void Reset()
        {
            timeD = unscaledTimeD = 0;
            deltaTime = 0;
            frameCount = 0;
            scale = 1;
        }
    }

    /// <summary>Writes each message as one line to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
    }

    /// <summary>Facts about this machine.</summary>
    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    /// <summary>Saved settings, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>Nothing to write: the store lives in memory.</summary>
        public static void Save()
        {
        }
    }

    /// <summary>Loads TextAssets from the Resources folder beside the program.</summary>
    public static class Resources
    {
        /// <summary>Resources/path.xml (or .txt, .json) as a TextAsset; null if missing or T is not a TextAsset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            foreach (string extension in new[] { ".xml", ".txt", ".json" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
                }
            }
            return null;
        }
    }

    /// <summary>Text loaded as an asset.</summary>
    public class TextAsset : Object
    {
        internal TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>An image reference; nothing is drawn, only its name is kept.</summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        /// <summary>The host's way to make a sprite (not Unity's signature): one that has a name.</summary>
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public enum TouchPhase
    {
    }

    /// <summary>The animator state that GetCurrentAnimatorStateInfo reports.</summary>
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash) => shortNameHash = hash;

        public int shortNameHash { get; }
    }

    /// <summary>An animator with no controller: keeps the bools and the state it is given; triggers are not kept.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string state = "";

        public void SetTrigger(string name)
        {
        }

        public void ResetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        /// <summary>Makes stateName the current state.</summary>
        public void Play(string stateName) => state = stateName ?? "";

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(StringToHash(state));

        /// <summary>A stable hash of the name (FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name ?? "")
            {
                hash = (hash ^ c) * 16777619;
            }
            return unchecked((int)hash);
        }
    }

    /// <summary>A particle effect that only keeps whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }
}
