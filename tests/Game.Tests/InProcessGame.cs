using System.IO;
using UnityEngine;

/// <summary>
/// The game's own classes run in this process for the rule tests: one data folder and the tables
/// read once, as GameInit does at boot, and a fresh engine for each test.
/// </summary>
public static class InProcessGame
{
    private static string dataFolder;

    private static bool gameDataReady;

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
    /// GameData read as GameInit reads it at boot, once in this process.
    /// </summary>
    public static GameData StartGameData()
    {
        if (!gameDataReady)
        {
            gameDataReady = true;
            GameData.GetInstance().Init();
        }
        return GameData.GetInstance();
    }

    /// <summary>
    /// A new run: no objects, and with clearSaves no save files either.
    /// </summary>
    public static void NewRun(bool clearSaves)
    {
        EngineLoop.Reset();
        if (clearSaves)
        {
            foreach (string file in Directory.GetFiles(DataFolder))
            {
                File.Delete(file);
            }
        }
    }
}
