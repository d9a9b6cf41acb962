/*
 * Turns input calls into actions on the player's car, which it takes from the BattleFieldManager
 * singleton. Awake registers this controller with the manager. Public methods such as ToRoll,
 * Break, Nitrogen, Fire and Jump either set flags or pass the request on to the car's move and
 * rotate controls. Several of them also shift the main camera's x offset. Update keeps applying
 * the current roll direction and, while fire is held, sends the fire command again each frame.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

    CarBase SelfCar;

    public bool isUniforMotioin
    {
        get
        {
            bool state = false; 
            // The getter reports false when there is no car yet. The setter needs a car to exist.
            if(_GetCar() != null)
            {
                state = _GetCar().GetMoveControl().isUniforMotioin;
            } 
            return state;
        }
        set{
            _GetCar().GetMoveControl().isUniforMotioin = value;
        }
    }

    bool isFire;
    bool isRolling;
    DefineEnum.RotateDirection RollState;
    bool isDoBreak;

    #region for test

    /// <summary>
    /// 背景
    /// </summary>
    public GameObject testBackGround;

    /// <summary>
    /// 玩家信息显示层
    /// </summary>
    public GameObject TestPlayerLayer;

    /// <summary>
    /// 天气系统
    /// </summary>
    public GameObject WeatherLayer;

    int Teststate;
    #endregion

    // Use this for initialization
    void Awake () {
        RollState = DefineEnum.RotateDirection.Stop;
        isRolling = false;

        // Registering in Awake lets the manager reach this controller before any Start methods
        // run.
        CInstance<BattleFieldManager>.GetInstance().PlayerCtr = this;

        isFire = false;

        Teststate = 0;
    }
	
	// Update is called once per frame
	void Update () {
        _RollUpdate();
        _FireUpdate();
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// The car is cached after the first successful lookup. Until the manager has a PlayerCar this
    /// returns null, and the callers that check for null do nothing.
    /// </summary>
    private CarBase _GetCar()
    {
        if (SelfCar == null)
        {
            SelfCar = CInstance<BattleFieldManager>.GetInstance().PlayerCar;
        }
        return SelfCar;
    }

    /// <summary>
    /// 滚轴移动部分
    /// </summary>
    void _RollUpdate()
    {
        if (_GetCar() == null)
        {
            return;
        }

        // Only Front and Back are applied each frame; the Stop state does nothing.
        if (isRolling)
        {
            if (RollState == DefineEnum.RotateDirection.Front)
            {
                _GetCar().GetRotateControl().RollUpdate(DefineEnum.RotateDirection.Front);
            }
            else if (RollState == DefineEnum.RotateDirection.Back)
            {
                _GetCar().GetRotateControl().RollUpdate(DefineEnum.RotateDirection.Back);
            }
        }
    }


    public void StopRoll()
    {
        // The roll state is cleared even when no car exists yet; only the rotate control's
        // StopRoll call needs one.
        if (isRolling)
        {
            isRolling = false;
            RollState = DefineEnum.RotateDirection.Stop;

            if (_GetCar() == null)
            {
                return;
            }
            _GetCar().GetRotateControl().StopRoll();
        }
    }

    public void ToRoll(DefineEnum.RotateDirection state)
    {
        // The direction is stored before the car check, so _RollUpdate uses it once a car appears.
        // StartRoll is only called when a car already exists.
        isRolling = true;
        RollState = state;

        if (_GetCar()==null)
        {
            return;
        }
        _GetCar().GetRotateControl().StartRoll();
    }


    public void Nitrogen()
    {
        if (_GetCar() == null)
        {
            return;
        }
        // A boost is refused at zero nitrogen. A started boost shifts the camera offset to -1, and
        // NitrogenStop puts it back to 0.
        if (_GetCar().GetNitrogenPercentage() == 0) { return; }
        _GetCar().GetMoveControl().Nitrogen();
        CInstance<BattleFieldManager>.GetInstance().MainCamera.ToOffsetX(-1);
    }

    public void NitrogenStop()
    {
        if (_GetCar() == null)
        {
            return;
        }

        _GetCar().GetMoveControl().NitrogenStop();

        CInstance<BattleFieldManager>.GetInstance().MainCamera.ToOffsetX(0);

        GameLog.Log("0");
    }

    public void Break(bool b)
    {
        // Repeating the same value returns early. Because isDoBreak starts false, a first
        // Break(false) does nothing.
        if(isDoBreak == b) {
            return;
        } 
        isDoBreak = b;
        _GetCar().GetMoveControl().IsBreaking = b;
        // In uniform-motion mode only the IsBreaking flag is set, and the move control's Break is
        // not called.
        if (!isUniforMotioin)
        {
            _GetCar().GetMoveControl().Break(b);
        }

        float vX = _GetCar().GetRigidBody().velocity.x;

        // The camera only shifts while braking faster than 1.2 in x, toward +1 in uniform mode and
        // -1 otherwise. Braking at vx 5 in normal mode gives -1, and at vx 1.0 it gives 0.
        int symbol = isUniforMotioin ? 1 : -1;
        if(b && Mathf.Abs(vX)>1.2f) {
            CInstance<BattleFieldManager>.GetInstance().MainCamera.ToOffsetX(symbol);
        } else {
            CInstance<BattleFieldManager>.GetInstance().MainCamera.ToOffsetX(0);
        }
    }

    public void Accelerator()
    {
        _GetCar().GetMoveControl().Accelerator();
    }

    public void AcceleratorStop()
    {
        _GetCar().GetMoveControl().AcceleratorStop();
    }

    public void Fire()
    {
        // Fire only sets the flag; _FireUpdate sends the fire command each frame while the flag
        // holds.
        isFire = true;
    }
    public void UnFire()
    {
        isFire = false;
        // Releasing fire sends the stop command at once rather than waiting for an Update.
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.ChangeFire(false, 1);
        
    }
    void _FireUpdate()
    {
        if (!isFire)
        {
            return;
        }
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.ChangeFire(true, 1);
    }

    public void Shapeshifting()
    {
        UnFire();
        // This uses the SelfCar cache, which is filled by an earlier _GetCar call.
        SelfCar.Shapeshifting();
    }

    public void SuperShapeshifting()
    {
        UnFire();
        SelfCar.SuperChange();
    }

    public void Jump()
    {
        // The jump only goes ahead when the move control allows it. The move lock is released
        // first, then the jump is made.
        if (_GetCar().GetMoveControl().canJump)
        {
            // 摧毁限制条件
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetUnLockMove();
            _GetCar().GetMoveControl().Jump();
        }
    }

    // 用于触摸点和角度的判断
    void _FireUpdateByTouch()
    {
        // 看看当前隐藏UI上是否有按钮
        bool hasTouchUI = false;
        // Each touch that is beginning, moving or held is ray-cast from the UI camera against the
        // UI layer.
        foreach (Touch touch in Input.touches)
        {
            if (!hasTouchUI)
            {
                // 在Touch Began、Moved、Stationary阶段获得摄像机射出去的射线
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    // 获得主摄像机
                    Camera _camera = CInstance<BattleFieldManager>.GetInstance().MainCamera.GetCamera();
                    // UI摄像头
                    Camera _uiCamera = CInstance<GameManager>.GetInstance()._uiCamera;

                    // 利用手机触摸的位置当做点碰射点来生成射线
                    Ray ray = _uiCamera.ScreenPointToRay(touch.position);
                    RaycastHit hit;

                    bool isCollider = Physics.Raycast(ray, out hit, 1000, LayerMask.GetMask(DefineLayerName.UILayerName));
                    //如果打在按钮上
                    if (isCollider)
                    {
                        // A hit on the UI returns from the whole method, so no later touch is
                        // looked at this frame.
                        return;
                    }
                    _GetCar().FireWithDirection(touch.position);
                    // Once one touch has fired, the flag skips all remaining touches.
                    hasTouchUI = true;
                }
            }
        }
    }
}
