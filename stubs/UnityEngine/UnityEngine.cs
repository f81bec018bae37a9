// A stand-in for the Unity engine, which is not rebuilt here: only the members that the
// module calls. The example and the tests play the engine's part through its settable statics.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// This stub only checks for null. Unity's operator also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object aObject)
        {
            return !ReferenceEquals(aObject, null);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public enum LogType
    {
        Warning,
        Log
    }

    public enum ScreenOrientation
    {
        Portrait,
        Landscape
    }

    public static class Application
    {
        public static bool isEditor;
        public static bool isPlaying;
    }

    public static class Screen
    {
        public static int height;
        public static ScreenOrientation orientation;
    }

    public static class Resources
    {
        // Reads Resources/<aPath>.json under the working folder; null when there is no such file.
        public static T Load<T>(string aPath) where T : Object
        {
            string lFile = Path.Combine("Resources", aPath + ".json");
            if (!File.Exists(lFile))
            {
                return null;
            }

            return JsonSerializer.Deserialize<T>(File.ReadAllText(lFile), new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class Logger
    {
        public void Log(LogType aLogType, string aTag, object aMessage)
        {
            Console.WriteLine(string.Format("{0}: {1}: {2}", aLogType, aTag, aMessage));
        }
    }

    public static class Debug
    {
        private static readonly Logger s_UnityLogger = new Logger();

        public static Logger unityLogger
        {
            get { return s_UnityLogger; }
        }
    }
}
