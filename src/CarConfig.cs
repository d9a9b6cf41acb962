/*
 * Holds one car's tuning values as plain fields with defaults, and the enum lists the special
 * starting bonuses a car can have; nothing is checked or derived here.
 */
using UnityEngine;
using LitJson;

public class CarConfig
{
	public int CarID;            //小车Id
    public int RoleID;      //小车对应的可控角色
    public string CarImg;       //角色图片名
    public string RolePrefabName;
    public DefineEnum.DriveType DriveType;    //前后驱
    public float AcceleratorLossPoint;      //加速器最大使用计数
    public float BaseMotor = 2000;
    public float BaseBreak = 20000;
    public float MaxRPM = 1200;
    public float ForceBySpeed = 35;
    public float ImpulseForce = 500;
    public float JumpForce = 8000;		//跳跃力度
    public int ScoreAddition;       //得分加成 10%
    public float SpringDamper;
    public float AcceleratorMax = 100;
    public float NitrogenMax = 100;
    public float NitrogenLossPoint = 10;
    public float NitrogenRecoverPoint = 10;

	public float RotateForceMax = 300;		//偏转速度
	public float RotateForceAddition = 300;		//一键掉头速度

	public float BombSpeedLimit = 0.4f;		//小车炸弹道具
	public float BackingDistance = 30;		//一键回跳距离
	public float PowerAddition = 0.05f;		//行车充能系数
	public float AIMaxSpeed = 12;		//AI最大速度
	public float SlipSpeed = 12;		//打滑判定速度
	public float SlipRPM = 1;		//打滑判定RPM值
	public float UniforMotioinSpeed = 15;		//背离地面加速安全值

	public float hpMax = 100;


	public float acceleration;
	public float Attack;
	public float maxSpeed;
	/// <summary>
	/// CarPowerCtr drains a full meter over this many seconds and uses it as the super
	/// transformation's length; 0 gives an infinite drain rate.
	/// </summary>
	public float shapeshiftingDuration;
	public float attackFrequency;
	/// <summary>
	/// CarPowerCtr adds 1 to this and scales power gains by it, so 0.25 makes each gain a quarter
	/// larger.
	/// </summary>
	public float powerRecoverAddition;
	public float hpRecover;
	public enum enSpecialEffectType
	{
		PowerRecoverAddition = 1,
		ChangeDurationAddition = 2,
		HpRecoverAddition = 3,
		StartWithShield = 4,
		StartWithMissile = 5,
		StartWithBomb = 6,
	}
	public string startWithItem = string.Empty;
}
