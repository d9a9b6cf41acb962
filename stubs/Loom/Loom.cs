// Stands in for Loom, the outside main-thread dispatcher script. Initialize only puts one Loom on a
// DontDestroyOnLoad GameObject; nothing is queued or run on threads, since the game calls nothing else.
using UnityEngine;

/// <summary>The dispatcher's component; it holds nothing.</summary>
public class Loom : MonoBehaviour
{
    private static Loom current;

    /// <summary>Creates the one Loom object, once.</summary>
    public static void Initialize()
    {
        if (current != null)
        {
            return;
        }
        GameObject go = new GameObject("Loom");
        current = go.AddComponent<Loom>();
        DontDestroyOnLoad(go);
    }
}
