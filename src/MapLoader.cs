using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a battle's terrain groups through AssetTool's queue and puts them, in the order their
/// paths were added, under one key of the terrain dictionary once all have arrived.
/// </summary>
public class MapLoader
{
    private List<string> paths = new List<string>();

    /// <summary>
    /// Each set adds one more path to load.
    /// </summary>
    public string addPath
    {
        set { paths.Add(value); }
    }

    public void Begin(ref Dictionary<int, List<GameObject>> dictionary, int key, int count, Action<MapLoader> finish)
    {
        Dictionary<int, List<GameObject>> target = dictionary;
        GameObject[] loaded = new GameObject[count];
        int left = count;
        for (int i = 0; i < count; i++)
        {
            int index = i;
            AssetTool.Instance.Load(paths[i], (UnityEngine.Object go) =>
            {
                loaded[index] = go as GameObject;
                left--;
                if (left == 0)
                {
                    target[key] = new List<GameObject>(loaded);
                    finish(this);
                }
            });
        }
    }
}
