// Stand-in for Unity's UnityEngine.Time, Screen, Application, Debug, UnityException and the platform enums (engine host program; not rebuilt, plain working replacement).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>The settings (environment variables, see the README), read once after each Host.Reset.</summary>
    internal static class Settings
    {
        internal static string Get(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }
    }

    /// <summary>Fixed frame step of 1/60 s; time starts at 0 after Host.Reset.</summary>
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static int frames;
        /// <summary>
        /// The scale has no public setter here and Reset puts it back to 1, so time and deltaTime
        /// always equal their unscaled forms; Unity lets scripts change it through Time.timeScale.
        /// </summary>
        static float scale = 1f;

        internal static void Reset() { now = 0; unscaledNow = 0; frames = 0; scale = 1f; }
        internal static void Advance()
        {
            if (frames > 0) { now += Engine.FrameStep * scale; unscaledNow += Engine.FrameStep; }
            frames++;
        }

        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float deltaTime { get { return Engine.FrameStep * scale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
        public static int frameCount { get { return frames; } }
    }

    /// <summary>Size from UNITY_SCREEN ("WIDTHxHEIGHT", default 1920x1080), dpi from UNITY_DPI (320).</summary>
    public static class Screen
    {
        static int w, h;
        static float dpiValue;
        static bool full = true;

        internal static void Reset() { w = 0; full = true; }
        static void Read()
        {
            if (w > 0) return;
            string[] size = Settings.Get("UNITY_SCREEN", "1920x1080").ToLowerInvariant().Split('x');
            w = int.Parse(size[0].Trim(), CultureInfo.InvariantCulture);
            h = int.Parse(size[1].Trim(), CultureInfo.InvariantCulture);
            dpiValue = float.Parse(Settings.Get("UNITY_DPI", "320"), CultureInfo.InvariantCulture);
        }

        public static int width { get { Read(); return w; } }
        public static int height { get { Read(); return h; } }
        public static float dpi { get { Read(); return dpiValue; } }
        public static bool fullScreen { get { return full; } set { full = value; } }
    }

    /// <summary>
    /// Only nine of Unity's platforms are listed, each with Unity's number. A UNITY_PLATFORM value
    /// that names none of them makes Application.platform throw, since Enum.Parse fails on an
    /// unknown name.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    /// <summary>Unity's member names (LanguageController lowercases them).</summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    /// <summary>
    /// Unity also has ReachableViaCarrierDataNetwork between these two, so
    /// ReachableViaLocalAreaNetwork is 1 here but 2 in Unity. Casts to int or stored numbers will
    /// not line up.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Settings.Get("UNITY_PLATFORM", "Android"), true); }
        }
        public static string identifier { get { return Settings.Get("UNITY_IDENTIFIER", "com.example.hiddenobject"); } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                return Enum.TryParse(Settings.Get("UNITY_LANGUAGE", "English"), true, out lang) ? lang : SystemLanguage.Unknown;
            }
        }
        public static NetworkReachability internetReachability
        {
            get { return Settings.Get("UNITY_INTERNET", "1") == "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        /// <summary>
        /// Unity points dataPath at the game's data folder, which is the Assets folder in the
        /// editor. Here it is the program's base directory with any trailing slash or backslash
        /// removed.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>Prints "[OpenURL] url" on stdout.</summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

        /// <summary>Sends OnApplicationQuit to the scripts and prints "[Quit]"; Host.QuitRequested
        /// tells the host program to stop.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
                if (!mb.destroyed && !mb.go.asset && mb.go.activeInHierarchy) Engine.Send(mb, "OnApplicationQuit");
            Console.WriteLine("[Quit]");
            Host.QuitRequested = true;
        }
    }

    /// <summary>Lines go to the file named by UNITY_LOG (none: dropped); exceptions also to stderr.</summary>
    public static class Debug
    {
        public static bool isDebugBuild { get { return Settings.Get("UNITY_DEBUG_BUILD", "0") == "1"; } }

        static void Write(string kind, object message)
        {
            string path = Settings.Get("UNITY_LOG", null);
            if (path == null) return;
            try { File.AppendAllText(path, "[" + kind + "] " + message + Environment.NewLine); }
            catch (IOException) { }
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        /// <summary>
        /// The context is ignored here. In Unity it only picks the object that the console entry
        /// links to.
        /// </summary>
        public static void LogException(Exception exception, Object context)
        {
            Write("Exception", exception);
            Console.Error.WriteLine("[Exception] " + exception);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
