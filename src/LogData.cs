/*
 * Holds one captured log entry; Show draws its message and, if asked, its stack trace below inside
 * an IMGUI layout.
 */
using UnityEngine;

internal class LogData
{
    string output = string.Empty;
    string stack = string.Empty;

    public LogData()
    { }

    public static LogData Init(string o, string s)
    {
        return new LogData() { output = o, stack = s };
    }

    public void Show(bool showstack)
    {
        GUILayout.Label(output);
        if (showstack)
        {
            GUILayout.Label(stack);
        }
    }
}
