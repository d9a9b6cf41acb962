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

    private static readonly FieldInfo[] ToolFlags = Array.FindAll(typeof(GameTools).GetFields(BindingFlags.Public | BindingFlags.Static),
        field => field.FieldType == typeof(bool));

    private static readonly object[] ToolFlagsAtStart = Array.ConvertAll(ToolFlags, field => field.GetValue(null));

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
    /// A new run: no objects, GameTools' flags as at a start, no profile loaded, no guide, and with
    /// clearSaves no save files either.
    /// </summary>
    public static void NewRun(bool clearSaves)
    {
        EngineLoop.Reset();
        for (int i = 0; i < ToolFlags.Length; i++)
        {
            ToolFlags[i].SetValue(null, ToolFlagsAtStart[i]);
        }
        typeof(GameData).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(GuideManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        TaskManager.SetInstance(null);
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
    /// The game started in this process on a new profile, to the menu with the tutorial skipped,
    /// then the battle as the level map starts it; returns once the countdown is over.
    /// </summary>
    public static BattleFieldManager StartBattle(int sceneId, GameMode mode)
    {
        InProcessGame.StartPlayer();
        InProcessGame.Run(PlayerRun.ToMenu);
        DataManager.GetInstance().SceneID = sceneId;
        DataManager.GetInstance().mode = mode;
        GameManager.GetInstance().AddGameState(GameState.EGameStateBattle);
        InProcessGame.Run("wait 14");
        return BattleFieldManager.GetInstance();
    }

    /// <summary>That many frames of the engine, for rules counted in frames.</summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.RunFrame();
        }
    }

    /// <summary>
    /// The player's typed commands, each followed by a frame, as Player.exe runs them.
    /// </summary>
    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Program.Run(command);
            EngineLoop.RunFrame();
        }
    }

    /// <summary>The text of the label at that path.</summary>
    public static string Label(string path)
    {
        return Player.Program.Find(path).GetComponent<UILabel>().text;
    }
}
