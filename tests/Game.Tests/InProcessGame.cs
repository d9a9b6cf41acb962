using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's own classes run in this process for the rule tests: one data folder and the tables
/// read once, as GameInit does at boot, and a fresh engine for each test.
/// </summary>
public static class InProcessGame
{
    private static string dataFolder;

    public static string DataFolder
    {
        get
        {
            if (dataFolder == null)
            {
                dataFolder = PlayerRun.NewDataFolder();
                GameTools.CachePlayerDataPath = dataFolder;
                LocalData.ReadLocalData(Application.streamingAssetsPath + "/LocalData");
            }
            return dataFolder;
        }
    }

    /// <summary>
    /// A new run: no objects, no profile loaded, and with clearSaves no save files either.
    /// </summary>
    public static void NewRun(bool clearSaves)
    {
        EngineLoop.Reset();
        typeof(GameData).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ReadCar.SetEvent = null;
        if (clearSaves)
        {
            foreach (string file in Directory.GetFiles(DataFolder))
            {
                File.Delete(file);
            }
        }
    }

    /// <summary>
    /// The game started in this process as Player.exe starts it, on a new profile (GameInit reads
    /// the tables and the profile again), so that a test's own calls reach the running game.
    /// </summary>
    public static void StartPlayer()
    {
        NewRun(true);
        LocalData.AllTable.Clear();
        Player.Scenes.Build();
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// The player's "tap PATH" and "wait SECONDS" commands, each followed by a frame.
    /// </summary>
    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            string[] parts = command.Split(new[] { ' ' }, 2);
            if (parts[0] == "wait")
            {
                for (int i = 1; i < Math.Round(float.Parse(parts[1]) * 30); i++)
                {
                    EngineLoop.RunFrame();
                }
            }
            else if (parts[0] == "tap")
            {
                GameObject target = Find(parts[1]);
                if (target == null)
                {
                    throw new ArgumentException("no active object at " + parts[1]);
                }
                target.SendMessage("OnPress", true);
                target.SendMessage("OnPress", false);
                target.SendMessage("OnClick");
            }
            EngineLoop.RunFrame();
        }
    }

    /// <summary>
    /// The first active object at that path from a scene root, or whose path ends so; or null.
    /// </summary>
    public static GameObject Find(string path)
    {
        foreach (GameObject root in EngineLoop.Roots)
        {
            GameObject found = Find(root.transform, root.name, path);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>The text of the label at that path.</summary>
    public static string Label(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    private static GameObject Find(Transform node, string nodePath, string path)
    {
        if (!node.gameObject.activeSelf)
        {
            return null;
        }
        if (nodePath == path || nodePath.EndsWith("/" + path))
        {
            return node.gameObject;
        }
        foreach (Transform child in node)
        {
            GameObject found = Find(child, nodePath + "/" + child.name, path);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
