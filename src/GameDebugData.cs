/*
 * Keeps a process-wide registry of named debug values and buttons. The static Log overloads store
 * or overwrite one string per key, AddButton registers a callback under a key, and ShowGUI draws
 * each value as a label and each button, running its callback on a click. ShowGUI uses GUILayout,
 * so it must be called from an OnGUI pass.
 */
using System.Collections.Generic;

public class GameDebugData
{
    public delegate void callback();
    static GameDebugData sd;

    public Dictionary<string, string> logs = new Dictionary<string, string>();

    public Dictionary<string, callback> onbutton = new Dictionary<string, callback>();

    public GameDebugData()
    {
    }

    public static GameDebugData GetSD()
    {
        if (sd == null)
        {
            sd = new GameDebugData();
        }
        return sd;
    }

    public static void AddButton(string key, callback cb)
    {
        GetSD().addButton(key, cb);
    }

    public static void Log(string key, int log)
    {
        GetSD().SetLog(key, log.ToString());
    }

    public static void Log(string key, float log)
    {
        GetSD().SetLog(key, log.ToString());
    }

    public static void Log(string key, string log)
    {
        GetSD().SetLog(key, log);
    }

    public void RemoveButton(string key)
    {
        if (onbutton.ContainsKey(key))
        {
            onbutton.Remove(key);
        }
    }

    public void addButton(string key, callback cb)
    {
        // The first callback under a key wins; later ones are ignored.
        if (onbutton.ContainsKey(key)) return;
        onbutton.Add(key, cb);
    }

    public void SetLog(string key, string log)
    {
        // Overwrites, so each key shows only its latest value.
        if (logs.ContainsKey(key))
        {
            logs[key] = log;
        }
        else
        {
            logs.Add(key, log);
        }
    }

    public void ShowGUI()
    {
        try
        {
            if (logs != null)
            {
                foreach (KeyValuePair<string, string> kv in logs)
                {
                    UnityEngine.GUILayout.Label(kv.Key + ":" + kv.Value);
                }
            }
            if (onbutton != null)
            {
                foreach (KeyValuePair<string, callback> kv in onbutton)
                {
                    if (UnityEngine.GUILayout.Button(kv.Key))
                    {
                        // Runs mid-enumeration. A callback that adds or removes a button breaks
                        // the loop, and the catch silently ends drawing for that pass.
                        kv.Value();
                    }
                }
            }
        }
        catch
        {
        }
    }
}
