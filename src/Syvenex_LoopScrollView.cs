using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll view that shows a list of data through item widgets copied from a template under its
/// content. Each item is handed to the caller with the index of its data.
/// </summary>
public class Syvenex_LoopScrollView : MonoBehaviour
{
    /// <summary>
    /// Index of the item the view opens on.
    /// </summary>
    public int startIndex;

    /// <summary>
    /// The item template; the content's first child when not set.
    /// </summary>
    public UIWidget itemPrefab;

    /// <summary>
    /// Where the items go; the view's first child when not set.
    /// </summary>
    public Transform content;

    public float itemSpacing = 300f;

    public List<Syvenex_LoopItemObject> itemList = new List<Syvenex_LoopItemObject>();

    public void Init(List<Syvenex_LoopItemData> datas, Action<Syvenex_LoopItemObject, Syvenex_LoopItemData> onItemInit)
    {
        if (content == null)
        {
            content = transform.GetChild(0);
        }
        if (itemPrefab == null)
        {
            itemPrefab = content.GetChild(0).GetComponent<UIWidget>();
        }
        itemPrefab.gameObject.SetActive(false);
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject go = NGUITools.AddChild(content.gameObject, itemPrefab.gameObject);
            go.SetActive(true);
            go.transform.localPosition = new Vector3((i - startIndex) * itemSpacing, 0, 0);
            Syvenex_LoopItemObject item = new Syvenex_LoopItemObject();
            item.widget = go.GetComponent<UIWidget>();
            item.dataIndex = i;
            itemList.Add(item);
            onItemInit(item, datas[i]);
        }
    }
}
