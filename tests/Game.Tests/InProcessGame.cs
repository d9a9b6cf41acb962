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
    /// A new run: no objects and no GameData held, and with clearSaves no save files either.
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
}
