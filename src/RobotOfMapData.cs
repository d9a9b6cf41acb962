/*
 * Loads Data/MapNpc and groups its rows by map id. The first row for an id is stored as is. Each
 * later row with that id appends its single range, robot list and interval, so index k in all
 * three lists belongs to the same row. InitData repeats this work, yielding after each row so a
 * coroutine can spread it out.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using System.Collections;

public class RobotOfMapData
{
    public Dictionary<int, RobotOfMapConfig> MapDic;

    public RobotOfMapData()
    {
        MapDic = new Dictionary<int, RobotOfMapConfig>();
        JsonData MapData = LsTools.GetJsonByPath("Data/MapNpc");
        // The root is walked as a JSON object. Its keys are not used as ids; those come from each
        // row's mapID.
        IDictionary MapRoot = MapData as IDictionary;
        RobotOfMapConfig TempMap = null;
        foreach (string key in MapRoot.Keys)
        {
            TempMap = new RobotOfMapConfig(MapData[key]);
            if (MapDic.ContainsKey(TempMap.Id))
            {
                MapDic[TempMap.Id].Range.Add(TempMap.Range[0]);
                MapDic[TempMap.Id].RobotList.Add(TempMap.RobotList[0]);
                MapDic[TempMap.Id].Interval.Add(TempMap.Interval[0]);
            }
            else
            {
                MapDic.Add(TempMap.Id, TempMap);
            }
        }
    }
    private IEnumerator InitData()
    {
        MapDic = new Dictionary<int, RobotOfMapConfig>();
        JsonData MapData = LsTools.GetJsonByPath("Data/MapNpc");
        IDictionary MapRoot = MapData as IDictionary;
        RobotOfMapConfig TempMap = null;
        foreach (string key in MapRoot.Keys)
        {
            TempMap = new RobotOfMapConfig(MapData[key]);
            if (MapDic.ContainsKey(TempMap.Id))
            {
                MapDic[TempMap.Id].Range.Add(TempMap.Range[0]);
                MapDic[TempMap.Id].RobotList.Add(TempMap.RobotList[0]);
                MapDic[TempMap.Id].Interval.Add(TempMap.Interval[0]);
            }
            else
            {
                MapDic.Add(TempMap.Id, TempMap);
            }
            yield return null;
        }
    }
}
