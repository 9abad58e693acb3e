// Stand-in for Unity's engine (UnityEngine): values, time, input, prefs, the player and loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 && this == (Vector3)other;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float distance = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (distance <= maxDistanceDelta || distance == 0) return target;
            float f = maxDistanceDelta / distance;
            return new Vector3(current.x + d.x * f, current.y + d.y * f, current.z + d.z * f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, LinuxPlayer, Android }

    public static class Application
    {
        public static bool runInBackground;
        public static int loadedLevel;
        public static string loadedLevelName;
        // Set by the host; Unity's player picks a folder of its own.
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-player");

        /// <summary>
        /// This is a fixed value: always LinuxPlayer, whatever system the host runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name, null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestLoad(name, operation);
            return operation;
        }

        public static void Quit()
        {
            // Only raises a flag for the host to read, and the frames go on, where Unity would
            // close the player.
            Engine.quitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        // Read from the player's folder on first use, and again when the host points it elsewhere.
        static Dictionary<string, object> Values()
        {
            if (values != null && loadedFrom == FilePath) return values;
            loadedFrom = FilePath;
            values = new Dictionary<string, object>();
            if (!File.Exists(loadedFrom)) return values;
            foreach (string[] p in File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).Where(p => p.Length == 3))
            {
                string key = Uri.UnescapeDataString(p[1]), text = Uri.UnescapeDataString(p[2]);
                values[key] = p[0] == "i" ? (object)int.Parse(text, CultureInfo.InvariantCulture)
                    : p[0] == "f" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
            }
            return values;
        }

        /// <summary>
        /// Each Set and DeleteAll rewrites the whole file at once, unlike Unity, which keeps
        /// changes in memory until PlayerPrefs.Save or quitting. This stub has no public Save.
        /// </summary>
        static void Set(string key, object value)
        {
            Values()[key] = value;
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values().TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        // No touch screen here: keys are held by the host.
        public static Touch[] touches { get { return new Touch[0]; } }

        public static int touchCount { get { return 0; } }

        /// <summary>
        /// A key name that Unity doesn't know answers false here, whereas Unity throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKey(string name)
        {
            return Engine.heldKeys.Contains(name.ToLowerInvariant());
        }

        public static bool GetKey(KeyCode key)
        {
            return GetKey(key.ToString());
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        /// <summary>
        /// These are fixed or host-derived answers: the machine name serves as the unique
        /// identifier, and the device is always a desktop named PC.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    /// <summary>Loads a file: URL at once; an http address is not served by the stand-in.</summary>
    public class WWW
    {
        public readonly string url;
        public readonly string error;
        public readonly bool isDone = true;
        byte[] bytes;

        public void Dispose() { bytes = null; }

        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://")) { error = "Only file URLs are loaded here"; return; }
            string path = url.Substring("file://".Length);
            while (path.StartsWith("//")) path = path.Substring(1);
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; }
        }

        /// <summary>Takes the image's size from a PNG header, and its name from the file.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            // The bytes are kept undecoded, so the texture gets no pixels. A file that isn't a PNG
            // keeps the texture's earlier size and format, where Unity would also decode a JPG.
            texture.data = bytes;
            texture.name = Path.GetFileName(url);
            if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                texture.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                texture.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
                texture.format = TextureFormat.RGBA32;
            }
        }
    }

    // Plain shells: this machine is no Android device, and Application.platform never answers Android.
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
    }
}
