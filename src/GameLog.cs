/*
 * Writes to Unity's console only while the static IsDeBug switch is true, which it is by default.
 */
using UnityEngine;

public class GameLog
{
    public static bool IsDeBug = true;

    public static void Log(object target)
    {
        if (IsDeBug)
        {
            Debug.Log(target);
        }
    }
}
