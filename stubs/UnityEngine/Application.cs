// Stand-in for the Unity engine's Application, Debug, Random and SystemLanguage (UnityEngine); only the members the game calls.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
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
        /// Settable, with a fixed default; Unity's is read-only and comes from the player settings.
        /// </summary>
        public static string version { get; set; } = "1.0";
        // The enum member named like the UI culture's language in English; Unknown when there is none.
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                if (!c.IsNeutralCulture) c = c.Parent;
                return Enum.TryParse(c.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }
        /// <summary>
        /// Uses the PERSISTENT_DATA_PATH environment variable when it is set, else a folder under
        /// local application data; Unity builds this path from the company and product names.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                var path = !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CafeGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Only sets a flag on EngineHost, whereas Unity quits the player here.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("WARNING: " + message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        internal static void LogException(Exception exception) => LogError(exception);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public static class Random
    {
        /// <summary>
        /// Seeded from RANDOM_SEED when that parses as an integer; Unity seeds itself.
        /// </summary>
        static System.Random s_Rng = Create();
        static System.Random Create()
        {
            var seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
            return int.TryParse(seed, out var s) ? new System.Random(s) : new System.Random();
        }
        public static int Range(int minInclusive, int maxExclusive)
            => minInclusive == maxExclusive ? minInclusive
             : minInclusive < maxExclusive ? s_Rng.Next(minInclusive, maxExclusive) : s_Rng.Next(maxExclusive + 1, minInclusive + 1);
        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (maxInclusive - minInclusive) * (float)(s_Rng.Next(0x1000001) / (double)0x1000000);
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) { this.loadType = loadType; }
    }
}
