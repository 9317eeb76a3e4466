// Stand-in for the Unity engine (UnityEngine services): Debug, Application, PlayerPrefs, Resources, JsonUtility,
// RemoteSettings, WWW, assets (TextAsset, Sprite, Texture2D, Material), Screen and the Social sign-in (never signed in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Messages go only to the EngineHost.log delegate and are dropped when it is null, unlike
        /// Unity, which writes them to its console and log.
        /// </summary>
        static void Out(string s) { if (EngineHost.log != null) EngineHost.log(s); }
        public static void Log(object message) { Out(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Out("Error: " + message); }
        public static void LogException(Exception e)
        {
            var at = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Out("Exception: " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// This stub is fixed at English unless code assigns the field, unlike Unity, which reports
        /// the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string lastOpenedURL;
        public static bool quitRequested;
        public static string persistentDataPath
        {
            get
            {
                // The path comes from GAME_DATA_DIR, or else a game-data folder under the system
                // temp path, and the folder is created on every read; Unity gives a fixed folder
                // for each platform.
                var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(d);
                return d;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        /// <summary>
        /// This stub only records and logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// This stub only sets quitRequested, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1080 by 1920, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class PlayerPrefs
    {
        static JObject data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static JObject D
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
                return data;
            }
        }
        internal static void Reload() { data = null; }
        public static void Save() { File.WriteAllText(FilePath, D.ToString()); }
        public static bool HasKey(string key) { return D[key] != null; }
        public static void DeleteKey(string key) { D.Remove(key); Save(); }
        public static void DeleteAll() { D.RemoveAll(); Save(); }
        /// <summary>
        /// Each setter here rewrites the whole JSON file at once, unlike Unity, which keeps changes
        /// in memory until Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { D[key] = value; Save(); }
        public static void SetString(string key, string value) { D[key] = value ?? ""; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { var t = D[key]; return t != null && t.Type == JTokenType.Integer ? (int)t : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { var t = D[key]; return t != null && t.Type == JTokenType.String ? (string)t : defaultValue; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public bool LoadImage(byte[] data)
        {
            // Pixels are never decoded: only a PNG header's size is read, and any non-empty data
            // returns true, unlike Unity, which returns false for data it cannot load.
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static string FindFile(string rel)
        {
            var full = Path.Combine(Root, rel);
            if (File.Exists(full)) return full;
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (!f.EndsWith(".meta")) return f;
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object o;
            if (cache.TryGetValue(key, out o)) return o;
            // Files are read from a Resources folder beside the binary and cached by type and
            // path. A GameObject always loads as null, and a Sprite as an empty 1 by 1 rect,
            // unlike Unity's built assets.
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                var f = FindFile(path);
                if (f == null) return null;
                o = new TextAsset(File.ReadAllText(f));
            }
            else if (systemTypeInstance == typeof(Sprite)) o = new Sprite { rect = new Rect(0, 0, 1, 1) };
            else if (systemTypeInstance == typeof(GameObject)) return null;
            else o = (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = Path.GetFileName(path);
            cache[key] = o;
            return o;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public static class JsonUtility
    {
        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var l = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    var own = new List<MemberInfo>();
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) own.Add(f);
                    l.InsertRange(0, own);
                }
                return l;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true; p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
    }

    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        /// <summary>
        /// This event is never raised: values come from the REMOTE_CONFIG_FILE file, not from
        /// Unity's server.
        /// </summary>
        public static event UpdatedEventHandler Updated;
        static Dictionary<string, string> values;
        static Dictionary<string, string> V
        {
            get
            {
                if (values != null) return values;
                var f = ConfigFile;
                values = !string.IsNullOrEmpty(f) && File.Exists(f) ? ReadConfig(f) : new Dictionary<string, string>();
                return values;
            }
        }
        // The flat {"key": "value"} JSON file named by REMOTE_CONFIG_FILE, served by this and by Firebase Remote Config.
        internal static string ConfigFile { get { return Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE"); } }
        internal static Dictionary<string, string> ReadConfig(string file)
        {
            var d = new Dictionary<string, string>();
            foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
                d[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None);
            return d;
        }
        internal static void Reload() { values = null; Updated = null; }
        public static string[] GetKeys() { return new List<string>(V.Keys).ToArray(); }
        public static string GetString(string key, string defaultValue = "") { string v; return V.TryGetValue(key, out v) ? v : defaultValue; }
    }

    public class WWW
    {
        /// <summary>
        /// The constructor reads a local file at once and never downloads; a URL that is not a
        /// local file leaves error set and bytes null.
        /// </summary>
        public WWW(string url)
        {
            int i = url.IndexOf("!assets/");
            string path = i >= 0 ? Path.Combine(Resources.Root, url.Substring(i + 8)) : url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "file not found: " + url;
        }
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
    }

    public static class Social
    {
        static SocialPlatforms.ILocalUser user = new SocialPlatforms.LocalUserStandIn();
        public static SocialPlatforms.ILocalUser localUser { get { return user; } }
        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string id { get; }
    }

    internal class LocalUserStandIn : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        public bool authenticated { get { return false; } }
        public string id { get { return "0"; } }
    }
}
