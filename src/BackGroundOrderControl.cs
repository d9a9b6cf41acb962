/*
 * Shifts the sortingOrder of every SpriteRenderer here and in active children by LayerOrder, once
 * in Awake.
 */
using UnityEngine;

public class BackGroundOrderControl : MonoBehaviour
{
    public int LayerOrder;

    void Awake()
    {
        SpriteRenderer[] SpriteRendererArray = GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in SpriteRendererArray)
        {
            item.sortingOrder += LayerOrder;
        }
    }
}
