// Plain stand-in for Unity's Application, Screen and SystemInfo: paths on this machine, the log
// callbacks, Quit at the end of the frame (EngineLoop then reports that the run should stop),
// and fixed answers for the network, the screen and the device. Nothing opens a browser.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>How the device reaches the network; the stand-in always answers the local network.</summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    /// <summary>Paths, logging hooks and Quit.</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback registered;
        internal static bool quitPending;

        /// <summary>Raised for every Debug log line.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>The older single-handler hook; a new registration replaces the previous one.</summary>
        public static void RegisterLogCallback(LogCallback handler)
        {
            registered = handler;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (registered != null)
            {
                registered(condition, stackTrace, type);
            }
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }

        internal static void ResetHooks()
        {
            registered = null;
            logMessageReceived = null;
            quitPending = false;
        }

        /// <summary>From PERSISTENT_DATA_PATH, else ~/.local/share/UnityStandIn/Game; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".local/share/UnityStandIn/Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The folder holding the running assembly (its Resources folder is beside it).</summary>
        public static string dataPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>Prints "OpenURL url"; no browser is opened.</summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL " + url);
        }

        /// <summary>At the end of the current frame every object gets OnApplicationQuit and the loop stops.</summary>
        public static void Quit()
        {
            quitPending = true;
        }
    }

    /// <summary>A fixed 1280x720 screen; SetResolution only holds the values.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }

    /// <summary>Fixed answers about the device.</summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "standin-device-0001"; }
        }
    }
}
