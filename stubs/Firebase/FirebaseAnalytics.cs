// Stand-in for the Firebase Unity SDK's Firebase.Analytics (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System.Globalization;
using System.Text;

namespace Firebase.Analytics
{
    /// <summary>One event parameter: a name with a string, integer or floating-point value.</summary>
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { name = parameterName; value = parameterValue; }

        internal string Format()
        {
            string v;
            if (value is double) v = ((double)value).ToString("G7", CultureInfo.InvariantCulture);
            else if (value is long) v = ((long)value).ToString(CultureInfo.InvariantCulture);
            else v = (string)value;
            return name + "=" + v;
        }
    }

    /// <summary>
    /// Analytics without a server: each LogEvent writes one line "[Analytics] event name=value, ..."
    /// through UnityEngine.Debug.Log.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public const string EventLevelEnd = "level_end";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string ParameterLevel = "level";
        public const string ParameterLevelName = "level_name";
        public const string ParameterScore = "score";

        public static void LogEvent(string name)
        {
            Write(name, null);
        }

        /// <summary>
        /// This stub has only the string-valued single-parameter overload; the Firebase SDK also
        /// offers int, long and double forms of it.
        /// </summary>
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Write(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Write(name, parameters);
        }

        private static void Write(string name, Parameter[] parameters)
        {
            var sb = new StringBuilder("[Analytics] ").Append(name);
            if (parameters != null && parameters.Length > 0)
            {
                sb.Append(' ');
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (i > 0) sb.Append(", ");
                    sb.Append(parameters[i] == null ? "null" : parameters[i].Format());
                }
            }
            UnityEngine.Debug.Log(sb.ToString());
        }
    }
}
