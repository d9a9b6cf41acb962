using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the screens and tools that build child items and wait for the end of a frame.
/// InitFinish is set by the opener and run by the screen once it is shown.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
    public GameTools.Finish InitFinish;

    /// <summary>
    /// Runs finish at the end of the frame, after the new children have had their Start.
    /// </summary>
    public IEnumerator EndFrame(GameTools.Finish finish)
    {
        yield return new WaitForEndOfFrame();
        finish();
    }

    public GameObject AddItem(Transform father, GameObject prefab)
    {
        return NGUITools.AddChild(father.gameObject, prefab);
    }

    public void DestroyChild(Transform father)
    {
        NGUITools.DestroyChildren(father);
    }
}
