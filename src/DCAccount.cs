/*
 * Two enums of codes numbered from zero: a gender whose zero value is unknown, and account kinds
 * running from anonymous through ten numbered custom types.
 */
using UnityEngine;

// 用户性别
public enum DCGender
{
    DC_UNKNOWN, //未知
    DC_MALE, //男
    DC_FEMALE //女
};


// 账户类型
public enum DCAccountType
{
    DC_Anonymous,   //匿名用户
    DC_Registered,  //注册用户
    DC_SianWeibo,   //新浪微博
    DC_QQ, //QQ
    DC_TencentWeibo, //腾讯微博
    DC_ND91, //九一账号
    DC_Type1, //自定义类型1
    DC_Type2, //自定义类型2
    DC_Type3, //自定义类型3
    DC_Type4, //自定义类型4
    DC_Type5, //自定义类型5
    DC_Type6, //自定义类型6
    DC_Type7, //自定义类型7
    DC_Type8, //自定义类型8
    DC_Type9, //自定义类型9
    DC_Type10 //自定义类型10
};
