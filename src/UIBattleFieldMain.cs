/*
 * Drives the in-battle HUD around the player's car. It turns button touches, clicks and keyboard
 * keys into calls on the battle manager's player controller, and shows score, distance, HP, power,
 * the clock, boss progress and three star goals. Awake registers this component as the manager's
 * MainUI, and _GetUI caches the child widgets and enables input. UIStart binds button handlers,
 * starts the countdown and builds the star goals; when the countdown ends, the HUD opens and the
 * car and game timer start. Each frame Update polls the keyboard and advances the timer, while the
 * manager pushes values in through RefreshDistance, RefreshHp, RefreshPowerPoint and AddScoreNum.
 * StarMsc and the kill, score and ruby change events are static and shared, so InitStarMsc resets
 * them and OnDestroy clears them after GameOver destroys this component.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIBattleFieldMain : UIBattleBase
{
    /// <summary>
    /// Chooses which pair of player-controller calls the right/nitrogen button drives: Nitrogen and
    /// NitrogenStop when true, Accelerator and AcceleratorStop when false. DoPlayerRight and
    /// DoPlayerRightUp both branch on it.
    /// </summary>
    [Tooltip("使用氮气(true)或油门(false)")]
    public bool UseNitrogenOrAccelerator = true;
    public GameObject TopUI;
    public GameObject BottomUI;
    public GameObject PauseUI;
    public GameObject WarningUI;
    public MyFrameAnimation CountTimeUI;

    /// <summary>
    /// Static and assigned only in InitStarMsc, which UIStart reaches. BeginGuide01, ChangeStar,
    /// the SetType methods and _MainUIState all dereference it, so they rely on UIStart having run
    /// first.
    /// </summary>
    public static GameObject StarMsc;
    public UILabel Star1Label;
    public UILabel Star2Label;
    public UILabel Star3Label;
    public GameObject SuperChange;

    private Animator _SelfAni;

    public GameObject PowerBox;
    public GameObject ItemBox;
    public GameObject supportBox;
    public UILabel supportNumber;
    /// <summary>
    /// Power widgets found in _GetUI. The bar shows the charge. The icon turns white with the
    /// effect on at full charge (RefreshPowerPoint), and turns black with the effect off when
    /// ClickPower spends it.
    /// </summary>
    private PowerSlotBarCtr PowerBar;
    private UISprite PowerIcon;
    private GameObject _powerEffect;

    private ScoreAddControl ScoreCtr;
    private BossHpUIControl BossHpUI;

    public GameObject ItemClickEffect;
    public GameObject nitorgenWran;

    public float nitorgenPercent = 0.95f;

    private GameObject DistanceGroup;
    /// <summary>
    /// Truncated to whole units in RefreshDistance, so 123.9 becomes 123. GameOver also stores it
    /// as the task distance.
    /// </summary>
    private int DistanceNum;        //玩家目前行走距离
    private UILabel DistanceLabel;
    private UISlider DistanceSild;
    /// <summary>
    /// Local x the boss icon reaches once a whole BossDistanceInterval has been covered.
    /// RefreshDistance scales it by the covered fraction, so half the interval puts the icon at
    /// -137.5.
    /// </summary>
    private float BossIconPxMax = -275;
    private GameObject SkillButton;

    private GameObject GameTimeGroup;
    private UILabel GameTimeLab;
    public float CurrentGemeTime
    {
        get { return _GameTime; }
    }

    /// <summary>
    /// _GameTime counts elapsed unpaused seconds from the end of the countdown. GameTimeCount is
    /// what the clock label shows: it counts down from the limit on timed levels and up from 0
    /// otherwise. timeInterval is a sub-second counter that wraps each second.
    /// </summary>
    private float _GameTime;
    private float GameTimeCount;
    private bool GameTimeRun;
    private float timeInterval;

    private UISlider RoleHpBar;

    /// <summary>
    /// Distance between boss encounters on endless maps. It is read from the battle config in
    /// _GetUI before _nextBossDistance is seeded from it.
    /// </summary>
    private float BossDistanceInterval;
    public float NextBossDistance
    {
        get { return _nextBossDistance; }
    }
    /// <summary>
    /// Equals StartOnDistance + BossDistanceInterval. RefreshDistance creates a boss once the
    /// reported distance reaches it.
    /// </summary>
    private float _nextBossDistance;
    /// <summary>
    /// Start of the current boss segment. It is 0 at first, then becomes the car's x position
    /// whenever NextBoss runs.
    /// </summary>
    private float StartOnDistance = 0;
    private Transform BossIconTrm;
    private bool BossRuning;//运行中，达到下一个boss阶段转true

    private bool IsMainDidsplay;//是否正在显示状态中

    private UISprite ItemIcon;
    private WarningUIControl WarningCtr;

    private bool isGameOver;

    private bool isFirstMusic = true;

    /// <summary>
    /// One-shot flag. RefreshDistance clears it the first time the distance reaches 100, so the
    /// scene 202 guide check happens at most once per instance.
    /// </summary>
    private bool IsOpenGuide = true;

    /// <summary>
    /// 是否可操作
    /// </summary>
    private bool CanOperation = false;

    protected override void Awake()
    {
        // base.Awake runs first. Then the manager gets this component as MainUI, so its later
        // Refresh calls reach this HUD. The pause panel starts hidden.
        base.Awake();
        CInstance<BattleFieldManager>.GetInstance().MainUI = this;
        PauseUI.SetActive(false);
    }

    public override void Update()
    {
        // Keyboard polling and the timer run every frame after the base update, whatever
        // CanOperation holds.
        base.Update();
        _KeyBoardCheack();
        _GameTimeUpdate();
    }

    /// <summary>
    /// 是否一直按住
    /// </summary>
    /// <returns></returns>
    public bool isPressRight()
    {
        // Reports whether the nitrogen button is held by reading its NGUI button state this frame.
        // isPressLeft below does the same for Bnt_Left.
        bool isLongPress = false;
        UIButton uibtn = GetButtonByName("Bnt_Nitrogen");
        if (uibtn.state == UIButtonColor.State.Pressed)
        {
            isLongPress = true;
        }
        return isLongPress;
    }

    public bool isPressLeft()
    {
        bool isLongPress = false;
        UIButton uibtn = GetButtonByName("Bnt_Left");
        if (uibtn.state == UIButtonColor.State.Pressed)
        {
            isLongPress = true;
        }
        return isLongPress;
    }

    #region 逻辑处理

    /// <summary>
    /// Right/nitrogen action. On the ground it starts nitrogen or acceleration, as
    /// UseNitrogenOrAccelerator selects. Once the car is off the terrain it stops that boost
    /// instead, then either zeroes the controller's local rotation when isUniforMotioin is set or
    /// rolls the car Back. It returns early while no player car exists.
    /// </summary>
    private void DoPlayerRight()
    {
        if(CInstance<BattleFieldManager>.GetInstance().PlayerCar == null)
        {
            return;
        }
        if (CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().IsBreakAwayFromTerrain)
        {
            if (UseNitrogenOrAccelerator)
            {
                CInstance<BattleFieldManager>.GetInstance().PlayerCtr.NitrogenStop();
            }
            else
            {
                CInstance<BattleFieldManager>.GetInstance().PlayerCtr.AcceleratorStop();
            }
            if (CInstance<BattleFieldManager>.GetInstance().PlayerCtr.isUniforMotioin)
            {
                CInstance<BattleFieldManager>.GetInstance().PlayerCtr.transform.localEulerAngles = Vector3.zero;
            }
            else
            {
                CInstance<BattleFieldManager>.GetInstance().PlayerCtr.ToRoll(DefineEnum.RotateDirection.Back);
            }
        }
        else
        {
            if (UseNitrogenOrAccelerator)
            {
                CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Nitrogen();
            }
            else
            {
                CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Accelerator();
            }
        }
    }

    /// <summary>
    /// Left action. It rolls the car Front while airborne and otherwise brakes with Break(true);
    /// DoPlayerLeftUp releases the brake with Break(false).
    /// </summary>
    private void DoPlayerLeft()
    {
        if (CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().IsBreakAwayFromTerrain)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.ToRoll(DefineEnum.RotateDirection.Front);
        }
        else
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Break(true);
        }
    }
    #endregion

    #region 前端调用
    public void DoPlayerRightForGui()
    {
        // The GUI entry points start a coroutine, so the action runs one frame later rather than
        // inside the UI event callback.
        StartCoroutine(doPlayerRightUpdateForGui());
    }

    public void DoPlayerRightUpForGui()
    {
        DoPlayerRightUp();
    }

    private IEnumerator doPlayerRightUpdateForGui()
    {
        yield return null;
        DoPlayerRight();
    }

    public void DoPlayerLeftForGui()
    {
        StartCoroutine(doPlayerLeftUpdateForGui());
    }

    public void DoPlayerLeftUpForGui()
    {
        DoPlayerLeftUp();
    }

    private IEnumerator doPlayerLeftUpdateForGui()
    {
        yield return null;
        DoPlayerLeft();
    }
    #endregion

    #region 鼠标按住按钮不放事件
    /// <summary>
    /// Release of the right button. It stops any roll and the boost chosen by
    /// UseNitrogenOrAccelerator, which covers both the ground and the airborne branch of
    /// DoPlayerRight.
    /// </summary>
    public void DoPlayerRightUp()
    {
        CInstance<BattleFieldManager>.GetInstance().PlayerCtr.StopRoll();
        if (UseNitrogenOrAccelerator)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.NitrogenStop();
        }
        else
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.AcceleratorStop();
        }
    }

    /// <summary>
    /// Release of the left button. It stops a roll started in the air and lifts a brake set on the
    /// ground.
    /// </summary>
    public void DoPlayerLeftUp()
    {
        CInstance<BattleFieldManager>.GetInstance().PlayerCtr.StopRoll();
        CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Break(false);
    }
    #endregion

    /// <summary>
    /// Called by the base class while a button stays held, so the held action repeats by button
    /// name. When the car's nitrogen is at zero, the nitrogen button is removed from long-touch
    /// tracking instead of boosting.
    /// </summary>
    protected override void _LongTouch(GameObject go)
    {
        if (CanOperation == false)
        {
            return;
        }
        if (go.name.CompareTo("Bnt_Nitrogen") == 0)
        {
            if (CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetNitrogenPercentage() == 0)
            {
                RemoveForLongTouch(go);
            }
            else
            {
                DoPlayerRight();
            }
        }

        if (go.name.CompareTo("Bnt_Left") == 0)
        {
            DoPlayerLeft();
        }
    }

    protected override void _TouchDown(GameObject go)
    {
        if (CanOperation == false)
        {
            return;
        }
        UIButton btn = go.GetComponent<UIButton>();

        // Dispatches on the pressed object's name. The empty branches for btn_Item and btn_support
        // do nothing here; their work goes through the click handlers that UIStart binds.
        if (go.name.CompareTo("Bnt_Rotate") == 0)
        {
        }
        else if (go.name.CompareTo("Bnt_Left") == 0)
        {
            DoPlayerLeft();
        }
        else if (go.name.CompareTo("Bnt_Nitrogen") == 0)
        {
            DoPlayerRight();
        }
        else if (go.name.CompareTo("btn_Item") == 0)
        {
        }
        else if (go.name.CompareTo("Bnt_Jump") == 0)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Jump();
        }
        else if (go.name.CompareTo("Btn_Fire") == 0)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Fire();
        }
        else if (go.name.CompareTo("btn_support") == 0)
        {
            
        }
    }

    public void OpenBuySupportUI(GameObject obj)
    {
        // Freezes time with timeScale 0 while the purchase dialog is open. Both the confirm and
        // cancel callbacks set it back to 1, so the dialog has to call one of them or the game
        // stays frozen.
        Time.timeScale = 0;
        CInstance<GameManager>.GetInstance().OpenUIGif(300011, BuySupport, CancelBuySupport);
    }

    public void BuySupport()
    {
        Time.timeScale = 1;
        // A confirmed purchase grants 10 of Skill01.
        CInstance<BattleSkillManager>.GetInstance().AddSkill("Skill01", 10);
    }

    public void CancelBuySupport()
    {
        Time.timeScale = 1;
    }

    public void ClickSkill(GameObject button)
    {
        if (CanOperation == false)
        {
            return;
        }
        print(button.name);
        // UseSkill returns whether a skill was used. On success, a click effect is spawned 30
        // units below the item icon inside the icon's parent, every transform in it is moved into
        // the UI effect layer, and it is destroyed after 2 seconds. On failure, the support box is
        // shown.
        bool state = CInstance<BattleSkillManager>.GetInstance().UseSkill();
        if(state)
        {
            GameObject obj = NGUITools.AddChild(ItemIcon.parent.gameObject, ItemClickEffect);
            obj.transform.localPosition = -Vector3.up * 30;
            Transform[] tranList = obj.GetComponentsInChildren<Transform>(); 
            for(int i=0;i<tranList.Length;i++)
            {
                tranList[i].gameObject.layer = LayerMask.NameToLayer(DefineLayerName.UIEffectLayerName);
            }
            Destroy(obj, 2);
        }
        else
        {
            Debug.Log("af");
            supportBox.SetActive(true);
        }
    }
    

    public void ClickPower(GameObject button)
    {
        // Ignored after the level ends or while input is off. Spending the power calls
        // Shapeshifting, then dims the icon to black and hides the glow. RefreshPowerPoint
        // restores both only when the charge reaches exactly 1.
        if (CInstance<BattleFieldManager>.GetInstance().LevelEnd || CanOperation == false)
        {
            return;
        }
        print(button.name);

        int robleId = GameData.GetInstance().NewRoleData.OnPlayId + 40001;
        string cid = LocalData.GetValue("role", robleId.ToString(), "changeMusic");

        CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Shapeshifting();
        PowerIcon.color = Color.black;
        _powerEffect.SetActive(false);
    }

    public void ClickContine(GameObject button)
    {
        print(button.name);
        _PauseUI(false);
    }

    public void ClickExit(GameObject button)
    {
        print(button.name);
        // Exit is refused with a warning in scene 201 while the guide flag is set. Otherwise the
        // music state is switched, IsBackByNoOverLevel is raised, and the manager ends the game
        // with DeathReason.EXIT.
        if (CInstance<DataManager>.GetInstance().SceneID == 201 && GameData.GetInstance().IsGuide)
        {
            GameTools.AddWarn("正在引导中,不能退出!");
            return;
        }
        CInstance<BattleFieldManager>.GetInstance().ChangeMusicState(false, true);
        GameTools.IsBackByNoOverLevel = true;
        CInstance<BattleFieldManager>.GetInstance().GameOver(DeathReason.EXIT, false);
    }

    private void ClickPause(GameObject button)
    {
        print(button.name);
        _PauseUI(true);
    }

    protected override void _TouchUp(GameObject go)
    {
        if (CanOperation == false)
        {
            return;
        }
        // Releases mirror _TouchDown. Rotate stops the roll, left and nitrogen call their Up
        // methods, and fire calls UnFire. Pause, continue and exit do nothing here, because their
        // clicks are bound in UIStart.
        UIButton btn = go.GetComponent<UIButton>();
        if (go.name.CompareTo("Bnt_Rotate") == 0)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.StopRoll();
        }
        else if (go.name.CompareTo("Bnt_Left") == 0)
        {
            DoPlayerLeftUp();
        }
        else if (go.name.CompareTo("Bnt_Nitrogen") == 0)
        {
            DoPlayerRightUp();
        }
        else if (go.name.CompareTo("Btn_Fire") == 0)
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.UnFire();
        }
        else if (go.name.CompareTo("Bnt_Pause") == 0)
        {
        }
        else if (go.name.CompareTo("Btn_Continue") == 0)
        {
        }
        else if (go.name.CompareTo("Btn_Exit") == 0)
        {
        }
    }

    protected override void _GetUI()
    {
        // Caches every widget that the Refresh methods, TaskTip and the click handlers later
        // touch. The interval is read first because _nextBossDistance is seeded from it further
        // down.
        BossDistanceInterval = CInstance<BattleFieldManager>.GetInstance().battleConfig.GetBossDistanceInterval(); 

        _SelfAni = GetComponent<Animator>();
        ScoreCtr = TopUI.transform.FindChild("BoxBackGround/ScoreNum").GetComponent<ScoreAddControl>();
        DistanceLabel = TopUI.transform.FindChild("BoxBackGround/DistanceNum").GetComponent<UILabel>();
        DistanceGroup = TopUI.transform.FindChild("DistanceGroup").gameObject;
        DistanceSild = DistanceGroup.transform.FindChild("Slid_PlayDistance").GetComponent<UISlider>();
        BossIconTrm = DistanceGroup.transform.FindChild("BossIconGroup");
        // The boss progress icon only moves on endless maps, through RefreshDistance. Elsewhere it
        // is hidden and the distance slider is used instead.
        if (CInstance<BattleFieldManager>.GetInstance().CompleteCondition.isEndlessMap == false)
        {
            BossIconTrm.gameObject.SetActive(false);
        }
        RoleHpBar = BottomUI.transform.FindChild("Hp").GetComponent<UISlider>();
        BossHpUI = transform.FindChild("BOSSHP").GetComponent<BossHpUIControl>();
        // Init runs only if the BOSSHP child carries the control.
        if (BossHpUI != null)
        {
            BossHpUI.Init();
        }

        DistanceNum = 0;
        StartOnDistance = 0;
        _nextBossDistance = BossDistanceInterval;
        
        GameTimeGroup = TopUI.transform.FindChild("GameTime").gameObject;
        GameTimeLab = GameTimeGroup.transform.FindChild("lab").GetComponent<UILabel>();

        // Timed levels count the clock down from the limit. Untimed levels hide the clock and
        // start GameTimeCount at 0; _GameTimeUpdate then leaves the clock alone because its group
        // is inactive.
        if(CInstance<BattleFieldManager>.GetInstance().CompleteCondition.HasTimeLimit())
        {
            GameTimeCount = CInstance<BattleFieldManager>.GetInstance().CompleteCondition.GetLimitTime();
        }
        else
        {
            GameTimeGroup.SetActive(false);
            GameTimeCount = 0;
        }
        _GameTime = 0;
        // The timer stays stopped until the countdown finishes in CountTimeCompleteFunc.
        GameTimeRun = false;

        ItemIcon = transform.FindChild("ItemAnchor/Ani/btn_Item/btn_Item/spr").GetComponent<UISprite>();
        PowerIcon = PowerBox.transform.FindChild("btn_Power/btn_Power/spr/icon").GetComponent<UISprite>();
        PowerBar = PowerBox.GetComponentInChildren<PowerSlotBarCtr>();
        _powerEffect = PowerBox.transform.FindChild("btn_Power/btn_Power/effect").gameObject;
        _powerEffect.SetActive(false);
        GetWarningCtrl();
        // The item box stays hidden until SetSkillIcon receives a non-empty icon name.
        ItemBox.SetActive(false);
        if (supportBox != null)
        {
            supportBox.SetActive(false);
        }

        // Input is enabled only after the references above are set, since ClickSkill and
        // ClickPower use ItemIcon, PowerIcon and _powerEffect.
        CanOperation = true;
    }

    public void TaskTip()
    {
        UILabel task = TopUI.transform.Find("BoxBackGround/Lab_goal").GetComponent<UILabel>();
        task.gameObject.SetActive(true);
        // Shows the stage label and the goal line with slide-in tweens. DOTween's From() animates
        // each label from the given x back to its current position.
        task.color = new Color(0f, 97f / 255f, 1f, 1f);
        task.transform.DOLocalMoveX(-48, 0.5f).From().SetEase(Ease.OutCirc);

        UILabel goalName = TopUI.transform.Find("BoxBackGround/Lab_NameGo/Lab_name").GetComponent<UILabel>();
        string name = string.Empty;
        // Endless levels show the current boss name after a fixed prefix and number stages as
        // MapBossIndex + 1, so index 0 reads as stage 1.
        if (CInstance<BattleFieldManager>.GetInstance().IsEndLessType)
        {
            name = "击杀" + CInstance<BattleFieldManager>.GetInstance().GetBossData().Name;
            goalName.gameObject.SetActive(true);
            task.text = "第" + (CInstance<BattleFieldManager>.GetInstance().MapBossIndex + 1) + "关";
        }
        else
        {
            // Other levels take the stage number from the scene id without its first digit: scene
            // 203 gives "03", which parses as 3. The goal text comes from the config's TargetTip,
            // but its label stays hidden.
            string tSceneId = CInstance<DataManager>.GetInstance().SceneID.ToString();
            int num = int.Parse(tSceneId.Substring(1));
            task.text = "第" + num + "关";
            name = CInstance<BattleFieldManager>.GetInstance().battleConfig.TargetTip;
            goalName.gameObject.SetActive(false);
        }
        goalName.text = name;
        goalName.color = new Color(0f, 97f / 255f, 1f, 1f);
        goalName.transform.DOLocalMoveX(1078, 0.4f).SetEase(Ease.OutCirc).From();
    }

    public void UIStart()
    {
        Debug.Log("UIStart");
        // Resets the global flags for a fresh battle, swaps the background music, and starts the
        // countdown and the car's FirstFlyForCar intro. It then binds the button handlers with =,
        // so calling UIStart again replaces the handlers rather than stacking them.
        GameTools.IsLevelSucc = false;
        GameTools.IsTestCar = false;
        GameTools.IsGoToMainUI = false;
        GameTools.IsChooseLevel = true;
        GameData.GetInstance().IsFullStarOver = false;
        GameTools.IsBattle = true;
        GuideManager.GetInstance().IsGuiding = false;
        GameMusic.Instance.StopBGM();
        CInstance<BattleFieldManager>.GetInstance().PlayBackGroundMusic(null);
        CountTimeOpen(true);
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.gameObject.AddComponent<FirstFlyForCar>().Begin();

        SkillButton = transform.FindChild("ItemAnchor/Ani/btn_Item/btn_Item").gameObject;
        EventTriggerListener.Get(SkillButton).onClick = ClickSkill;

        GameObject powerObj = transform.FindChild("BottomAnchor/Ani/BottomUI/PowerGroup/btn_Power/btn_Power").gameObject;
        UIEventListener.Get(powerObj).onClick = ClickPower;

        GameObject pauseButton = transform.FindChild("PauseAnchor/Ani/Bnt_Pause").gameObject;
        EventTriggerListener.Get(pauseButton).onClick = ClickPause;
        
        GameObject buttonContinue = transform.FindChild("PauseUI/Pic_PauseFrame/Btn_Continue").gameObject;
        EventTriggerListener.Get(buttonContinue).onClick = ClickContine;

        GameObject buttonExit = transform.FindChild("PauseUI/Pic_PauseFrame/Btn_Exit").gameObject;
        EventTriggerListener.Get(buttonExit).onClick = ClickExit;

        GameObject supportButton = transform.FindChild("ItemAnchor/Ani/btn_Item/btn_support").gameObject;
        EventTriggerListener.Get(supportButton).onClick = OpenBuySupportUI;
        
        // InitStarMsc runs last and sets the static StarMsc that BeginGuide01 and _MainUIState
        // depend on.
        InitStarMsc();
    }

    public void SetSupportButton(int severKey)
    {
        {
            // Shows the support box only when severKey is 2 and the player holds no skill, and
            // hides it when a skill is held; any other severKey leaves the box as it is. During
            // the guide, personal value 19 is fetched first and a result of 1 hides the box
            // outright, so the decision happens inside that callback.
            if (GameData.GetInstance().IsGuide)
            {
                CInstance<GameManager>.GetInstance().GetPersonal(19, delegate (int id) {
                    if (id == 1)
                    {
                        supportBox.SetActive(false);
                    }
                    else
                    {
                        if (severKey != 2)
                        {
                            return;
                        }
                        if (CInstance<BattleSkillManager>.GetInstance().HasSkill)
                        {
                            supportBox.SetActive(false);
                        }
                        else
                        {
                            supportBox.SetActive(true);
                        }
                    }

                });
            }
            else
            {
                if (severKey != 2)
                {
                    return;
                }
                if (CInstance<BattleSkillManager>.GetInstance().HasSkill)
                {
                    supportBox.SetActive(false);
                }
                else
                {
                    supportBox.SetActive(true);
                }
            }
        }
    }
    public void BeginGuide01()
    {
        // The role's entry music plays only on the first call. The goal panel is shown except on
        // endless levels, and scene 201 starts guide step 1.
        if (isFirstMusic)
        {
            isFirstMusic = false;
            PlayRoleMusic();
        }
        if (CInstance<BattleFieldManager>.GetInstance().IsEndLessType) 
        {
            StarMsc.SetActive(false);
        }
        else
        {
            StarMsc.SetActive(true);
        }
        if (CInstance<DataManager>.GetInstance().SceneID == 201)
        {
            GuideManager.GetInstance().BeginGuide(1);
        }
    }

    private void PlayRoleMusic()
    {
        // The play id plus 40001 forms the row key into the local role table. This method reads
        // the enterMusic column; ClickPower and ClickSuperChange use the same key for other
        // columns.
        int robleId = GameData.GetInstance().NewRoleData.OnPlayId + 40001;
        string cid = LocalData.GetValue("role", robleId.ToString(), "enterMusic");
        GameMusic.Instance.PlayCover(cid, 1);
    }

    public void ClickSuperChange(GameObject button)
    {
        // Ignored after the level ends or while the car is already transformed.
        if (CInstance<BattleFieldManager>.GetInstance().LevelEnd || CInstance<BattleFieldManager>.GetInstance().PlayerCar.isShapeshifting)
        {
            return;
        }


        int robleId = GameData.GetInstance().NewRoleData.OnPlayId + 40001;
        string cid = LocalData.GetValue("role", robleId.ToString(), "SupchangeModel");

        print("剩余变身次数 :" + GameData.GetInstance().SuperChangeNum);
        // With no charges left, a purchase panel prefab is added under the GameManager's second
        // panel and the car is locked. This check comes before the guide check, so it also applies
        // during the guide.
        if (GameData.GetInstance().SuperChangeNum <= 0)
        {
            GameObject ui = Resources.Load("Prefabs/UI/UI-libao") as GameObject;
            ui = NGUITools.AddChild(CInstance<GameManager>.GetInstance()._panelSecond, ui);
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetLockMove();
            return;
        }
        // While the guide runs, transforming is blocked and no charge is spent.
        if (GuideManager.GetInstance().IsGuiding)
        {
            return;
        }
        string cid2 = LocalData.GetValue("role", robleId.ToString(), "superchangeMusic");
        GameMusic.Instance.PlayCover(cid2, 1);
        CInstance<BattleFieldManager>.GetInstance().PlayerCtr.SuperShapeshifting();
        // The charge is spent only after SuperShapeshifting has been called, and the label is then
        // refreshed from the new count.
        GameData.GetInstance().SuperChangeNum--;
        CInstance<GameManager>.GetInstance().SDKGetEquitment(10701, 1);
        ShowSuperChangeNum();
    }

    public void ShowSuperChangeNum()
    {
        // The counter label is the first child of SuperChange.
        SuperChange.transform.GetChild(0).GetComponent<UILabel>().text = (GameData.GetInstance().SuperChangeNum.ToString());
    }

    #region 开火星通道
    /// <summary>
    /// Each Star*Text holds a progress template with *** where the current count goes. OneNum,
    /// TwoNum and ThreeNum are the targets each goal must reach.
    /// </summary>
    private string Star1Text;
    private string Star2Text;
    private string Star3Text;
    private int OneNum;
    private int TwoNum;
    private int ThreeNum;
    private void InitStarMsc()
    {
        // The static change events are cleared before anything subscribes, so handlers left by an
        // earlier instance are dropped. The ruby count is zeroed so collection starts from
        // nothing.
        Star1Text = string.Empty;
        Star2Text = string.Empty;
        Star3Text = string.Empty;
        OneNum = 0;
        TwoNum = 0;
        ThreeNum = 0;
        CarBase.ChangeKillNumEvent = null;
        ScoreAddControl.ChangeScore = null;
        ItemCollection.ChangeRubyNum = null;
        CInstance<BattleFieldManager>.GetInstance().GetClearingData().RubyCount = 0;
        StarMsc = transform.FindChild("TopAnchor/Ani/TopUI/BoxBackGround/Goal").gameObject;
        EventTriggerListener.Get(SuperChange).onClick = ClickSuperChange;
        ShowSuperChangeNum();
        
        // Endless levels have no star goals, so the panel is hidden and no events are subscribed.
        if (CInstance<BattleFieldManager>.GetInstance().IsEndLessType)
        {
            StarMsc.SetActive(false);
            return;

        }

        // Each goal reads a type and a target from the map data. The unlock table row for that
        // type gives a hint in which X is replaced by the target, and a showNum of "1" asks for a
        // progress count.
        MapData mapData = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);
        int mapId = CInstance<DataManager>.GetInstance().SceneID - 201;
        Dictionary<string, Dictionary<string, string>> unlockTable = LocalData.GetTable("unlock");
        int type = mapData.requireType1;
        OneNum = mapData.requireTypeNum1;
        int type2 = mapData.requireType2;
        TwoNum = mapData.requireTypeNum2;
        int type3 = mapData.requireType3;
        ThreeNum = mapData.requireTypeNum3;
        string OneMsc = unlockTable[type.ToString()]["inConditionHint"].Replace("X", OneNum.ToString());
        string TwoMsc = unlockTable[type2.ToString()]["inConditionHint"].Replace("X", TwoNum.ToString());
        string ThreeMsc = unlockTable[type3.ToString()]["inConditionHint"].Replace("X", ThreeNum.ToString());
        string showNum1 = unlockTable[type.ToString()]["showNum"];
        string showNum2 = unlockTable[type2.ToString()]["showNum"];
        string showNum3 = unlockTable[type3.ToString()]["showNum"];
        
        
        if (showNum1.Equals("1"))
        {
            Star1Text = OneMsc + "(***/" + OneNum + ")"; ;
            OneMsc = OneMsc + "(" + 0 + "/" + OneNum + ")";
        }
        if (showNum2.Equals("1"))
        {
            Star2Text = TwoMsc + "(***/" + TwoNum + ")"; ;
            TwoMsc = TwoMsc + "(" + 0 + "/" + TwoNum + ")";
        }
        if (showNum3.Equals("1"))
        {
            Star3Text = ThreeMsc + "(***/" + ThreeNum + ")"; ;
            ThreeMsc = ThreeMsc + "(" + 0 + "/" + ThreeNum + ")";
        }
        SetStar1(false, OneMsc);
        SetStar2(false, TwoMsc);
        SetStar3(false, ThreeMsc);

        // Only types 4, 5 and 6 are tied to live counters (kill count, score and ruby count); the
        // other types get no updates from here.
        SetNumChangeEvent1(type);
        SetNumChangeEvent2(type2);
        SetNumChangeEvent3(type3);

        // A boss kill or a manager star-state change marks the first star done through ChangeStar.
        // OnDestroy clears both events.
        CarBase.ChangeKillBossState += ChangeStar;
        CInstance<BattleFieldManager>.GetInstance().ChangeStarStateEvent += ChangeStar;
    }

    public void ChangeStar()
    {
        // Child 0 of each star is its done marker. This always lights star 1, whichever event
        // triggered it.
        StarMsc.transform.FindChild("star1").GetChild(0).gameObject.SetActive(true);
    }

    private void SetNumChangeEvent1(int type)
    {
        SetChangeNumEvent(type, SetType1);
    }

    private void SetNumChangeEvent2(int type)
    {
        SetChangeNumEvent(type, SetType2);
    }

    private void SetNumChangeEvent3(int type)
    {
        SetChangeNumEvent(type, SetType3);
    }

    public void SetChangeNumEvent(int type, CarBase.ChangeKillNum changeNum)
    {
        // Types 0 to 3 and unknown types subscribe nothing.
        switch (type)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                CarBase.ChangeKillNumEvent += changeNum;
                break;
            case 5:
                ScoreAddControl.ChangeScore += changeNum;
                break;
            case 6:
                ItemCollection.ChangeRubyNum += changeNum;
                break;
            default:
                break;
        }
    }

    public void SetType1(int num)
    {
        // Fills the count into the template, so num 4 with a target of 10 shows "(4/10)". The
        // marker lights once num reaches the target and is never turned off here; SetType2 and
        // SetType3 do the same for their goals.
        Star1Label.text = Star1Text.Replace("***", num.ToString());
        if (num >= OneNum)
        {
            StarMsc.transform.FindChild("star1").GetChild(0).gameObject.SetActive(true);
        }
    }
    public void SetType2(int num)
    {
        Star2Label.text = Star2Text.Replace("***", num.ToString());
        if (num >= TwoNum)
        {
            StarMsc.transform.FindChild("star2").GetChild(0).gameObject.SetActive(true);
        }
    }
    public void SetType3(int num)
    {
        Star3Label.text = Star3Text.Replace("***", num.ToString());
        if (num >= ThreeNum)
        {
            StarMsc.transform.FindChild("star3").GetChild(0).gameObject.SetActive(true);
        }
    }

    private void SetStar1(bool isOk, string msc)
    {
        Transform go = StarMsc.transform.FindChild("star1");
        SetStar(go, isOk, msc);
    }

    private void SetStar2(bool isOk, string msc)
    {
        Transform go = StarMsc.transform.FindChild("star2");
        SetStar(go, isOk, msc);
    }

    private void SetStar3(bool isOk, string msc)
    {
        Transform go = StarMsc.transform.FindChild("star3");
        SetStar(go, isOk, msc);
    }

    private void SetStar(Transform star, bool isOk, string msc)
    {
        // Each star object holds the done marker as child 0 and the text label as child 1.
        star.GetChild(0).gameObject.SetActive(isOk);
        star.GetChild(1).GetComponent<UILabel>().text = msc;
    }
    #endregion

    #region 警告显示
    public WarningUIControl GetWarningCtrl()
    {
        // Looked up and initialised only on the first request. _GetUI calls this, so the
        // controller exists before GameOver checks it.
        if (WarningCtr == null)
        {
            WarningCtr = gameObject.GetComponentInChildren<WarningUIControl>();
            WarningCtr.Init();
        }
        return WarningCtr;
    }
    #endregion

    #region BOSS显示
    public BossHpUIControl GetBossHpUI()
    {
        // Fetching the boss bar resets its HP and hides the distance group; OpenDistance brings
        // the group back.
        BossHpUI.ResetHp();
        DistanceGroup.SetActive(false);
        return BossHpUI;
    }
    #endregion

    public void OpenDistance()
    {
        DistanceGroup.SetActive(true);
    }

    private void _LoadGuidanceCallBack(int state = 0)
    {
        // Shows the car again and restarts the countdown, whose completion starts the car and the
        // timer.
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.gameObject.SetActive(true);
        CountTimeOpen(true);
    }

    private void _guideItem(int state = 0)
    {
        // Hooks the guidance talk's completion to _GuidanceCallBack, which unlocks car movement.
        TalkMsg component = CInstance<GameManager>.GetInstance().uiGuidance.GetComponent<TalkMsg>();
        component.onCompleteTalk = _GuidanceCallBack;
    }

    private void _GuidanceCallBack()
    {
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetUnLockMove();
    }

    /// <summary>
    /// Set while F or D is held, so later frames repeat the action. The F flag is cleared when
    /// nitrogen runs out or F is released.
    /// </summary>
    private bool isLongtouchNitorgen = false;
    private bool isLongtouchLeft = false;
    private void _KeyBoardCheack()
    {
        // Held-key repeats are checked first each frame. On the frame F goes down its flag is
        // still false, so the action fires once from the key-down branch below instead.
        if (Input.GetKey(KeyCode.F) && isLongtouchNitorgen)
        {
            if (CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetNitrogenPercentage() == 0)
            {
                isLongtouchNitorgen = false;
            }
            else
            {
                DoPlayerRight();
            }
        }

        if (Input.GetKey(KeyCode.D) && isLongtouchLeft)
        {
            DoPlayerLeft();
        }


        // A, D-down and D-up share one else-if chain, so A wins when pressed in the same frame as
        // D. A refills the car's HP.
        if (Input.GetKeyDown(KeyCode.A))
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.FillHp();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            isLongtouchLeft = true;
            DoPlayerLeft();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            isLongtouchLeft = true;
            DoPlayerLeftUp();
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            isLongtouchNitorgen = true;
            DoPlayerRight();
        }
        else if (Input.GetKeyUp(KeyCode.F))
        {
            isLongtouchNitorgen = false;
            DoPlayerRightUp();
        }

        // J presses and releases fire, like the Btn_Fire touch.
        if (Input.GetKeyDown(KeyCode.J))
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Fire();
        }
        else if (Input.GetKeyUp(KeyCode.J))
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.UnFire();
        }

        // The remaining keys form one chain, so at most one of them acts per frame. K grants and
        // uses a Skill03, L-up adds 1 power and transforms, Space-up jumps, Z-up grants a Skill02,
        // X-up kills the car with DeathReason.HP and C-up revives it.
        if (Input.GetKeyDown(KeyCode.K))
        {
            CInstance<BattleSkillManager>.GetInstance().AddSkill("Skill03", 1);
            CInstance<BattleSkillManager>.GetInstance().UseSkill();
        }
        else if (Input.GetKeyUp(KeyCode.L))
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.AddPower(1);
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Shapeshifting();
        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCtr.Jump();
        }
        else if (Input.GetKeyUp(KeyCode.Z))
        {
            CInstance<BattleSkillManager>.GetInstance().AddSkill("Skill02", 1);
        }
        else if (Input.GetKeyUp(KeyCode.X))
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.ToDie(0, DeathReason.HP);
        }
        else if(Input.GetKeyUp(KeyCode.C))
        {
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.ReLive();
        }
    }

    public void changeOperationState(bool state)
    {
        CanOperation = state;
    }
    #region 记录目前距离
    public void AddScoreNum(int addNum)
    {
        // Score calls do nothing before ScoreCtr is cached, and GetScore then returns -1.
        if (ScoreCtr)
        {
            ScoreCtr.AddScore(addNum);
        }
    }
    public int GetScore()
    {
        if (ScoreCtr)
        {
            return ScoreCtr.GetScore();
        }
        return -1;
    }

    public void RefreshDistance(float distance)
    {
        // Does nothing after GameOver. Negative distances count as 0.
        if (isGameOver)
            return;

        if (distance < 0)
        {
            distance = 0;
        }

        // At distance 100, once per instance, scene 202 starts guide step 18 and locks the car.
        if (IsOpenGuide)
        {
            if (distance >= 100)
            {
                IsOpenGuide = false;
                if (CInstance<DataManager>.GetInstance().SceneID == 202)
                {
                    GuideManager.GetInstance().BeginGuide(18);
                    CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetLockMove();
                }
            }
        }

        // In a test drive, reaching 500 freezes time, locks the car and clears the flag, so this
        // fires only once. The dialog's callback unlocks the car and restores timeScale.
        if (GameTools.IsTestCar)
        {
            if (distance >= 500)
            {
                Time.timeScale = 0;
                CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetLockMove();
                GameTools.IsTestCar = false;
                CInstance<GameManager>.GetInstance().OpenRoldOrCarGif(()=>
                {
                    CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetUnLockMove();
                    Time.timeScale = 1;
                }, true);
            }
        }
        
        DistanceNum = (int)distance;
        DistanceLabel.text = DistanceNum.ToString();
        // On endless maps, while no boss is active, the icon slides toward BossIconPxMax;
        // StartOnDistance 1000, interval 500 and distance 1250 give 0.5 and x = -137.5. At
        // NextBossDistance a boss is created, and BossRuning stays true until NextBoss, so
        // CreateBoss runs once per segment.
        if(CInstance<BattleFieldManager>.GetInstance().CompleteCondition.isEndlessMap)
        {
            if(BossRuning == false)
            {
                float tDistance = distance - StartOnDistance;
                if (tDistance <= 0)
                {
                    // Keeps the fraction small and positive when the distance is at or behind the
                    // segment start.
                    tDistance = 0.1f;
                }
                float tPercent = tDistance / BossDistanceInterval;
                BossIconTrm.transform.localPosition = new Vector3(tPercent * BossIconPxMax, 0, 0);

                if(distance >= CInstance<BattleFieldManager>.GetInstance().MainUI.NextBossDistance)
                {
                    BossRuning = true;
                    CInstance<BattleFieldManager>.GetInstance().RobotControl.CreateBoss();
                }
            }
        }
        else
        {
            // Other maps fill the slider with distance / FinalDistance. Past the end, where the
            // fraction exceeds 1, the slider keeps its last value.
            float percentage = distance / CInstance<BattleFieldManager>.GetInstance().FinalDistance;
            if (percentage <= 1)
            {
                DistanceSild.value = percentage;
            }
        }
        
    }

    public void NextBoss()
    {
        // Starts the next segment at the car's current x, so the next boss comes
        // BossDistanceInterval further on. The goal label shows a completion text, then fades over
        // 0.5 s after a 2 s delay. Only then is the next boss prefab loaded, the boss name reset
        // and TaskTip replayed.
        StartOnDistance = CInstance<BattleFieldManager>.GetInstance().PlayerCar.transform.position.x;
        _nextBossDistance = StartOnDistance + BossDistanceInterval;
        BossRuning = false;
        UILabel goalName = TopUI.transform.Find("BoxBackGround/Lab_NameGo/Lab_name").GetComponent<UILabel>();
        goalName.color = new Color(0f, 97f / 255f, 1f, 1f);
        goalName.text = "任务完成";
        goalName.transform.DOLocalMoveX(1078, 0.4f).SetEase(Ease.OutCirc).From();
        goalName.material.DOFade(0, 0.5f).SetDelay(2).OnComplete(() => {CInstance<BattleFieldManager>.GetInstance().NextBossPrefabLoad();BossHpUI.ResetName();TaskTip(); });
    }

    //boss运行中，达到下一个boss阶段转true
    public bool IsBossRuning()
    {
        return BossRuning;
    }

    /// <summary>
    /// The distance since StartOnDistance over the interval to the next boss, as RefreshDistance
    /// counts it. For example, with a start of 1000, an interval of 500 and a distance of 1250,
    /// the result is 250 / 500 = 0.5. The result never drops below 0.1 / BossDistanceInterval.
    /// </summary>
    public float GetBossComingPercent()
    {
        float tDistance = DistanceNum - StartOnDistance;
        if (tDistance <= 0)
        {
            tDistance = 0.1f;
        }
        return tDistance / BossDistanceInterval;
    }

    public int getDistance()
    {
        return DistanceNum;
    }
    #endregion

    #region 生命值刷新
    public void RefreshHp(float percentage)
    {
        // Passes the fraction straight to the HP slider.
        RoleHpBar.value = percentage;
    }
    #endregion
    #region 暂停显示
    public void _PauseUI(bool state)
    {
        // Pausing hides the HUD, switches the music, shows the panel and freezes time. Resuming
        // restores timeScale before calling _MainUIState, whose delayed StarMsc update waits on
        // WaitForSeconds and cannot finish while timeScale is 0.
        if (PauseUI == null)
        {
            return;
        }
        if (state)
        {
            _MainUIState(false);
            CInstance<BattleFieldManager>.GetInstance().ChangeMusicState(true, false);
            PauseUI.SetActive(true);
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            _MainUIState(true);
            CInstance<BattleFieldManager>.GetInstance().ChangeMusicState(false, false);
            PauseUI.SetActive(false);
        }
    }
    #endregion

    #region 能量条
    public void RefreshPowerPoint(float point)
    {
        PowerBar.SetPercent(point);
        // Only an exact 1 lights the icon and effect; lower values leave them as they are, so
        // dimming happens only in ClickPower.
        if (point == 1)
        {
            PowerIcon.color = Color.white;
            _powerEffect.SetActive(true);
        }
    }
    #endregion

    #region 倒计时显示
    public void CountTimeOpen(bool Open)
    {
        if (Open)
        {
            // Marks the HUD as hidden, so the _MainUIState(true) call after the countdown is not
            // skipped as a no-op. It then plays the countdown with CountTimeCompleteFunc as its
            // end callback.
            IsMainDidsplay = false;
            CountTimeUI.Play(CountTimeCompleteFunc);
        }
        else
        {
            CountTimeUI.Stop();
        }
    }

    private void CountTimeCompleteFunc()
    {
        // Skipped if the game ended during the countdown. Otherwise the HUD opens, the task tip
        // slides in, the car starts moving, the camera's FollowByLateUpdate is turned off and the
        // game timer begins.
        if (isGameOver)
            return;

        _MainUIState(true);
        TaskTip();
        CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().StartMove();
        CInstance<BattleFieldManager>.GetInstance().MainCamera.FollowByLateUpdate = false;
        GameTimeRun = true;
    }
    #endregion

    private void _MainUIState(bool isDisplay)
    {
        // The support box refresh and the delayed goal-panel update run on every call, even when
        // the state is unchanged. The panel update waits for the length of the animator's current
        // state, then shows StarMsc only in challenge mode.
        UnityEngine.Debug.Log("是否拥有:" + CInstance<BattleSkillManager>.GetInstance().HasSkill);
        SetSupportBoxActive(!CInstance<BattleSkillManager>.GetInstance().HasSkill);
        StartCoroutine(EndFrame(_SelfAni.GetCurrentAnimatorStateInfo(0).length, delegate() {
            if (CInstance<BattleFieldManager>.GetInstance().GetGameMode() == GameMode.CHALLENGE_MODE)
            {
                StarMsc.SetActive(true);
            }
            else
            {
                StarMsc.SetActive(false);
            }
        }));
        // The animator triggers fire only on a real change. Hiding also hides StarMsc at once,
        // though the delayed callback above may show it again in challenge mode. Any state change
        // also clears the test-car flag.
        if (IsMainDidsplay == isDisplay)
        {
            return;
        }
        if (isDisplay)
        {
            _SelfAni.SetTrigger("open");
        }
        else
        {
            _SelfAni.SetTrigger("close");
            StarMsc.SetActive(false);
        }

        IsMainDidsplay = isDisplay;
        GameTools.IsTestCar = false;
    }

    public IEnumerator EndFrame(float time, GameTools.Finish finish)
    {
        // WaitForSeconds uses scaled time, so the callback is held back while timeScale is 0.
        yield return new WaitForSeconds(time);
        finish();
    }

    public void SetUISkillNumber(int skillnumber)
    {
        if (supportNumber != null)
        {
            // Counts below 1 show an empty label: 3 shows "3", and 0 shows nothing.
            supportNumber.text = skillnumber >= 1 ? skillnumber.ToString() : string.Empty;
        }
    }


    public void SetSkillIcon(string IconName)
    {
        // An empty name means no skill is held, so the item box hides and the support box is
        // offered; any other name does the reverse. IconName must not be null, since its Length is
        // read.
        if (IconName.Length == 0)
        {
            ItemBox.SetActive(false);
            SetSupportBoxActive(true);
        }
        else
        {
            ItemBox.SetActive(true);
            SetSupportBoxActive(false);
        }
        ItemIcon.spriteName = IconName;
    }

    public void SetSupportBoxActive(bool active)
    {
        // Fetches personal value 9 as the key passed to SetSupportButton. When active is true it
        // also fetches value 19, and a result of 1 hides the box. SetSupportButton runs with the
        // key in every case, so passing false does not hide the box by itself.
        CInstance<GameManager>.GetInstance().GetPersonal(9, delegate(int severKey) {
            if (active)
            {
                CInstance<GameManager>.GetInstance().GetPersonal(19, delegate (int id) {
                    if (id == 1)
                    {
                        supportBox.SetActive(false);
                    }
                    else
                    {
                        SetSupportButton(severKey);
                    }
                });
            }
            SetSupportButton(severKey);
        });
    }

    #region 时间更新
    private void _GameTimeUpdate()
    {
        // Stops while the timer is off, time is frozen or the manager reports the game over.
        // Elapsed time goes to the completion condition every frame, even when the clock is
        // hidden.
        if (GameTimeRun == false || Time.timeScale == 0 || CInstance<BattleFieldManager>.GetInstance().IsOver())
        {
            return;
        }
        _GameTime += Time.deltaTime;
        CInstance<BattleFieldManager>.GetInstance().CompleteCondition.Callback_TimeUpdate(_GameTime);
        
        // The clock updates only while its group is active, and _GetUI leaves the group on only
        // for timed levels.
        if (GameTimeGroup.activeSelf)
        {
            if (CInstance<BattleFieldManager>.GetInstance().CompleteCondition.HasTimeLimit())
            {
                timeInterval -= Time.deltaTime;
                if (timeInterval <= 0)
                {
                    timeInterval = 1;
                }
                GameTimeCount -= Time.deltaTime;
                // The countdown stops at 0; reaching 0 does not end the game here.
                if (GameTimeCount <= 0)
                {
                    GameTimeCount = 0;
                }
            }
            else
            {
                timeInterval += Time.deltaTime;
                if (timeInterval >= 1)
                {
                    timeInterval = 0;
                }

                GameTimeCount += Time.deltaTime;
            }

            // For example, 125.7 seconds truncates to 125 and shows "02 : 05"; minutes wrap at 60.
            int CountTime = (int)GameTimeCount;

            int Second = CountTime % 60;
            int Minute = (CountTime / 60) % 60;
            int miS = (int)(timeInterval * 100);
            GameTimeLab.text = Minute.ToString("00") + " : " + Second.ToString("00");
        }
    }
    #endregion

    public void GameOver()
    {
        // Stops warnings, hides the pause panel and marks the game over, so RefreshDistance and
        // the countdown callback stop acting. The final distance is saved to task data before
        // coroutines and invokes are cancelled. Then this component, not its GameObject, is
        // destroyed, which runs OnDestroy.
        if (WarningCtr)
        {
            WarningCtr.StopRepeatWaring();
            WarningCtr.CancelInvoke();
        }
        PauseUI.SetActive(false);
        isGameOver = true;
        GameData.GetInstance().TaskData.Distance = DistanceNum;
        StopAllCoroutines();
        CancelInvoke();
        Destroy(this);
    }

    private void OnDestroy()
    {
        // Clears the static events so they no longer point at this destroyed component's handlers.
        // The manager's event is cleared only when its _instance exists.
        CarBase.ChangeKillNumEvent = null;
        ScoreAddControl.ChangeScore = null;
        ItemCollection.ChangeRubyNum = null;
        CarBase.ChangeKillBossState = null;
        if (CInstance<BattleFieldManager>._instance)
        {
            CInstance<BattleFieldManager>.GetInstance().ChangeStarStateEvent = null;
        }
    }
}
