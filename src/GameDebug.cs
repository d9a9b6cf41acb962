/*
 * Shows an on-screen debug window. It captures every Unity log message, measures frames per
 * second, and draws a draggable IMGUI window whose buttons expand it, toggle stack traces, show
 * the captured log, and clear it after a confirming second press. getInstace creates one
 * persistent object. OnEnable removes a second copy and hooks the log callback; OnDisable unhooks
 * it only for the surviving instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDebug : MonoBehaviour
{
    public bool SetFPS;
    public bool ShowButton;
    //window的坐标
    public Rect windowRect = new Rect(20, 300, 120, 50);
    public int TargetFps = 60;

    private Vector2 uishow = new Vector2();

    private bool showstack = false;//显示堆栈

    private bool ShowDebug = false;  //显示日记

    private bool ReadToClear = false;//确认清理

    private bool Showing = false;

    List<LogData> logdatas = new List<LogData>();

    private long mFrameCount = 0;
    private long mLastFrameTime = 0;
    /// <summary>
    /// Static, so the last measured rate is readable without the instance.
    /// </summary>
    public static long mLastFps ;

    private static GameDebug instace = null;

    public static GameDebug getInstace()
    {
        if (instace == null)
        {
            instace = new GameObject("GameDebug").AddComponent<GameDebug>();
            DontDestroyOnLoad(instace);
        }
        return instace;
    }

    void Start()
    {
        if (SetFPS)
        {
            Application.targetFrameRate = TargetFps;
        }
    }
    void OnEnable()
    {
        // AddComponent runs OnEnable before getInstace assigns instace, so the first copy is never
        // destroyed. A copy placed in a scene while instace is still null also survives.
        if (instace != null && instace != this)
        {
            Destroy(gameObject);
            return;
        }
        // Unity keeps a single callback here, so this replaces any other registered handler.
        Application.RegisterLogCallback(HandleLog);
        DontDestroyOnLoad(gameObject);       
    }
    void OnDisable()
    {
        if (instace == null || instace == this)
        {
            Application.RegisterLogCallback(null);
        }
    }
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Every message is kept, with its type dropped, until the clear button empties the list.
        logdatas.Add(LogData.Init(logString, stackTrace));
    }

    void OnGUI()
    {
        windowRect = GUILayout.Window(0, windowRect, DoMyWindow, "My Window");
    }

    void Update()
    {
        UpdateTick();
    }
    void DoMyWindow(int windowID)
    {
        try
        {
            // Lerp clamps, so 0 fps is red and 30 fps or more is fully green.
            Color col = Color.Lerp(Color.red, Color.green, mLastFps / 30f);
            GUI.color = col;
            if (!Showing && GUILayout.Button("显示fps:" + mLastFps))
            {
                windowRect.height = 500;
                Showing = true;
            }

            if (Showing && GUILayout.Button("隐藏fps:" + mLastFps))
            {
                windowRect.height = 50;
                Showing = false;
            }

            GUI.color = Color.white;

            if (Showing)
            {
                GUILayout.BeginHorizontal("box");

                if (GUILayout.Button("Clear!!!", GUILayout.Height(50), GUILayout.Width(50)))
                {
                    // The first press only arms the clear; the second button appears and does the
                    // clearing.
                    ReadToClear = !ReadToClear;
                }

                if (ReadToClear && GUILayout.Button("清理", GUILayout.Height(50), GUILayout.Width(50)))
                {
                    logdatas = new List<LogData>();
                    ReadToClear = false;
                }

                if (GUILayout.Button("显示详细:" + showstack, GUILayout.Height(50), GUILayout.Width(50)))
                {
                    showstack = !showstack;
                }

                if (GUILayout.Button("显示日记:" + ShowDebug, GUILayout.Height(50), GUILayout.Width(50)))
                {
                    ShowDebug = !ShowDebug;
                }

                GUILayout.EndHorizontal();


                if (ShowDebug)
                {
                    uishow = GUILayout.BeginScrollView(uishow);

                    for (int i = 0; i < logdatas.Count; i++)
                    {
                        logdatas[i].Show(showstack);
                    }
                    GUILayout.EndScrollView();
                }
            }

            // Called last so the buttons above get their clicks before the window takes drags.
            GUI.DragWindow();

        }
        catch
        {

        }
    }

    private void UpdateTick()
    {
        mFrameCount++;
        long diff = TickToMilliSec(DateTime.Now.Ticks);
        // The first frame only seeds the start time.
        if (mLastFrameTime == 0) mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        // About once a second the rate is frames divided by elapsed seconds; 75 frames over 1250
        // ms gives 60.
        if (diff - mLastFrameTime >= 1000)
        {
            float fmFrameCount = mFrameCount * 1.0f / ((diff - mLastFrameTime) / 1000.0f);
            mLastFps = (long)fmFrameCount;
            mFrameCount = 0;
            mLastFrameTime = diff;
        }
    }

    //tick转化为毫秒
    public static long TickToMilliSec(long tick)
    {
        // One millisecond is 10,000 DateTime ticks.
        return tick / TimeSpan.TicksPerMillisecond;
    }

}
