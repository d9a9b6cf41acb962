/*
 * Loads Data/Robot into RobotConfig objects keyed by the record key parsed as an int; a key that
 * is not an int, or that repeats a parsed id, makes loading throw.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Collections;

public class RobotReadData
{
    public Dictionary<int, RobotConfig> RobotDic;
    public RobotReadData()
    {
        RobotDic = new Dictionary<int, RobotConfig>();
        JsonData robotdata = LsTools.GetJsonByPath("Data/Robot");
        IDictionary arrays = robotdata as IDictionary;
        RobotConfig robot = null;
        foreach(string key in arrays.Keys)
        {
            robot = new RobotConfig(int.Parse(key),robotdata[key]);
            RobotDic.Add(robot.Id, robot);
        }
    }
    public RobotConfig GetRobotById(int id)
    {
        // Unknown ids give null rather than an exception.
        if (RobotDic.ContainsKey(id))
        {
            return RobotDic[id];
        }
        return null;
    }
}
