// Stands in for Unity's AndroidJavaClass/AndroidJavaObject and, behind them, the phone's Java side
// of the pay SDK (com.unity3d.player.UnityPlayer and its currentActivity). Answers come on the
// next frame through GameObject "zSDKCallback", as UnitySendMessage does: SDKPay answers
// OnPayFailed (unpaid), GetPersonal answers "key:value" from Android/personal.txt, SDKInit answers
// SDKPlatform "NONE". Every other call prints one line. No Java runs; no payment is ever made.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A Java object: the UnityPlayer class, its currentActivity, or any other class, which only
    /// prints its calls.
    /// </summary>
    public class AndroidJavaObject
    {
        private const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        private static bool answerNextPayPaid;

        private readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// For tests only: the next SDKPay answers OnPaySuccess instead of OnPayFailed. Nothing
        /// outside tests calls this, and no setting, variable or file can do the same.
        /// </summary>
        public static void AnswerNextPayPaid()
        {
            answerNextPayPaid = true;
        }

        public void Call(string methodName, params object[] args)
        {
            Print("AndroidJavaObject.Call", methodName, args);
            if (IsUnityPlayer)
            {
                Answer(methodName, args);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Print("AndroidJavaClass.CallStatic", methodName, args);
            if (IsUnityPlayer)
            {
                Answer(methodName, args);
            }
        }

        /// <summary>UnityPlayer.currentActivity gives the activity; any other field gives default(T).</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (IsUnityPlayer && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(UnityPlayerClass + ".currentActivity");
            }
            Console.WriteLine("AndroidJavaObject.GetStatic " + className + "." + fieldName);
            return default(T);
        }

        private bool IsUnityPlayer
        {
            get { return className.StartsWith(UnityPlayerClass, StringComparison.Ordinal); }
        }

        /// <summary>The phone side's answers to the SDK calls that have one.</summary>
        private static void Answer(string methodName, object[] args)
        {
            string arg = args != null && args.Length > 0 && args[0] != null ? args[0].ToString() : string.Empty;
            switch (methodName)
            {
                case "SDKPay":
                    bool paid = answerNextPayPaid;
                    answerNextPayPaid = false;
                    AndroidSendMessageQueue.Send(paid ? "OnPaySuccess" : "OnPayFailed", arg);
                    break;
                case "GetPersonal":
                    AndroidSendMessageQueue.Send("GetPersonal", arg + ":" + AndroidPersonalSettings.Get(arg));
                    break;
                case "SDKInit":
                    AndroidSendMessageQueue.Send("SDKPlatform", "NONE");
                    break;
            }
        }

        private void Print(string call, string methodName, object[] args)
        {
            string line = call + " " + methodName;
            if (args != null && args.Length > 0)
            {
                line += " " + string.Join(" ", args);
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>A Java class, whose static methods and fields are reached by name.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// <summary>
    /// Delivers the phone's answers to GameObject "zSDKCallback" on the frame after they were
    /// sent, from a hidden component's Update. An answer with no zSDKCallback is printed and dropped.
    /// </summary>
    internal sealed class AndroidSendMessageQueue : MonoBehaviour
    {
        private const string CallbackObject = "zSDKCallback";

        private struct Message
        {
            public int frame;
            public string method;
            public string arg;
        }

        private static readonly List<Message> pending = new List<Message>();
        private static AndroidSendMessageQueue runner;

        internal static void Send(string method, string arg)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[AndroidJavaBridge]");
                runner = go.AddComponent<AndroidSendMessageQueue>();
                DontDestroyOnLoad(go);
            }
            pending.Add(new Message { frame = Time.frameCount, method = method, arg = arg });
        }

        private void Update()
        {
            List<Message> due = pending.FindAll(m => m.frame < Time.frameCount);
            pending.RemoveAll(m => m.frame < Time.frameCount);
            foreach (Message m in due)
            {
                GameObject target = GameObject.Find(CallbackObject);
                if (target == null)
                {
                    Console.WriteLine("AndroidJavaObject: no " + CallbackObject + " for " + m.method + ", answer dropped");
                    continue;
                }
                try
                {
                    target.SendMessage(m.method, m.arg);
                }
                catch (Exception e)
                {
                    Debug.LogError(CallbackObject + "." + m.method + " failed: " + e);
                }
            }
        }
    }

    /// <summary>The phone's personal settings: Android/personal.txt beside the running assembly.</summary>
    internal static class AndroidPersonalSettings
    {
        private static Dictionary<string, string> values;

        /// <summary>The value for key, or "0" when the file has none.</summary>
        internal static string Get(string key)
        {
            if (values == null)
            {
                values = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Android", "personal.txt"));
            }
            string value;
            return key != null && values.TryGetValue(key, out value) ? value : "0";
        }

        /// <summary>Reads key=value lines; text from '#' on is a comment.</summary>
        private static Dictionary<string, string> Load(string path)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (!File.Exists(path))
            {
                Console.WriteLine("AndroidJavaObject: no " + path + ", every personal setting is 0");
                return result;
            }
            foreach (string raw in File.ReadAllLines(path))
            {
                int hash = raw.IndexOf('#');
                string line = hash >= 0 ? raw.Substring(0, hash) : raw;
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return result;
        }
    }
}
