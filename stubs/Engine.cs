// Stand-in for the Unity engine; not part of the game. The host's frame loop and the engine's
// static services that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each frame advances time by this fixed step, so Time.deltaTime is always 0.02 here,
        /// unlike Unity, where it follows the real frame time.
        /// </summary>
        public static float frameStep = 0.02f;
        public static bool quit;
        public static string sceneName;
        // The host builds the named scene: creates its objects with every field set.
        public static Action<string> buildScene;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static double time;
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.Kill();
            invokes.Clear();
            time = 0;
            quit = false;
            sceneName = null;
            PlayerPrefs.values.Clear();
        }

        public static void Load(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep) go.Kill();
            }
            sceneName = name;
            loading = true;
            buildScene(name);
            loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null) go.Refresh();
            }
        }

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / frameStep); frame > 0 && !quit; frame--) Step();
        }

        public static void Step()
        {
            time += frameStep;
            foreach (var call in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                invokes.Remove(call);
                if (call.owner == null) continue;
                if (!call.owner.Send(call.method))
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
            }
            List<MonoBehaviour> live = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(m => m.enabledNow).ToList();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.enabledNow && !mb.started)
                {
                    mb.started = true;
                    mb.Send("Start");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.enabledNow) mb.Send("Update");
            }
            foreach (MonoBehaviour mb in live) mb.StepRoutines();
            foreach (Animation anim in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Animation>().ToList())
            {
                anim.Advance(frameStep);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => EngineHost.frameStep;
    }

    public static class Application
    {
        public static void Quit() => EngineHost.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// The values live only in memory and Reset clears them, unlike Unity, which keeps them
        /// across runs.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();
        /// <summary>
        /// Max is never returned here, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }
}
