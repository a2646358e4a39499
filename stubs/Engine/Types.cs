// Stand-in for the Unity engine's value types, components and services (UnityEngine, UnityEngine.SceneManagement):
// only the members the game's scripts call. PlayerPrefs persist in one JSON file under persistentDataPath, which the
// setting GAME_DATA_PATH picks; JsonUtility hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;
    }

    public class Collider : Component { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            // Unity gives a fixed folder for each platform; this stub uses GAME_DATA_PATH, or else
            // a GameData folder under the temp path.
            get { return Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "GameData"); }
        }
    }

    public static class PlayerPrefs
    {
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>
        /// Every read loads the whole JSON file and every write saves it at once, whereas Unity
        /// keeps prefs in memory and writes them on Save or on quit.
        /// </summary>
        static Dictionary<string, string> Load()
        {
            return File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static string GetString(string key) => Load().TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value;
            Save(values);
        }

        public static void DeleteKey(string key)
        {
            Dictionary<string, string> values = Load();
            values.Remove(key);
            Save(values);
        }

        public static void DeleteAll() { Save(new Dictionary<string, string>()); }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// LoadSceneAsync only logs the name here; Unity's version loads the scene and returns an
    /// AsyncOperation.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>No scenes exist here: prints the name asked for.</summary>
        public static void LoadSceneAsync(string sceneName) { Debug.Log("LoadSceneAsync: " + sceneName); }
    }
}
