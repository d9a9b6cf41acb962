/*
 * Applies brake and reverse torque to one WheelCollider. Init must run before braking, because it
 * fetches the collider, sets forward friction stiffness to 1.7 and resets direction and speed
 * level. Break sets a flag that _MaxSpeedLimitForBreak reads each Update, using the body's x speed
 * and the wheel's rpm to choose the torques. ChangeWheelEnable switches the collider object and
 * the WheelRotControl found in a parent.
 */
using UnityEngine;

public class WheelMoveControl : MonoBehaviour
{
    [HideInInspector]
    public CarBase SelfCar;
 
    //获取根节点的Rigidbody
    [HideInInspector]
    public Rigidbody SelfBody;

    /// <summary>
    /// 标记是否被用到
    /// </summary>
    public bool isUsed = true;

    private WheelCollider SelfWheel;

    /// <summary>
    /// 设置轮前进后退
    /// 1 前进 -1后退
    /// </summary>
    public float CurrentDirection;

    public struct StrWheelControlValue
    {
        //基础扭矩
        public float BaseMotor;
        //基础刹车
        public float BaseBreak;
        //基础转速
        public float MaxRpm;
    }

    WheelMoveControl.StrWheelControlValue _myValue;

    public WheelMoveControl.StrWheelControlValue MyValue
    {
        get { return _myValue; }
        set { _myValue = value; }
    }

    private void Awake()
    {
        // GetComponentInParent also checks this object, so a Rigidbody here or on any ancestor is
        // found.
        SelfBody = GetComponentInParent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isUsed)
        {
            // A wheel marked unused switches itself off on its first Update and stays off until
            // something enables it again.
            enabled = false;
            return;
        }
        _MaxSpeedLimitForBreak();
    }

    WheelRotControl _wheelDisplayCtr;
    WheelRotControl wheelDisplayCtr
    {
        get
        {
            if (_wheelDisplayCtr == null)
            {
                _wheelDisplayCtr = transform.GetComponentInParent<WheelRotControl>();
            }
            return _wheelDisplayCtr;
        }
    }



    #region 移动相关
    /// <summary>
    /// 当前速度等级(有几个加一次)
    /// </summary>
    int SpeedLevel;

    /// <summary>
    /// 控制速度
    /// </summary>
    private void _MaxSpeedLimitForBreak()
    {
        float currentSpeedV = SelfBody.velocity.x;
        tempSpeed = currentSpeedV;

        // The body's speed is recorded before this check, so tempSpeed updates even before Init
        // has found a collider.
        if (SelfWheel == null)
        {
            return;
        }

        if (isBreak)
        {
            // Example: moving forward at vx 5 puts BaseBreak on as brake torque with no motor. At
            // vx 1 or below, motor torque -BaseBreak drives the car backward. Once the wheel spins
            // past -300 rpm, motor torque is cut, which limits reverse speed.
            if (SelfWheel.rpm < -300)
            {
                SelfWheel.motorTorque = 0;
            }
            else
            {
                if (currentSpeedV > 1f)
                {
                    SelfWheel.brakeTorque = MyValue.BaseBreak;
                    SelfWheel.motorTorque = 0;
                }
                else
                {
                    SelfWheel.motorTorque = -MyValue.BaseBreak;
                    SelfWheel.brakeTorque = 0;
                }
            }           
        }
        else
        {
            // Releasing the brake leaves motor torque as it is, so torque set by other code
            // carries on.
            SelfWheel.brakeTorque = 0;
        }

        //for test
        TempMotor = SelfWheel.motorTorque;
        TempBreak = SelfWheel.brakeTorque;
        TempRPM = SelfWheel.rpm;
    }

    public float TempMotor;
    public float TempBreak;
    public float TempRPM;
    public float tempSpeed;

    #endregion

    public void ChangeDirection(int state)
    {
        CurrentDirection = state;
    }

    /// <summary>
    /// 是否刹车
    /// </summary>
    private bool isBreak;
    public void Break(bool b)
    {
        isBreak = b;
        // Releasing the brake clears both torques at once. SelfWheel must already be set by Init.
        if (!isBreak)
        {
            SelfWheel.brakeTorque = 0;
            SelfWheel.motorTorque = 0;
        }
    }
    public void SpeedLevelChange(bool LevelUp)
    {
        // Raising the speed level also releases the brake. The level never drops below 0, so
        // lowering it at 0 leaves it at 0.
        if (LevelUp)
        {
            SpeedLevel++;
            Break(false);
        }
        else
        {
            SpeedLevel--;
            if (SpeedLevel < 0)
            {
                SpeedLevel = 0;
            }
        }
    }

    public void Init()
    {
        SelfWheel = GetComponent<WheelCollider>();
        if (SelfWheel != null)
        {
            // WheelFrictionCurve is a struct, so the changed copy has to be assigned back for the
            // new stiffness to take effect.
            WheelFrictionCurve forwardFriction = SelfWheel.forwardFriction;
            forwardFriction.stiffness = 1.7f;
            SelfWheel.forwardFriction = forwardFriction;
        }
        
        CurrentDirection = 1;
        SpeedLevel = 0;
    }


    public void ChangeWheelEnable(bool state)
    {
        // This needs both the parent WheelRotControl and the collider to exist.
        wheelDisplayCtr.ChangeUpdateState(state);
        SelfWheel.gameObject.SetActive(state);
    }
}
