/*
 * Starts the game and lives across scene loads. Awake loads the LocalData tables, then runs
 * GameData.Init, caps the frame rate at 60, and turns saving off whenever an error, exception or
 * assert is logged.
 */
using UnityEngine;

public class GameInit : BaseMonoBehaviour
{

    private int targetFrameRate = 60;
    private bool IsFirst = true;
    void Awake()
    {
        DontDestroyOnLoad(this);
        Init();
        Application.logMessageReceived += LogCallBack;
        Application.targetFrameRate = targetFrameRate;
        GameObject g = Resources.LoadAsync<GameObject>("Prefabs/model/JBN").asset as GameObject;
    }

    void OnEnable()
    {
        // The first enable is startup; any later re-enable turns saving off.
        if (IsFirst)
        {
            IsFirst = false;
        }
        else
        {
            GameTools.IsCanSave = false;
        }
    }

    void Init()
    {
        // The tables must be loaded first because GameData.Init reads them.
        LocalData.ReadLocalData(Application.streamingAssetsPath + "/LocalData");
        GameData.GetInstance().Init();
    }
    void LogCallBack(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
        {
            // Once cleared, nothing here sets IsCanSave back.
            GameTools.IsCanSave = false;
        }
    }

    void Update()
    {
    }
}
