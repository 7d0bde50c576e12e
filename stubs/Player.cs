// Stand-in for Unity's player services: Time, Input, PlayerPrefs (kept in a file by Save),
// Application, Screen, Debug, SceneManager and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)EngineHost.time; }
        }

        public static float deltaTime
        {
            get { return EngineHost.deltaTime; }
        }

        public static float timeScale
        {
            get { return EngineHost.timeScale; }
            set { EngineHost.timeScale = value; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        U = 117
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && EngineHost.keyDown == key;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('=');
                    if (parts.Length == 2 && int.TryParse(parts[1], out int value))
                    {
                        values[parts[0]] = value;
                    }
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }
    }

    public static class Application
    {
        // Set by the host, as Unity's player settings would.
        public static string companyName { get; set; }
        public static string productName { get; set; }
        public static string bundleIdentifier { get; set; }

        /// <summary>
        /// Unlike Unity, which opens the URL in the browser or the system handler, this stub only
        /// prints it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These have public setters here so the host can set them; in Unity they are read-only and
        /// report the real screen size.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The load happens at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestLoad(sceneName);
        }

        /// <summary>
        /// Unlike Unity, which returns an AsyncOperation to track the load, this returns nothing
        /// and requests the load exactly as LoadScene does.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            EngineHost.RequestLoad(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
