/*
 * Task kinds and reporting modes are both numbered from 1, so zero names no member of either enum.
 */
using UnityEngine;

// 任务类型
public enum DCTaskType
{
    DC_GuideLine = 1, //新手引导
    DC_MainLine, //主线剧情
    DC_BranchLine, //支线剧情
    DC_Daily, //日常任务
    DC_Activity, //限时活动
    DC_Other //其他任务
};


// 上报方式
public enum DCReportMode
{
    DC_DEFAULT = 1, //每条数据错误立即上报
    DC_AFTER_LOGIN //登录成功后上报
}
