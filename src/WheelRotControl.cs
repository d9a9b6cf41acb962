/*
 * Keeps a wheel's visible model matched to its WheelCollider and drives a skid particle effect.
 * Each Update copies the collider's world pose onto DisplayNode, unless ChangeUpdateState has
 * turned that off, and then checks for slipping. Terrain trigger callbacks keep a grounded flag
 * that IsConformToSlip and IsBreakAwayTerrain read. A slip needs a player car on terrain with
 * wheel rpm above SlipRPM, body x speed below SlipSpeed, and left or right pressed on the main UI.
 */
using UnityEngine;

/// <summary>
/// 控制车轮的前滚后滚
/// 以及车轮距离地面的位置
/// </summary>
public class WheelRotControl : MonoBehaviour
{
    public WheelCollider SelfWheel;

    public GameObject DisplayNode;

    Vector3 WheelPos;
    Quaternion WheelRoation;

    CarBase _selfCar;
    CarBase selfCar
    {
        get
        {
            if (_selfCar == null)
            {
                _selfCar = GetComponentInParent<CarBase>();
            }
            return _selfCar;
        }
    }

    public GameObject SlipEffect;
    ParticleSystem slipPS;

    bool isSlip;

    Vector3 TempPos = Vector3.zero;



    // Use this for initialization
    void Start()
    {
        if (SlipEffect != null)
        {
            SlipEffect.SetActive(false);
            // The effect starts inactive, and its ParticleSystem is fetched once here.
            slipPS = SlipEffect.GetComponent<ParticleSystem>();

        }

    }

    // Update is called once per frame
    void Update()
    {
        _CheakSelfRotation();
        _CheakSlip();
    }


    /// <summary>
    /// 检测打滑
    /// 1 标记进入平地
    /// 2 轮子转速
    /// 3 小车速度
    /// 4 按下方向键
    /// </summary>
    void _CheakSlip()
    {
        if (SlipEffect == null || slipPS == null || selfCar == null)//自动战斗单位没有控制类
        {
            return;
        }

        if (selfCar.GetCarControlType() == DefineEnum.CarControlType.Player)
        {
            if (IsConformToSlip()
                && (CInstance<BattleFieldManager>.GetInstance().MainUI.isPressLeft() || CInstance<BattleFieldManager>.GetInstance().MainUI.isPressRight()))//玩家单位
            {
                //播放打滑
                isSlip = true;
                // The effect object is switched on here and only switched off in Start. Its fade
                // in and out comes from ramping maxParticles below.
                SlipEffect.SetActive(true);
            }
            else
            {
                isSlip = false;
            }
        }
        else
        {
            isSlip = false;
        }

        //粒子控制渐变
        int tempValue = slipPS.maxParticles;

        if (isSlip)
        {
            tempValue += 1;
        }
        else
        {
            tempValue += -1;
        }

        tempValue = Mathf.Clamp(tempValue, 0, 100);

        slipPS.maxParticles = tempValue;
    }

    bool _canUpdatePosAndRot = true;
    public void ChangeUpdateState(bool state)
    {
        _canUpdatePosAndRot = state;
    }

    /// <summary>
    /// 动态更新车轮位置
    /// </summary>
    void _CheakSelfRotation()
    {
        if (!_canUpdatePosAndRot)
        {
            return;
        }
        // The collider's pose includes suspension travel and spin, so the model follows both.
        SelfWheel.GetWorldPose(out WheelPos, out WheelRoation);
        DisplayNode.transform.rotation = WheelRoation;
        TempPos.x = WheelPos.x;
        TempPos.y = WheelPos.y;
        TempPos.z = WheelPos.z;
        DisplayNode.transform.position = TempPos;
    }

    /// <summary>
    /// 车轮脱离平地的标记
    /// </summary>
    private bool _IsBreakAwayTerrain = true;

    /// <summary>
    /// 是否符合播放打滑
    /// </summary>
    /// <returns></returns>
    bool IsConformToSlip()
    {
        // This reads the _selfCar field directly; _CheakSlip has already filled it through the
        // selfCar property before calling here.
        if (_selfCar == null)
        {
            return false;
        }
        // _IsBreakAwayTerrain starts true, so no slip can show before the first terrain trigger.
        // Example: rpm 600 against SlipRPM 500, vx 1 against SlipSpeed 2, while grounded, counts
        // as slipping.
        return !_IsBreakAwayTerrain
            && Mathf.Abs(SelfWheel.rpm) > _selfCar.GetConfig().SlipRPM
            && Mathf.Abs(_selfCar.GetRigidBody().velocity.x) < _selfCar.GetConfig().SlipSpeed;
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            _IsBreakAwayTerrain = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Stay sets the flag again while any terrain collider overlaps. So after Exit from one
        // terrain collider while still touching another, the wheel counts as grounded again on the
        // next physics step.
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            _IsBreakAwayTerrain = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(DefineLayerName.TerrainLayerName))
        {
            _IsBreakAwayTerrain = true;
        }
    }

    public bool IsBreakAwayTerrain()
    {
        return _IsBreakAwayTerrain;
    }
}
