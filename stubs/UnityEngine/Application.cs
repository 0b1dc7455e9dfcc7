// Part of the engine stand-in: application, screen, logging and quality settings.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Log = 3
    }

    public enum ScreenOrientation
    {
        LandscapeLeft = 3
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;
        public static event UnityAction onBeforeRender;

        static string m_PersistentDataPath;

        // A real folder under the temp directory, one per host program. It lasts between runs, as on a
        // device; ResetState empties it, so every test starts from a fresh install.
        public static string persistentDataPath
        {
            get
            {
                if (m_PersistentDataPath == null)
                {
                    m_PersistentDataPath = DataFolder();
                    Directory.CreateDirectory(m_PersistentDataPath);
                }
                return m_PersistentDataPath;
            }
        }

        // The host the stand-in runs on, as a standalone player, unless the host set another one.
        public static RuntimePlatform platform
        {
            get
            {
                if (m_Platform.HasValue) return m_Platform.Value;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        // Stand-in only: the host plays another platform (a phone, say) until ResetState.
        static RuntimePlatform? m_Platform;
        public static void SetPlatform(RuntimePlatform platform) { m_Platform = platform; }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) { lastOpenedURL = url; }

        /// <summary>
        /// Nothing is closed in this stub; Unity shuts the player down.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        // Stand-in only: what OpenURL and Quit were asked to do.
        public static string lastOpenedURL { get; private set; }
        public static bool quitRequested { get; private set; }

        internal static void RaiseBeforeRender()
        {
            if (onBeforeRender != null) onBeforeRender();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceivedThreaded != null) logMessageReceivedThreaded(condition, stackTrace, type);
        }

        static string DataFolder()
        {
            Assembly host = Assembly.GetEntryAssembly();
            string product = host != null ? host.GetName().Name : "Player";
            return Path.Combine(Path.GetTempPath(), "unity-standin", product);
        }

        internal static void ResetState()
        {
            logMessageReceivedThreaded = null;
            onBeforeRender = null;
            m_Platform = null;
            targetFrameRate = -1;
            lastOpenedURL = null;
            quitRequested = false;
            m_PersistentDataPath = null;
            string folder = DataFolder();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }

    public class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = -2;

        /// <summary>
        /// The new size shows in width and height at once in this stub, while Unity applies a
        /// resolution change only after the current frame ends; preferredRefreshRate is ignored
        /// here.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetState()
        {
            width = 1920;
            height = 1080;
            fullScreen = false;
            sleepTimeout = -2;
        }
    }

    public class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }

        public static void LogError(object message) { Write(message, LogType.Error); }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(object message, LogType type)
        {
            string text = message != null ? message.ToString() : "Null";
            if (type == LogType.Error) Console.Error.WriteLine(text);
            else Console.WriteLine(text);
            Application.RaiseLog(text, Environment.StackTrace, type);
        }
    }

    public sealed class QualitySettings : Object
    {
        public static int vSyncCount { get; set; } = 1;

        internal static void ResetState() { vSyncCount = 1; }
    }

    public class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the sphere as a gizmo.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }

        internal static void ResetState() { color = Color.white; }
    }
}
