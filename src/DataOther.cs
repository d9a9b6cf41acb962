/*
 * Plain serializable containers for player state: daily counters, verification flags, task
 * progress records and withdrawal data. PlayerDataAll and TaskUserDataAll group them, and a
 * two-value left/right enum closes the file. The types hold no logic; other code fills and reads
 * their public fields.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

#region 用户信息
/// <summary>
/// 用户每天信息
/// </summary>
[System.Serializable]
public class UserEveryDay
{
    public int bobDayNum;
    public int bobNum;

    public int videoDayNum;
    public int videoNum;

    public int gettaskDayNum;
    public int gettaskNum;
}

/// <summary>
/// 用户认证信息
/// </summary>
[System.Serializable]
public class UserVerification
{
    public bool Username;
    public bool RealName;
    public bool IdentityCard;
    public bool Phone;
    public bool Bank;
}
/// <summary>
/// 总数据
/// </summary>
[System.Serializable]
public class PlayerDataAll
{
    public UserEveryDay userEveryDay;
    public UserVerification userVerification;
    public WithdrawalUserData withdrawalData;
}
/// <summary>
/// 用户任务
/// </summary>
[System.Serializable]
public class TaskUserData
{
    public int TaskId;
    public int TaskType;
    public int Score;
    public int State;
    public bool TaskShow;
    public int TaskOnNum;//任务进度
    public int TaskOnNum1;//任务进度
    public int TaskOnNum2;//任务进度
    public int TaskOnNum3;//任务进度
    public int TaskOnNum4;//任务进度
    public int TaskOnNum5;//任务进度
    public int TaskOnNum6;//任务进度
    public bool isMax;
    public int ConInOnce;
    public int ton;
    public int ghe;
    public int kjl;
    public int ygsl;
    public bool is100km;

    public int diamond;
}
/// <summary>
/// 总数据
/// </summary>
[System.Serializable]
public class TaskUserDataAll
{
    /// <summary>
    /// TaskNum is a separate field, and nothing here keeps it equal to TaskArray.Count.
    /// </summary>
    public List<TaskUserData> TaskArray;
    public int TaskNum;
}
#endregion

#region 提现数据
/// <summary>
/// 用户提现数据结构
/// </summary>
[System.Serializable]
public class WithdrawalUserData
{
    public int level;
    public int RedBag;
    /// <summary>
    /// Uses the same TaskUserData record as TaskUserDataAll, so a withdrawal entry carries its own
    /// task list alongside level and RedBag.
    /// </summary>
    public List<TaskUserData> TaskArray;
    public bool isLeave;

}
#endregion

#region 金币左转右转
/// <summary>
/// 金币左转右转
/// </summary>
public enum GoldDirection
{
    Left,
    Right,
}
#endregion
