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
    /// A new run: no objects, and with clearSaves no save files either and, as at a first start, no
    /// GameData in memory (it keeps its one instance in a private static) waiting for the tables.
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
            typeof(GameData).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            TaskManager.SetInstance(null);
            ReadCar.SetEvent = null;
        }
    }
}
