/*
 * Groups the game's small enums as nested types of one static class, so code names them as
 * DefineEnum.PlayerState and so on. Several carry explicit numbers, which matters wherever the
 * values are cast, stored or compared.
 */
using UnityEngine;

public static class DefineEnum
{
    ///////////////////////////////////////
    public enum MainCameraLookState
    {
        Normal, 
        Near, 
        Faraway
    }
    ///////////////////////////////////////
    public enum PlayerState
    {
        StandBy = 0,
        Move = 1,
        Roll = 2,
        Fall = 3,
        Die = 4
    }

    ///////////////////////////////////////
    public enum WheelDirection
    {
        /// <summary>
        /// Front and Back are +1 and -1 rather than 0 and 1, so casting to int gives values of
        /// opposite sign.
        /// </summary>
        Front = 1,
        Back = -1
    }
    ///////////////////////////////////////
    public enum DriveType
    {
        Precursor = 0, 
        RearGuard = 1, 
        FourAndFour = 2
    }
    ///////////////////////////////////////
    public enum RotateDirection
    {
        Stop = 0,
        Front = 1,
        Back = 2
    }
    ///////////////////////////////////////
    public enum CarControlType
    {
        Unknow = 0,
        Player = 1,
        Participant = 2,  // 参赛者
        Boss = 3,   // Boss
        EnemyPlane = 4   // 敌机
    }
    ///////////////////////////////////////
    public enum PersionStepState
    {
        /// <summary>
        /// Only one member, set to 2; the values 0 and 1 have no name, and a default field of this
        /// type holds 0.
        /// </summary>
        reborn = 2  // 复活
    }
    ///////////////////////////////////////
    public enum DisplayZorder
    {
        /// <summary>
        /// The numbers rise from Robot to Item, so sorting by these values puts Robot lowest and
        /// Item highest.
        /// </summary>
        Robot = 1000,
        Player = 3000,
        Obstacle = 3500,
        Item = 4000
    }
    ///////////////////////////////////////
    public enum AutoRotaionState
    {
        LeftAndRight,
        FrontAndBack
    }
    ///////////////////////////////////////
    public enum AnimatorStateType
    {
        Run,
        Attack1,
        Attack2,
        Attack3,
        Hurt,
        Dead
    }
    ///////////////////////////////////////
    public enum BulletType
    {
        Base,
        Follow
    }
    ///////////////////////////////////////
    public enum GiftBagID
    {
        /// <summary>
        /// Eight consecutive ids from 300005 to 300012; casting an id outside that range still
        /// compiles but matches no member.
        /// </summary>
        JiaBiNa = 300005,
        JiYaDuo = 300006,
        SuoLi = 300007,
        KaWeiLi = 300008,
        ShenMeiLa = 300009,
        Resurgence = 300010,
        Support = 300011,
        YiMao = 300012
    }
    ///////////////////////////////////////
    public enum AdditionTypeOfCar
    {
        /// <summary>
        /// No explicit numbers, so Invincible is 0 and SpeedUpLevel is 1.
        /// </summary>
        Invincible,
        SpeedUpLevel

    }
}
