/*
 * Holds the battle data tables for robots, robot maps, weapons and skills in one lazily created
 * instance shared by every caller.
 */
using UnityEngine;

public class NativeDataOfBattle {

    private static NativeDataOfBattle _instance;
    public RobotReadData RobotData;
    public RobotOfMapData MapForRobotData;
    public WeaponData Weapondata;
    public SkillData Skilldata;


    private NativeDataOfBattle()
    {
        RobotData = new RobotReadData();
        MapForRobotData = new RobotOfMapData();
        Weapondata = new WeaponData();
        Skilldata = new SkillData();
    }

    public static NativeDataOfBattle GetInstance()
    {
        // Creates all four tables together on the first call.
        if(_instance == null)
        {
            _instance = new NativeDataOfBattle();
        }
        return _instance;
    }




}
