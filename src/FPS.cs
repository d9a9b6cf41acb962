/*
 * Debug overlay that counts frames in Update, turns the count into a frames-per-second figure
 * about once a second, and draws it color-coded in OnGUI. Update also maps function keys to test
 * actions such as changing resolution, doubling game speed, forcing garbage collection, wiping
 * PlayerPrefs and quitting.
 */
using UnityEngine;
using System;
using LitJson;

public class FPS : MonoBehaviour {

    private long mFrameCount = 0;
    private long mLastFrameTime = 0;
    GUIStyle commonLabelStyle = new GUIStyle();
    /// <summary>
    /// Static, so the last reading is shared by all FPS instances.
    /// </summary>
    static long mLastFps = 0;
    void Awake()
    {
        
    }
    void Start()
    {
        // Font size is a twentieth of RealScreenSize().x, e.g. 1080 gives 54.
        commonLabelStyle.fontSize = (int)LsTools.RealScreenSize().x / 20;
    }
	
    void InputTime()
    {

        DateTime t = new DateTime();
        t = DateTime.Now;

        Debug.Log("cur time: " + t);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTick();

        if (Input.GetKeyDown(KeyCode.F1))
        {
        }
        
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Screen.SetResolution(768, 1152, true);
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            InputTime();
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            // Doubles game speed; nothing here sets it back to 1.
            Time.timeScale = 2;
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            System.GC.Collect();
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            // Erases every saved PlayerPrefs key.
            PlayerPrefs.DeleteAll();
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            Application.Quit();
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            LsTools.GetUUID();
        }
    }

    void OnGUI()
    {
        DrawFps();
    }

    void DrawFps()
    {
        // Above 50 is green, 41 to 50 yellow, 40 or below red.
        if (mLastFps > 50)
        {
            commonLabelStyle.normal.textColor = new Color(0, 1, 0);
        }
        else if (mLastFps > 40)
        {
            commonLabelStyle.normal.textColor = new Color(1, 1, 0);
        }
        else
        {
            commonLabelStyle.normal.textColor = new Color(1, 0, 0);
        }
        GUILayout.Label("FPS: " + mLastFps, commonLabelStyle);
    }

    void UpdateTick()
    {
        ++mFrameCount;

        long mCurTime = TickToMilliSec(DateTime.Now.Ticks);

        // update
        if (mLastFrameTime == 0)
        {
            // The first call only starts the window, so the first reading appears about a second
            // later.
            mLastFrameTime = TickToMilliSec(System.DateTime.Now.Ticks);
        }
        if (mCurTime - mLastFrameTime >= 1000)
        {
            // Frames divided by elapsed seconds: 62 frames over 1030 ms gives 60.19, truncated to
            // 60.
            long fps = (long)(mFrameCount * 1.0f / ((mCurTime - mLastFrameTime) / 1000.0f));

            mLastFps = fps;
            mFrameCount = 0;
            mLastFrameTime = mCurTime;
        }
    }

    public static long TickToMilliSec(long tick)
    {
        // A tick is 100 ns, so 10,000 ticks make one millisecond.
        return tick / TimeSpan.TicksPerMillisecond;
    }
}
