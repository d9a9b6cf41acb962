/*
 * Parses one map-spawn JSON row into lists that each hold a single entry: the interval, the range,
 * and a list of three Vector2 from robot1 to robot3. Lists are used so RobotOfMapData can fold
 * later rows of the same map id into this one by appending.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System;
using System.Globalization;

public class RobotOfMapConfig {
    public int Id;
    public List<float> Interval;
    public List<Vector2> Range;
    public List<List<Vector2>> RobotList;
    string[] RangeArray;
    Vector2 TempRange;
    string[] temparray;
    Vector2 tempv2 = Vector2.zero;
    string[] robotstring = new string[] { "robot1", "robot2", "robot3" };
    List<Vector2> TempList;
    public RobotOfMapConfig(JsonData data) {
        Interval = new List<float>();
        Range = new List<Vector2>();
        RobotList = new List<List<Vector2>>();

        Id = int.Parse(data["mapID"].ToString());
        Interval.Add(float.Parse(data["interval"].ToString(), CultureInfo.InvariantCulture));
        // Values come as "a:b", so "3:5" gives (3, 5); parts after the second are ignored.
        RangeArray = data["range"].ToString().Split(':');
        TempRange = new Vector2(float.Parse(RangeArray[0], CultureInfo.InvariantCulture), float.Parse(RangeArray[1], CultureInfo.InvariantCulture));
        Range.Add(TempRange);

        int i = 0;
        TempList = new List<Vector2>();
        for(;i<3;i++){
            temparray = data[robotstring[i]].ToString().Split(':');
            tempv2 = new Vector2(float.Parse(temparray[0], CultureInfo.InvariantCulture), float.Parse(temparray[1], CultureInfo.InvariantCulture));
            TempList.Add(tempv2);
        }
        // The loop always adds three entries, so this check always holds.
        if (TempList.Count>0) {
            RobotList.Add(TempList);
        }
    }
}
