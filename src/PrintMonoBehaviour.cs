/*
 * Gives a MonoBehaviour an instance print method that passes its argument to Debug.Log only while
 * the static IsPrint flag is true.
 */
using UnityEngine;

public class PrintMonoBehaviour : MonoBehaviour
{
    //----------------------------------------
    //打印日志
    //----------------------------------------

    public static bool IsPrint = false;

    public void print( object target)
    {
        if (IsPrint)
        {
            Debug.Log(target);
        }
    }
}
