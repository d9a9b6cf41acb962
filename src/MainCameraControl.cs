/*
 * Drives the main camera in a run. Begin records the camera's offset from the player car. After
 * that the camera follows the car in x, and in y unless the level's background does not roll, and
 * a ratchet keeps x from dropping more than a backing distance behind the furthest point reached.
 * Outside uniform motion, Update maps the car's horizontal speed to a view state and tweens
 * CurrentField, which is copied to the main and effect cameras. In uniform motion, or while an
 * extra x offset is set, ToOffsetX tweens that offset and the background camera is pushed forward
 * each follow step.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class MainCameraControl : MonoBehaviour {
    [Header("主角对象")]
    public GameObject PlayerCarObj;
    [Header("自身相机")]
    public Camera SelfCamera;
    [Header("特效相机")]
    public Camera EffectCamera;
    [Header("背景相机")]
    public Camera BackGroundCamera;
    float CameraOffsetZ; //相机与场景中地平线的固定偏移值(不推荐更改)
    [Header("相机允许最远视距（弃用）")]
    public float MaxStadiaOffsetZ;  //视距距离采用偏移CameraOffsetZ变化实现 （ 弃用
    [Header("视距更改多长时间到达峰值（弃用）")]
    public float DurationMax;    //(弃用)
    float CurrentStadiaZCount;  //(弃用)
    [Header("汽车离开地面多远 开始拉伸镜头 反之拉近（弃用）")]
    public float GoChangeByDistance;
    [Header("当前视角状态")]
    public DefineEnum.MainCameraLookState CurrentStadiaState; //视角状态

    float StadiaZChangeSpeed;   //(弃用)
    Vector2 NormalOffsetWithCar;//相机与汽车的位置偏移
    [Header("相机额外偏移的最值  x最小   y最大")]
    public Vector2 MaxOffsetWithCar;//相机与小车额外的偏移
    private float CurrentOffsetAdd;  //相机额外偏移值
    private float CurrentTargetOffsetAdd;  //相机希望达到的额外偏移值

    [Header("相机额外偏移速度 每秒几米")]
    public float OffsetWithCarSpeed = 3;//额外偏移速度 每秒几米
    private float BackingDistance;  //小车离开屏幕的距离
    private float BackingPositionX;   //当前相机背面的坐标位置
    Tweener _currentTweener = null;                  //通用动画
    Tweener _fieldTweener = null;                    //焦距动画

    bool LevelEnd = false;
    bool LockPositionY = false; //相机不能上下移动 

    [Header("匀速下，背景相机的速度")]
    public float UniforMotioinSpeed = 0.2f;

    bool _following = false;
    public bool IsLoackPositionY
    {
        get { return LockPositionY; }
    }
    [Header("相机焦距控制")]
    public FieldOfViewAttr _fieldOfViewAttr;
    [Header("相机抖动控制")]
    public ShakeAttr _shakeAttr;
    public bool FollowByLateUpdate = true;
    void Awake() {
        CInstance<BattleFieldManager>.GetInstance().MainCamera = this;
        CameraOffsetZ = transform.localPosition.z;
        CurrentStadiaState = DefineEnum.MainCameraLookState.Normal;
        StadiaZChangeSpeed = MaxStadiaOffsetZ / DurationMax;
        CurrentStadiaZCount = 0f;
        BackingPositionX = 0f;
        CurrentOffsetAdd = 0f;
        // The first field-of-view tween starts from the camera's current value.
        CurrentField = SelfCamera.fieldOfView;

        _following = true;
    }

    [NonSerialized]
    public PlayerControl playerControl;
    bool _isBegin;
    /// <summary>
    /// Nothing in Update, FixedUpdate or LateUpdate runs until this is called. The offsets come
    /// from current positions, so both objects must already be placed.
    /// </summary>
    public void Begin()
    {
        _isBegin = true;
        // E.g. a configured backing distance of 10 gives 6.5.
        BackingDistance = PlayerCarObj.GetComponentInChildren<CarBase>().GetConfig().BackingDistance - 3.5f;
        NormalOffsetWithCar.x = transform.position.x - PlayerCarObj.transform.position.x;
        NormalOffsetWithCar.y = transform.position.y - PlayerCarObj.transform.position.y;
        // The camera keeps its height when the background does not roll.
        LockPositionY = ! CInstance<BattleFieldManager>.GetInstance().battleConfig.IsBackgroundRoll;
        playerControl = CInstance<BattleFieldManager>.GetInstance().PlayerCtr;
    }
    void Update() {
        if (!_isBegin) return;
        CheckSpeedToField();
        _StadiaUpdate();
    }
    public void Shake() {
        Shake(_shakeAttr.duration);
    }
    public void Shake(float time) {
        // Killing running tweens and recentring first keeps successive shakes from stacking an
        // offset.
        SelfCamera.transform.DOKill();
        SelfCamera.transform.localPosition = Vector3.zero;
        SelfCamera.transform.DOShakePosition(time, _shakeAttr.power);
    }

    public void Shake(float time, float strength)
    {
        SelfCamera.transform.DOKill();
        SelfCamera.transform.localPosition = Vector3.zero;
        // This overload shakes only in x and y.
        SelfCamera.transform.DOShakePosition(time,new Vector3(strength,strength,0));
    }


    bool startUniforMotioin = false;
    /// <summary>
    /// This is the current background push per follow step, ramped toward UniforMotioinSpeed.
    /// </summary>
    float TmpUniforMotioinSpeed;

    /// <summary>
    /// Following runs either here or in LateUpdate, chosen by FollowByLateUpdate, never both. The
    /// backing limit is applied after the follow step, so the follow cannot undo it.
    /// </summary>
    public void FixedUpdate() {
        if (!_isBegin) return;

        if (FollowByLateUpdate) return;
        if (!LevelEnd) {
            FollowWithPlayerSmooth();
            _BackingDistanceUpdate();
        }
    }

    void LateUpdate() {
        if (!_isBegin) return;

        if (!FollowByLateUpdate) return;
        if (!LevelEnd) {
            FollowWithPlayerSmooth();
            _BackingDistanceUpdate();
        }
    }

    void FollowWithPlayerSmooth() {
        if (PlayerCarObj == null) return;
        float x = 0;

        //Start Offset

        if (playerControl.isUniforMotioin || CurrentOffsetAdd != 0) {
            // Uniform motion, or a leftover extra offset, adds CurrentOffsetAdd to the follow x.
            x = PlayerCarObj.transform.GetPositionX() + NormalOffsetWithCar.x + CurrentOffsetAdd;
            if (BackGroundCamera != null && CInstance<BattleFieldManager>.GetInstance().PlayerCar != null && CInstance<BattleFieldManager>.GetInstance().PlayerCar.isAlive()) {
                // The push ramps by 1 per second until it passes the target, then holds it: with
                // target 0.2, a value of 0.19 and a 0.02 s step becomes 0.21, then 0.2.
                if (UniforMotioinSpeed > TmpUniforMotioinSpeed)
                {
                    TmpUniforMotioinSpeed += Time.deltaTime * 1f;
                }
                else
                {
                     TmpUniforMotioinSpeed = UniforMotioinSpeed;
                }
                // The push is added per call, so its rate depends on the call rate, not on the
                // car's speed.
                BackGroundCamera.transform.localPosition = new Vector3(BackGroundCamera.transform.localPosition.x + TmpUniforMotioinSpeed, BackGroundCamera.transform.localPosition.y, BackGroundCamera.transform.localPosition.z);
            }
        }
        else {
            x = PlayerCarObj.transform.position.x + NormalOffsetWithCar.x;
        }
        //End Offset

        if (LockPositionY) {
            transform.position = new Vector3(x, transform.position.y, transform.position.z);
        }
        else {
            transform.position = new Vector3(x, PlayerCarObj.transform.position.y + NormalOffsetWithCar.y, transform.position.z);
        }
    }
    #region Stadia
    private float CurrentField;

    void _StadiaUpdate() {
        // CurrentField is copied each frame so the tweened value reaches both cameras.
        SelfCamera.fieldOfView = CurrentField;
        EffectCamera.fieldOfView = CurrentField;
    }
    void StadiaChange(DefineEnum.MainCameraLookState state) {
        // The same state is skipped, so a running tween is not restarted every frame.
        if (state == CurrentStadiaState) return;
        // The running field tween is killed, so only one drives CurrentField.
        if (_fieldTweener != null) _fieldTweener.Kill();
        // FieldInterval x is Near, y is Normal and z is Faraway.
        switch (state) {
            case DefineEnum.MainCameraLookState.Normal:
                _fieldTweener = DOTween.To(() => CurrentField, x => CurrentField = x, _fieldOfViewAttr.FieldInterval.y, _fieldOfViewAttr.duration);
                break;
            case DefineEnum.MainCameraLookState.Near:
                _fieldTweener = DOTween.To(() => CurrentField, x => CurrentField = x, _fieldOfViewAttr.FieldInterval.x, _fieldOfViewAttr.duration);
                break;
            case DefineEnum.MainCameraLookState.Faraway:
                _fieldTweener = DOTween.To(() => CurrentField, x => CurrentField = x, _fieldOfViewAttr.FieldInterval.z, _fieldOfViewAttr.duration);
                break;
        }
        CurrentStadiaState = state;
    }
    
    /// <summary>
    /// Ground within GoChangeByDistance below the car picks Near; no ground picks Faraway.
    /// </summary>
    void _RayCheackCollideOfCar() {
        bool isFall = Physics.Raycast(PlayerCarObj.transform.position, Vector3.down, GoChangeByDistance, LayerMask.GetMask(DefineLayerName.TerrainLayerName));
        if (isFall) {
            StadiaChange(DefineEnum.MainCameraLookState.Near);
        }
        else {
            StadiaChange(DefineEnum.MainCameraLookState.Faraway);
        }
    }
    void CheckSpeedToField()
    {
        // Uniform motion always means Normal, whatever the speed.
        if (playerControl.isUniforMotioin)
        {
            StadiaChange(DefineEnum.MainCameraLookState.Normal);
            return;
        }
        // Without a rigidbody the state is left as it is.
        if (CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetRigidBody()==null) return;
        float x = CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetRigidBody().velocity.x;
        // E.g. with SpeedInterval (5, 15), a speed of 20 gives Faraway, 3 gives Near, and 10 or
        // exactly 15 gives Normal.
        if (x > _fieldOfViewAttr.SpeedInterval.y)
            StadiaChange(DefineEnum.MainCameraLookState.Faraway);
        else if (x < _fieldOfViewAttr.SpeedInterval.x)
            StadiaChange(DefineEnum.MainCameraLookState.Near);
        else
            StadiaChange(DefineEnum.MainCameraLookState.Normal);
    }

    #endregion

    #region Method
    /// <summary>
    /// BackingPositionX only rises, and the camera is pulled up to it. With BackingDistance 6.5 and
    /// x 20 it becomes 13.5, so a later x of 12 becomes 13.5. It starts at 0, so x never stays
    /// below 0 once this runs.
    /// </summary>
    void _BackingDistanceUpdate() {
        float x = transform.position.x - BackingDistance;
        if (x > BackingPositionX)
            BackingPositionX = x;
        if (transform.position.x < BackingPositionX) {
            transform.position = new Vector3(BackingPositionX, transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// 设置额外偏移值
    /// </summary>
    public void ToOffsetX(int direction) {
        // This only acts in uniform motion or while an offset is still applied, and not after the
        // level ends.
        if (!playerControl.isUniforMotioin&& CurrentOffsetAdd == 0) return;
        if (LevelEnd) return;
        if (_currentTweener != null && _currentTweener.IsPlaying()) {
            // Only one offset tween runs at a time; the new one starts from wherever the old one
            // stopped.
            _currentTweener.Kill();
        }

        CurrentTargetOffsetAdd = 0;
        // A positive direction aims for MaxOffsetWithCar.y, a negative one for x, and zero goes
        // back to no offset.
        if (direction > 0) {
            CurrentTargetOffsetAdd = MaxOffsetWithCar.y;
        }
        else if (direction < 0) {
            CurrentTargetOffsetAdd = MaxOffsetWithCar.x;
        }
        else {
            CurrentTargetOffsetAdd = 0;
        }

        // Duration is distance over speed: going from 0 to 2 at 3 per second takes about 0.67 s.
        float time = CurrentOffsetAdd - CurrentTargetOffsetAdd;
        time = time > 0 ? time : -time;
        time = time / OffsetWithCarSpeed;

        _currentTweener = DOTween.To(() => CurrentOffsetAdd,x => CurrentOffsetAdd = x, CurrentTargetOffsetAdd, time);
        _currentTweener.OnComplete(() => { });
    }

    public void SetStopOfEnd() {
        // Stops following and cancels any Invoke calls on this component.
        LevelEnd = true;
        CurrentStadiaZCount = 0f;
        CancelInvoke();
    }
    public Camera GetCamera() {
        return SelfCamera;
    }

    #endregion
    /// <summary>
    /// SpeedInterval holds the Near and Faraway speed limits; FieldInterval holds the Near, Normal
    /// and Faraway fields of view.
    /// </summary>
    [Serializable]
    public struct FieldOfViewAttr
    {
        [SerializeField]
        [Header("速度变化区间")]
        public Vector2 SpeedInterval;
        [SerializeField]
        [Header("使用时间")]
        public float duration;
        [SerializeField]
        [Header("焦距变化区间")]
        public Vector3 FieldInterval;
    }
    /// <summary>
    /// Holds the per-axis shake strength and the duration used by Shake().
    /// </summary>
    [Serializable]
    public struct ShakeAttr
    {
        [SerializeField]
        [Header("相机抖动力度")]
        public Vector3 power;
        [Header("持续时间")]
        [SerializeField]
        public float duration;
    }
}
