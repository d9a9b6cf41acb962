/*
 * A loop-list data item that carries the MapData for one map entry.
 */
using UnityEngine;

public class mapItemLoopData : Syvenex_LoopItemData
{
    public MapData mapData;

    public mapItemLoopData(MapData data)
    {
        mapData = data;
    }
}
