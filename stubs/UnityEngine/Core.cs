// Stand-in for the Unity engine: Time (driven by the host's frames), Debug (to the console),
// Application, Screen, Input, PlayerPrefs (in memory) and JsonUtility (over System.Text.Json).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Time
    {
        static readonly Stopwatch realClock = Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)SpedUp(realClock.Elapsed.TotalSeconds);

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = 0; frameCount = 0; speed = 1; }
    }

    public static partial class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Only the exception's type and message are printed here, without the stack trace that
        /// Unity's console shows.
        /// </summary>
        public static void LogException(Exception exception)
        {
            Logged.Add(exception);
            Console.WriteLine($"Exception: {exception.GetType().Name}: {exception.Message}");
        }
        /// <summary>The exceptions logged so far, newest last, as the engine's console keeps them.</summary>
        public static readonly List<Exception> Logged = new List<Exception>();
    }

    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public static partial class Application
    {
        /// <summary>
        /// This is always true here, while Unity reports false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// This can be set in this stub, unlike Unity, where platform and identifier are read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string productName { get; set; } = "Game";
        public static string identifier { get; set; } = "com.example.game";
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, AutoRotation = 5 }

    public static partial class Screen
    {
        /// <summary>
        /// Width and height can be set here, but in Unity they are read-only and report the real
        /// screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.AutoRotation;
        public static bool autorotateToPortrait { get; set; } = true;
    }

    public static partial class Input
    {
        /// <summary>Set by the host's pointer commands.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static partial class PlayerPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        public static void SetString(string key, string value) => store[key] = value;
    }

    public static partial class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
    }
}
