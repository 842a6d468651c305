// 대역(stand-in): Unity의 값 타입, 에셋, Debug, Random, Application, Input, PlayerPrefs, Resources.
// 게임 스크립트가 부르는 멤버만 있다.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>
        /// Prints full float precision, whereas Unity rounds each component to a fixed number of
        /// decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // 에셋: 아트는 비어 있다.
    public class Sprite : Object { }
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) { return rng.Next(min, max); }
        /// <summary>
        /// Never returns max, since NextDouble is below 1, whereas Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, whatever machine runs the code, whereas Unity reports the platform it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        /// <summary>기기 언어는 현재 문화권을 따른다.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name.StartsWith("zh"))
                {
                    if (c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")) return SystemLanguage.ChineseTraditional;
                    return c.Name == "zh" ? SystemLanguage.Chinese : SystemLanguage.ChineseSimplified;
                }
                CultureInfo neutral = c.IsNeutralCulture ? c : c.Parent;
                return Enum.TryParse(neutral.EnglishName, out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
            }
        }
    }

    /// <summary>호스트가 한 프레임 동안 넣어 주는 입력: 키와 화면 터치.</summary>
    public static class Input
    {
        static readonly List<KeyCode> keys = new List<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static void PressKey(KeyCode key) { keys.Add(key); }
        public static void AddTouch() { touchList.Add(new Touch { phase = TouchPhase.Began }); }
        internal static void Clear() { keys.Clear(); touchList.Clear(); }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static Touch[] touches { get { return touchList.ToArray(); } }
    }

    /// <summary>키와 값을 파일(JSON)에 둔다. 파일 경로는 설정(Engine.NewScene의 인자, 또는 PLAYERPREFS_PATH).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> prefs = new Dictionary<string, string[]>();
        static string path;

        public static string DefaultPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-war", "playerprefs.json");
            }
        }

        internal static string FilePath { get { return path ?? DefaultPath; } }

        internal static void Open(string file)
        {
            path = file;
            prefs = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file))
                : new Dictionary<string, string[]>();
        }

        static string Get(string key, string type)
        {
            return prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { prefs[key] = new[] { "i", value.ToString(CultureInfo.InvariantCulture) }; }
        public static void SetFloat(string key, float value) { prefs[key] = new[] { "f", value.ToString("R", CultureInfo.InvariantCulture) }; }
        public static void SetString(string key, string value) { prefs[key] = new[] { "s", value }; }

        // Unity처럼 다른 타입으로 저장된 키는 기본값을 준다.
        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string v = Get(key, "f");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }

        public static void Save()
        {
            // Writes nothing until Open has set a path, so DefaultPath alone is never written,
            // whereas Unity's Save always stores the values.
            if (path == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Resources
    {
        /// <summary>게임 어셈블리 옆의 Resources/&lt;path&gt;.xml을 읽는다.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Ignores systemTypeInstance and looks only for .xml files, giving a TextAsset or
            // null. Unity loads an asset of the asked type from any resource file.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
        }

        /// <summary>
        /// Returns a new Font named after the file whatever type is asked, unlike Unity, which
        /// returns the built-in resource of that type.
        /// </summary>
        public static Object GetBuiltinResource(Type type, string path) { return new Font(Path.GetFileNameWithoutExtension(path)); }
    }
}
