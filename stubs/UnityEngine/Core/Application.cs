// Plain stand-in for the Unity engine (UnityEngine): Debug, Application, their enums and the attributes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        [ThreadStatic] static bool inHandler;

        internal static void Write(LogType type, string message, string stackTrace, string console = null)
        {
            string prefix = type == LogType.Log || type == LogType.Exception ? "" : type + ": ";
            Console.WriteLine(prefix + (console ?? message));
            if (inHandler) return;
            inHandler = true;
            try { Application.RaiseLog(message, stackTrace, type); }
            catch (Exception e) { Console.WriteLine("Exception in logMessageReceived: " + e); }
            finally { inHandler = false; }
        }

        static string S(object o) { return o == null ? "Null" : o.ToString(); }
        public static void Log(object message) { Write(LogType.Log, S(message), ""); }
        /// <summary>
        /// The context object is ignored here; in Unity it is the object that the console entry
        /// links to and highlights.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, S(message), ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, S(message), Environment.StackTrace); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", e.ToString()); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", Environment.StackTrace); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, S(message), Environment.StackTrace); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) { var h = logMessageReceived; if (h != null) h(c, s, t); }
        internal static void ClearLogListeners() { logMessageReceived = null; }

        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed values here: isEditor is always false and platform always LinuxPlayer, whatever
        /// machine runs the code; Unity reports where the player really runs.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string persistentDataPath
        {
            get
            {
                // The UNITY_PERSISTENT_DATA_PATH variable is read only here; Unity has no such
                // override and always uses the player's own layout, under the user's home on
                // Linux.
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
                Directory.CreateDirectory(p);
                return p;
            }
        }

        static Assembly Player()
        {
            Assembly e = Assembly.GetEntryAssembly();
            if (e != null && Meta(e, "bundleIdentifier") != null) return e;
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => Meta(a, "bundleIdentifier") != null) ?? e;
        }
        static string Meta(Assembly a, string key)
        {
            var m = a.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(x => x.Key == key);
            return m == null ? null : m.Value;
        }
        static T Attr<T>() where T : Attribute { var a = Player(); return a == null ? null : a.GetCustomAttribute<T>(); }

        public static string productName { get { var a = Attr<AssemblyProductAttribute>(); return a != null ? a.Product : "Game"; } }
        public static string companyName { get { var a = Attr<AssemblyCompanyAttribute>(); return a != null ? a.Company : "DefaultCompany"; } }
        public static string identifier { get { var a = Player(); return (a == null ? null : Meta(a, "bundleIdentifier")) ?? "com.DefaultCompany.Game"; } }
        public static string version
        {
            get
            {
                var i = Attr<AssemblyInformationalVersionAttribute>();
                if (i != null) return i.InformationalVersion.Split('+')[0];
                var a = Player();
                return a == null ? "1.0" : a.GetName().Version.ToString();
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                if (c.Name == "zh-TW" || c.Name == "zh-HK" || c.Name.StartsWith("zh-Hant")) return SystemLanguage.ChineseTraditional;
                if (c.TwoLetterISOLanguageName == "zh") return SystemLanguage.ChineseSimplified;
                foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
                    if (c.EnglishName.StartsWith(l.ToString())) return l;
                return SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only logs the address; Unity's OpenURL hands it to the system to open, for example in a
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only sets Engine.QuitRequested, so nothing stops; in a Unity player Quit ends the
        /// application, with OnApplicationQuit sent first.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) : this(t) { m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) : this(t, t1) { m_Type2 = t2; }
    }
}
