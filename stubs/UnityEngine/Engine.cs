// Stand-in for the rest of the Unity engine the game uses: PlayerPrefs (a file in the working
// directory), Resources (files beside the program), audio (no device: what plays is logged),
// Animator (parameters kept, nothing animated), renderers, colliders, Input (set by the host),
// Application, Debug, the inspector attributes and text enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string path = "PlayerPrefs.txt";
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(path)) return values;
                // The file is read once, on first use, and written back only by Save; Unity also
                // saves PlayerPrefs when the application quits, which this stub never does.
                foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split(new[] { '\t' }, 3)).Where(p => p.Length == 3))
                    values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
                return values;
            }
        }

        public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static float GetFloat(string key) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : 0; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void DeleteAll() { values = new Dictionary<string, object>(); }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(kv => (kv.Value is int ? "int" : "float")
                + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>The file under Resources/ beside the program with this path and any extension.</summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.EndsWith(".wav")) return new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        private float offset;
        private double startedAt;

        public AudioClip clip;
        public float volume = 1;
        public bool mute, ignoreListenerVolume, ignoreListenerPause;
        public bool isPlaying { get; private set; }

        /// <summary>Advances with the player loop while playing.</summary>
        public float time
        {
            // With no clip length, time keeps growing and isPlaying stays true until Stop, whereas
            // Unity stops a non-looping source at the end of its clip.
            get { return isPlaying ? offset + (float)(PlayerLoop.time - startedAt) : offset; }
            set { offset = value; startedAt = PlayerLoop.time; }
        }

        /// <summary>The loudness this source is heard at, after mute, pause and the listener's volume.</summary>
        public float heardVolume
        {
            get
            {
                if (mute || (AudioListener.pause && !ignoreListenerPause)) return 0;
                // Unity's AudioSource has no such property; the stub works it out so that
                // PlayOneShot can log how loud a sound would be heard.
                return volume * (ignoreListenerVolume ? 1 : AudioListener.volume);
            }
        }

        public void Play()
        {
            time = 0;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayerLoop.Say("sound: " + (clip == null ? "(none)" : clip.name) + " at volume " + heardVolume.ToString("0.##", CultureInfo.InvariantCulture));
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
        /// <summary>
        /// The trigger stays true until it is set again, while Unity resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class Sprite : Object { }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Canvas : Behaviour { }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Touches and keys of the current frame; the host sets them, the loop clears them.</summary>
    public static class Input
    {
        private static readonly List<KeyCode> keysDown = new List<KeyCode>();

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static void Feed(params Touch[] frameTouches) { touches = frameTouches; }
        public static void Press(KeyCode key) { keysDown.Add(key); }

        internal static void Clear()
        {
            touches = new Touch[0];
            keysDown.Clear();
        }
    }

    public enum SystemLanguage
    {
        Arabic, ChineseSimplified, ChineseTraditional, English, French, German, Italian, Japanese,
        Korean, Portuguese, Russian, Spanish, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Fixed in this stub; Unity takes the version from the player settings.
        /// </summary>
        public static string version = "1.0";

        /// <summary>Taken from the current UI culture, so LANG=ru_RU.UTF-8 gives Russian.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ar": return SystemLanguage.Arabic;
                    case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) { PlayerLoop.Say("open URL: " + url); }

        public static void Quit()
        {
            PlayerLoop.Say("quit");
            // Only logs and sets PlayerLoop.quit, while Unity's Quit closes the running player.
            PlayerLoop.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { PlayerLoop.Say("log: " + message); }
        public static void LogWarning(object message) { PlayerLoop.Say("warning: " + message); }
        public static void LogError(object message) { PlayerLoop.Say("error: " + message); }
        public static void LogException(Exception exception) { PlayerLoop.Say("exception: " + exception); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
}
