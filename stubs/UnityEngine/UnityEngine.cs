// Stand-in for the Unity engine (UnityEngine), which can't run here: only the members the game's
// scripts call. The host program plays the engine's part: it makes the GameObjects, sets
// Time.deltaTime and runs a frame with GameObject.SendMessage("Update").
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class RectTransform : Transform
    {
    }

    public class GameObject
    {
        public string name;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        private readonly List<Component> m_Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Only the flag changes here, while Unity's SetActive also runs OnEnable or OnDisable on
        /// the components.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>Adds the component and runs its Awake at once, as the engine does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            m_Components.Add(component);
            // Only Awake runs here; Unity would also run OnEnable at this point and Start before
            // the first Update.
            Call(component, "Awake");
            return component;
        }

        /// <summary>Calls the named method, private or public, on every component that has it.</summary>
        public void SendMessage(string methodName)
        {
            // A component without the method is skipped in silence, whereas Unity's SendMessage by
            // default logs an error when no receiver is found.
            foreach (Component component in m_Components.ToArray())
            {
                Call(component, methodName);
            }
        }

        private static void Call(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class ScriptableObject
    {
    }

    public class Sprite
    {
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("[Audio] play " + clip.name + " at " + position);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color red { get { return new Color(1, 0, 0); } }

        public override string ToString()
        {
            return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public static class Time
    {
        private static readonly Stopwatch m_Clock = Stopwatch.StartNew();

        public static float realtimeSinceStartup { get { return (float)m_Clock.Elapsed.TotalSeconds; } }

        /// <summary>The frame's length, set by the host before it runs a frame.</summary>
        public static float deltaTime;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        /// <summary>The device's network, set by the host.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        English,
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Console.WriteLine("[Gizmos] wire sphere at " + center + " radius " + radius);
        }
    }

    /// <summary>Kept in PlayerPrefs.json beside the program; Save writes it, the next start reads it back.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private static readonly string m_File = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static Store m_Store = File.Exists(m_File) ? JsonUtility.FromJson<Store>(File.ReadAllText(m_File)) : new Store();

        public static void SetInt(string key, int value)
        {
            m_Store.Strings.Remove(key);
            m_Store.Ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return m_Store.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            m_Store.Ints.Remove(key);
            m_Store.Strings[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return m_Store.Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return m_Store.Ints.ContainsKey(key) || m_Store.Strings.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            m_Store = new Store();
        }

        /// <summary>
        /// Nothing reaches the file without Save, whereas Unity also writes PlayerPrefs to disk
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(m_File, JsonUtility.ToJson(m_Store));
        }
    }

    /// <summary>Reads Resources/path.json beside the program (the stand-in's asset format), once a path.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, object> m_Loaded = new Dictionary<string, object>();

        public static T Load<T>(string path) where T : class
        {
            object asset;
            if (!m_Loaded.TryGetValue(path, out asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                asset = File.Exists(file) ? JsonUtility.FromJson<T>(File.ReadAllText(file)) : null;
                m_Loaded[path] = asset;
            }
            return asset as T;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Enums are written as names and dictionaries are kept, unlike Unity's JsonUtility, which
        /// writes enums as numbers and skips dictionaries.
        /// </summary>
        private static readonly JsonSerializerOptions m_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), m_Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, m_Options);
        }
    }

    public class LocalUser
    {
        public bool authenticated;
    }

    /// <summary>The platform's leaderboard service: nobody is signed in until the host says so.</summary>
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        /// <summary>
        /// The callback is never called here, while Unity's ReportScore reports success or failure
        /// through it.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[Social] report score " + score + " to " + board);
        }
    }
}
