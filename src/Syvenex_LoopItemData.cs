/*
 * Empty data class plus a serializable pairing of a widget with a data index.
 */
using UnityEngine;

public class Syvenex_LoopItemData {
	public Syvenex_LoopItemData () {		
	}
}

[System.Serializable]
public class Syvenex_LoopItemObject {
    public UIWidget widget;
    /// <summary>
    /// Starts at -1, which is outside any valid list index.
    /// </summary>
    public int dataIndex = -1;
}
