// Stand-in for Unity's engine, written for this project: not Unity's code.
// Time, input, 2D physics, sound, rendering, saved preferences and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { Space, Escape, I, Z, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);

        /// <summary>Only the horizontal axis, from the arrow keys.</summary>
        public static float GetAxisRaw(string axisName) =>
            axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f) : 0f;
    }

    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>A name not met before takes the next free layer.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a layer name not set up in the project. This stub adds any new
            // name instead, so it never fails.
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    /// <summary>A circle about its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider is not null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D nearest = default;
            float nearestAlong = float.MaxValue;
            foreach (Collider2D c in Engine.Hits(layerMask))
            {
                Vector2 centre = c.transform.position;
                float along = Mathf.Clamp(Vector2.Dot(centre - origin, d), 0f, distance);
                // The circle whose centre lies least far along the ray wins. Unity picks the
                // nearest point where the ray enters a collider.
                if (Vector2.Distance(origin + d * along, centre) <= c.radius && along < nearestAlong)
                {
                    nearestAlong = along;
                    nearest.collider = c;
                }
            }
            return nearest;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.Hits(layerMask).Where(c => Vector2.Distance(c.transform.position, point) < radius + c.radius).ToArray();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays nothing aloud: it is playing for its clip's length after Play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float playingUntil = float.MinValue;

        public void Play() => playingUntil = Time.time + (clip ? clip.length : 0f);
        public bool isPlaying => Time.time < playingUntil;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Behaviour
    {
        public HashSet<string> Triggers { get; } = new HashSet<string>();
        /// <summary>
        /// Triggers stay in this set for good. Unity clears a trigger once a transition consumes
        /// it.
        /// </summary>
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting and the process goes on, where Unity's player would close.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>Kept in a small file in the working folder.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            // Each change rewrites the whole file. Unity keeps changes in memory until
            // PlayerPrefs.Save or until the application quits.
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scene asked for replaces the current one at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            int index = Engine.Scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            LoadScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.Scenes.Count)
                throw new ArgumentException("Scene " + sceneBuildIndex + " is not in the build");
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is taken and true is always returned. Unity returns false for a name that
            // is not an exposed parameter.
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
