/*
 * Runs a Unity NGUI screen where the player browses, unlocks, upgrades and picks roles and cars,
 * and recolors the chosen car. Awake caches child objects by hierarchy path and wires click
 * handlers, and Start builds the role list. Click handlers write ChooseId and OnPlayId on the
 * GameData singleton's role or car data, then call Refresh. Refresh rebuilds the name, stars, stat
 * sliders, price and the upgrade button's face from table rows gathered by GetUsedData.
 * OnRoleState decides which data set, list and effect anchor apply. Slide coroutines animate the
 * info and second-button panels, and IsMoving blocks most clicks during the info slide until guide
 * step 12 is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;


public class UIRole : BaseMonoBehaviour
{
    /// <summary>
    /// Per-call snapshot of the selected role or car, built fresh from tables. items and
    /// itemSliders are index-aligned with the five rows under Lab_number. A role fills only the
    /// first four, and its fifth row shows effectString instead of a slider.
    /// </summary>
    public class UsedData
    {
        public bool isRole;
        public NewBaseData baseData;
        public string tableLastName;
        public int maxLevel;
        public string name;
        public string picName;
        public int level;
        public string attributes;
        public bool isGold;
        public string price;
        public int lockType;
        public int lockOverNum;
        public string lockString;
        public string effectString;
        public int beginStar;
        public int maxStar;
        public string modePath;
        public string[] items = new string[5];
        public float[] itemSliders = new float[5];
    }
    /// <summary>
    /// Which list and data set the screen is showing. color keeps using the car list and car data,
    /// as GetUsedData shows.
    /// </summary>
    enum RoleState
    {
        role,
        car,
        arm,
        color
    }

    //data
    string LockOverEffect = "effect_shenji_tongyong";
    string LevelUpEffect = "effect_shenji_tongyong";
    string LevelStarEffect = "effect_shenji_tongyong";
    string LevelFullEffect = "effect_shenji_tongyong";
    /// <summary>
    /// Per-frame scale step used by ChangeStyle. The ring's alpha rises five times as fast, 0.1 per
    /// frame.
    /// </summary>
    float ChangeSpeed = 0.02f;
    /// <summary>
    /// True while the role tab is active. ClickRole and ClickCar read it to decide whether to
    /// refresh in place or switch tabs.
    /// </summary>
    bool IsRole = true;
    /// <summary>
    /// The first InitRole or InitCar clones the list buttons and registers click listeners. Later
    /// calls only reset lock icons and markers, so listeners are added once.
    /// </summary>
    bool IsFirstRole = true;
    bool IsFirstCar = true;

    //GameObject
    RoleState OnRoleState;
    /// <summary>
    /// Upgrade/select button. Its children 1 to 5 are alternative faces, and SetButtonTrue turns
    /// exactly one of them on.
    /// </summary>
    GameObject But_up;
    GameObject But_back;
    GameObject Btn_role;
    GameObject Btn_carport;
    GameObject Btn_weapon;
    GameObject Btn_scrawl;

    GameObject Pic_car;
    GameObject Pic_lock;
    GameObject Pic_tick;
    GameObject Pic_star;
    UILabel Lab_name;
    UISprite Pic_icon;
    UILabel Pic_goldLabel;
    UILabel Pic_gemLabel;

    public GameObject Roles;
    GameObject Player;
    public GameObject Pic_gem;
    public GameObject Cars;
    public GameObject Arms;
    public UILabel Level;
    /// <summary>
    /// Holds five stat rows. Each row has a UISlider, child 1 a value label and child 2 a caption
    /// label.
    /// </summary>
    public GameObject Lab_number;
    public UISlider ColorSlider;
    public GameObject Pic_down;
    public UILabel Lab_up;

    public GameObject Rolebutton;
    public GameObject Carbutton;

    public GameObject Pic_info;
    /// <summary>
    /// Price and unlock area. Child 0 holds one price label, child 1 the other, and child 2 the
    /// unlock text. The named children price, star and des are toggled for lockType 3.
    /// </summary>
    public GameObject Msc;

    //pic_scrawl
    GameObject ChooseButton;
    GameObject ChooseColor;
    GameObject ChoosePlay;
    GameObject ChooseCar;
    public GameObject Pic_scrawl;
    /// <summary>
    /// Resting local position of Pic_info, captured before any slide so Move and Move01 always
    /// return to it.
    /// </summary>
    Vector3 OldViewPos;
    Vector3 OldViewPosXX;
    /// <summary>
    /// The lowered spot for the second-button panel, 250 units below its rest.
    /// </summary>
    Vector3 DownViewPosXX;
    public GameObject Role;
    public GameObject Buttonsecond;
    public GameObject Scrawl;
    public GameObject Colors;

    public SpriteRenderer CarRender;
    /// <summary>
    /// Whether the color panel is open. ClickButtonsecond flips it together with Colorlab's text.
    /// </summary>
    bool IsShowedColor = false;

    /// <summary>
    /// Whether the selected role shows its changed model. It mirrors the role's isChange flag and
    /// ChangeLab's text.
    /// </summary>
    bool IsShowedChange = false;
    public UILabel ChangeLab;
    public UILabel Colorlab;

    /// <summary>
    /// Last hue written by ChangeColor, the slider value times 400 truncated; 0.25 gives 100.
    /// </summary>
    public int ColorValue = 0;

    public GameObject Changebutton;
    public GameObject Colorprice;

    public GameObject GoldShop;
    public GameObject GemShop;

    public GameObject RecoverRoleDataButton;

    /// <summary>
    /// Paths must match the prefab hierarchy. FindChild returns null for a missing path, and the
    /// following .gameObject or GetComponent then throws. Player and Role resolve to the same
    /// object.
    /// </summary>
    void InitGameObject(Transform myTran)
    {
        But_up = myTran.FindChild("pic_background/pic_info/but_up/but_up").gameObject;
        But_back = myTran.FindChild("pic_background/top/but_back/but_back").gameObject;
        Btn_role = myTran.FindChild("btn_role").gameObject;
        Btn_carport = myTran.FindChild("btn_carport").gameObject;


        Pic_car = myTran.FindChild("pic_background/pic_show/pic_car").gameObject;

        Player = myTran.FindChild("pic_background/pic_show/role/player").gameObject;

        Pic_lock = myTran.FindChild("pic_background/pic_show/pic_lock").gameObject;
        Pic_star = myTran.FindChild("pic_background/pic_show/pic_star").gameObject;
        Lab_name = myTran.FindChild("pic_background/pic_info/Lab_name").GetComponent<UILabel>();
        Pic_icon = myTran.FindChild("pic_background/pic_info/pic_icon").GetComponent<UISprite>();
        Pic_goldLabel = myTran.FindChild("pic_background/top/pic_gold/Lab_number").GetComponent<UILabel>();
        Pic_gemLabel = myTran.FindChild("pic_background/top/pic_gem/Lab_number").GetComponent<UILabel>();

        Roles = myTran.FindChild("btn_role/pic_down/ScrollView/roles").gameObject;
        Cars = myTran.FindChild("btn_carport/pic_down/ScrollView/cars").gameObject;

        Level = myTran.FindChild("pic_background/pic_info/level").GetComponent<UILabel>();
        Lab_number = myTran.FindChild("pic_background/pic_info/Lab_number").gameObject;

        Rolebutton = myTran.FindChild("rolebutton").gameObject;
        // Starts with the role tab treated as raised, so ClickRolebutton returns early until the
        // car tab has been chosen.
        ChooseMoveButton = Rolebutton.transform;
        Carbutton = myTran.FindChild("carbutton").gameObject;

        Pic_info = myTran.FindChild("pic_background/pic_info").gameObject;
        OldViewPos = Pic_info.transform.localPosition;
        Msc = myTran.FindChild("pic_background/pic_info/msc").gameObject;

        //pic_scrawl
        Pic_scrawl = myTran.FindChild("pic_down/pic_scrawl").gameObject;
        OldViewPosXX = Pic_scrawl.transform.localPosition;
        // The lowered position is computed once from the resting position, so later slides move
        // between two fixed points.
        DownViewPosXX = Pic_scrawl.transform.localPosition + new Vector3(0, -250, 0);

        Role = myTran.FindChild("pic_background/pic_show/role/player").gameObject;
        Buttonsecond = myTran.FindChild("pic_down/pic_scrawl/buttonsecond").gameObject;
        Scrawl = myTran.FindChild("pic_background/pic_scrawl").gameObject;

        Colors = myTran.FindChild("pic_background/pic_scrawl/color").gameObject;

        CarRender = myTran.FindChild("pic_background/pic_show/pic_car/car").GetComponent<SpriteRenderer>();

        ChangeLab = myTran.FindChild("pic_down/pic_scrawl/buttonsecond/change/lab").GetComponent<UILabel>();
        Colorlab = myTran.FindChild("pic_down/pic_scrawl/buttonsecond/color/lab").GetComponent<UILabel>();

        Changebutton = myTran.FindChild("pic_background/pic_scrawl/changebutton").gameObject;
        Colorprice = myTran.FindChild("pic_background/pic_scrawl/colorprice").gameObject;

        GoldShop = myTran.FindChild("pic_background/top/pic_gold/but_add").gameObject;
        GemShop = myTran.FindChild("pic_background/top/pic_gem/but_add").gameObject;
    }

    /// <summary>
    /// AddChildListen sends each child of Colors to ClickColors, which parses the child's name as
    /// the color id.
    /// </summary>
    void AddListen()
    {
        EventTriggerListener.Get(But_up).onClick = ClickBut_up;
        EventTriggerListener.Get(But_back).onClick = ClickBut_back;
        EventTriggerListener.Get(Rolebutton).onClick = ClickRolebutton;
        EventTriggerListener.Get(Carbutton).onClick = ClickCarbutton;

        EventTriggerListener.Get(Pic_scrawl).onClick = ClickPic_scrawl;
        EventTriggerListener.Get(Buttonsecond).onClick = ClickButtonsecond;
        EventTriggerListener.AddChildListen(Colors, ClickColors);
        EventTriggerListener.Get(Changebutton).onClick = ClickChangebutton;

        EventTriggerListener.Get(GoldShop).onClick = ClickGoldShop;
        EventTriggerListener.Get(GemShop).onClick = ClickGemShop;
    }

    /// <summary>
    /// InitGameObject must run first, because Init and AddListen dereference the fields it fills.
    /// </summary>
    void Awake()
    {
        InitGameObject(transform);
        Init();
        AddListen();
    }

    /// <summary>
    /// ShowMoney stays subscribed to the money event until OnDestroy removes it.
    /// </summary>
    void Init()
    {
        RecoverRoleDataButton = transform.FindChild("button").gameObject;
        EventTriggerListener.Get(RecoverRoleDataButton).onClick = ClickRecover;

        ShowMoney();
        GameTools.MoneyChangEvent += ShowMoney;

        Player.SetActive(true); //避免bug 未知bug
    }

    /// <summary>
    /// InitScroll is subscribed so gift purchases refresh the list's lock icons. ShowRole runs
    /// InitRole, which sets ChooseButton and ChoosePlay; the click handlers dereference both.
    /// </summary>
    void Start()
    {
        ShopUI.AddGiftEvent += InitScroll;

        ChangeMode();


        ShowRole();


        StartCoroutine(EndFrame(delegate()
        {

        }));
    }

    /// <summary>
    /// Buy handlers are attached only while enabled. CloseUIRole's SetActive(false) triggers this,
    /// detaching them.
    /// </summary>
    void OnDisable()
    {
        GameTools.BuyRoleHandler -= BuyRole;
        GameTools.BuyCarHandler -= BuyCar;
    }

    void OnEnable()
    {
        GameTools.BuyRoleHandler += BuyRole;
        GameTools.BuyCarHandler += BuyCar;

        GameTools.IsRole = true;

        // The InitFinish callback, if any, is handed to EndFrame rather than called inside
        // OnEnable.
        StartCoroutine(EndFrame(delegate()
        {
            if (InitFinish != null)
            {
                InitFinish();
            }

        }));
    }



    /// <summary>
    /// Returns false only when the info panel is sliding and guide step 12 is not yet over. Every
    /// other case allows the click.
    /// </summary>
    bool IsCanClick()
    {
        if (IsMoving == true)
        {
            if (GameData.GetInstance().GetGuideIsOver(12) == false)
            {
                return false;
            }
        }


        return true;
    }

    /// <summary>
    /// Asks the RotateAroundByDrag on the shown role to go back to its normal role. Nothing happens
    /// when that component is absent.
    /// </summary>
    void ChangeMode()
    {
        RotateAroundByDrag ra = Role.GetComponent<RotateAroundByDrag>();
        if (ra)
        {
            ra.ChangeRole();
        }
    }

    /// <summary>
    /// Calls GameData.Recover, then selects role 0 and refreshes the view.
    /// </summary>
    public void ClickRecover(GameObject button)
    {
        if (IsCanClick() == false)
        {
            return;
        }
        GameData.GetInstance().Recover();
        ChooseRole(0);
    }

    //btn
    public void ClickBut_up(GameObject button)
    {
        GameLog.Log("ClickBut_up");

        if (IsCanClick() == false)
        {
            return;
        }


        UsedData data = GetUsedData();
        if (data.baseData.GetChooseData().isLock == 1)
        {
            LockOver(button, data.lockType, data.lockOverNum);
        }
        else
        {
            //新选择 换过来uI
            if (data.baseData.ChooseId != data.baseData.OnPlayId)
            {
                data.baseData.OnPlayId = data.baseData.ChooseId;
                // Child 3 of a list button is the in-play marker, as set in AddScrollChild. The
                // old holder's marker is cleared before ChoosePlay moves.
                ChoosePlay.transform.GetChild(3).gameObject.SetActive(false);

                // Every state other than role, including color, resolves to the car list, matching
                // GetUsedData.
                if (OnRoleState == RoleState.role)
                {
                    ChoosePlay = Roles.transform.GetChild(data.baseData.OnPlayId).gameObject;
                    ChoosePlay.transform.GetChild(3).gameObject.SetActive(true);
                }
                else
                {
                    ChoosePlay = Cars.transform.GetChild(data.baseData.OnPlayId).gameObject;
                    ChoosePlay.transform.GetChild(3).gameObject.SetActive(true);
                }
                Refresh();
                return;
            }


            // The level effect uses the level reached, one above data.level from before
            // ChooseLevelUp.
            LevelUp(data, delegate()
            {
                data.baseData.ChooseLevelUp();
                SetLevelAndStarEffect(data.level + 1);
                Refresh();
            });
        }
    }

    /// <summary>
    /// Level 1, and levels one past a multiple of ten such as 11 or 21, play the star effect.
    /// ShowStar adds a star at those levels, since (11-1)/10 is 1. All other levels play the
    /// level-up effect.
    /// </summary>
    void SetLevelAndStarEffect(int level)
    {

        if (level == 1)
        {
            PlayEffect(LevelStarEffect);
        }
        else if ((level - 1) % 10 == 0)
        {
            print("StarUp");
            PlayEffect(LevelStarEffect);
        }
        else
        {
            PlayEffect(LevelUpEffect);
        }
    }

    public void ClickPic_deblocking(GameObject button)
    {
        GameLog.Log("ClickPic_deblocking");
    }
    /// <summary>
    /// Sets the main-view flags before CloseUIRole, clears the new-purchase flags, and saves only
    /// when GameTools.IsCanSave allows.
    /// </summary>
    public void ClickBut_back(GameObject button)
    {
        if (IsCanClick() == false)
        {
            return;
        }
        GameLog.Log("ClickBut_back");


        GameTools.IsMainVeiw = true;
        GameTools.IsRole = false;
        // CloseUIRole deactivates this object, which runs OnDisable, yet the rest of this method
        // still executes.
        CloseUIRole();
        transform.parent.GetComponent<UIMainMenu>().RefreshTaskPoint();
        GameTools.OpenRandomGif();

        GameData.GetInstance().NewRoleData.SetHaveNewBuyAllFalse();
        GameData.GetInstance().NewCarData.SetHaveNewBuyAllFalse();

        if (GameTools.IsCanSave)
        {
            GameData.GetInstance().SaveAll();
        }
    }
    public void ClickBtn_weapon(GameObject button)
    {
        GameLog.Log("ClickBtn_weapon");
    }
    public void ClickBtn_scrawl(GameObject button)
    {
        GameLog.Log("ClickBtn_scrawl");

        if (IsCanClick() == false)
        {
            return;
        }

        ShowCarColor();
    }

    //scroll
    public void ClickRoles(GameObject go)
    {
        GameLog.Log("ClickRoles");

        if (IsCanClick() == false)
        {
            return;
        }

        int id = int.Parse(go.name);
        int isLock = GameData.GetInstance().NewRoleData.CacheData[id].isLock;
        bool IsChange = GameData.GetInstance().NewRoleData.CacheData[id].isChange;

        // Roles always raise the second-button panel, whatever their lock state.
        SetSecondByLock(0);
        // Child 2 is the selection highlight. It is moved from the previous button to this one
        // before ChooseButton changes.
        ChooseButton.transform.GetChild(2).gameObject.SetActive(false);
        go.transform.GetChild(2).gameObject.SetActive(true);

        ChooseButton = go;
        ChooseRole(id);

        // isChange is stored per role, so reselecting a changed role restores its alternate model
        // and the matching label.
        if (IsChange)
        {
            ShowChangeRole();
            IsShowedChange = true;
            ChangeLab.text = "返回";
        }
        else
        {
            IsShowedChange = false;
            ChangeLab.text = "变身";
            ChangeMode();
        }
    }

    //购买
    public void BuyRole()
    {
        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        if (OnRoleState == RoleState.role)
        {
            ClickRoles(Roles.transform.GetChild(GameData.GetInstance().NewRoleData.OnPlayId).gameObject);
            ShowNewBuy();
        }
    }

    //购买
    public void BuyCar()
    {
        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        if (OnRoleState == RoleState.car)
        {
            ClickCars(Cars.transform.GetChild(GameData.GetInstance().NewCarData.OnPlayId).gameObject);
            ShowNewBuy();
        }
    }

    /// <summary>
    /// Copies each entry's isNewBuy flag onto that button's "new" badge, then clears the flag, so a
    /// badge appears once per purchase. It indexes CacheData by child position, so the cache needs
    /// at least as many entries as the list has buttons.
    /// </summary>
    void ShowNewBuy()
    {
        if (OnRoleState == RoleState.car)
        {
            for (int i = 0; i < Cars.transform.childCount; i++)
            {
                GameObject new1 = Cars.transform.GetChild(i).FindChild("new").gameObject;
                new1.SetActive(GameData.GetInstance().NewCarData.CacheData[i].isNewBuy);
                GameData.GetInstance().NewCarData.CacheData[i].isNewBuy = false;
            }
        }
        else
        {
            for (int i = 0; i < Roles.transform.childCount; i++)
            {
                print(GameData.GetInstance().NewRoleData.CacheData[i].isNewBuy);
                GameObject new1 = Roles.transform.GetChild(i).FindChild("new").gameObject;
                new1.SetActive(GameData.GetInstance().NewRoleData.CacheData[i].isNewBuy);
                GameData.GetInstance().NewRoleData.CacheData[i].isNewBuy = false;
            }
        }
    }

    /// <summary>
    /// In color state a tap on a locked car is ignored. Otherwise a locked car lowers the
    /// second-button panel and an unlocked one raises it. Then the car is shown and its saved color
    /// swatch is highlighted.
    /// </summary>
    public void ClickCars(GameObject go)
    {
        GameLog.Log("ClickCars");

        if (IsCanClick() == false)
        {
            return;
        }

        int id = int.Parse(go.name);
        int isLock = GameData.GetInstance().NewCarData.CacheData[id].isLock;

        if (OnRoleState == RoleState.color)
        {
            if (isLock == 1)
            {
                return;
            }
        }
        SetSecondByLock(isLock);
        ChooseButton.transform.GetChild(2).gameObject.SetActive(false);
        go.transform.GetChild(2).gameObject.SetActive(true);

        ChooseButton = go;
        ShowCar(id);
        ChangeCarColorFirst();
    }

    /// <summary>
    /// A lock of 1 lowers the second-button panel; any other value raises it.
    /// </summary>
    void SetSecondByLock(int isLock)
    {
        if (isLock == 1)
        {
            SetBackSecondButton();
        }
        else
        {
            SetFgButton();
        }
    }
    // The slide under way is stopped first, so two quick taps cannot leave two slides fighting
    // over the panel.
    Coroutine ScrawlSlide;
    /// <summary>
    /// Slides the panel back to its captured resting position.
    /// </summary>
    void SetFgButton()
    {
        if (ScrawlSlide != null)
        {
            StopCoroutine(ScrawlSlide);
        }
        ScrawlSlide = StartCoroutine(MoveButton(Pic_scrawl.transform, OldViewPosXX));
    }
    /// <summary>
    /// Slides the panel down 250 units to DownViewPosXX.
    /// </summary>
    void SetBackSecondButton()
    {
        if (ScrawlSlide != null)
        {
            StopCoroutine(ScrawlSlide);
        }
        ScrawlSlide = StartCoroutine(MoveButton(Pic_scrawl.transform, DownViewPosXX));
    }

    /// <summary>
    /// Has no click guard and reads the id from the clicked button's name, as the other lists do.
    /// </summary>
    public void ClickArms(GameObject go)
    {
        GameLog.Log("ClickArms");
        ShowArm(int.Parse(go.name));
    }


    /// <summary>
    /// Only previews the color on CarRender. Nothing is saved until ClickChangebutton pays for it.
    /// </summary>
    public void ClickColors(GameObject go)
    {
        GameLog.Log("ClickColors");

        if (IsCanClick() == false)
        {
            return;
        }


        int id = int.Parse(go.name);
        SetButtonBig(go);
        GameTools.SetCarColor(int.Parse(go.name), CarRender);

        SetColorPrice(id);
    }

    /// <summary>
    /// The price tag shows only while the previewed color differs from the car's saved color.
    /// </summary>
    void SetColorPrice(int id)
    {
        int chooseid = GameData.GetInstance().NewCarData.GetChooseData().color;
        if (id == chooseid)
        {
            Colorprice.SetActive(false);
        }
        else
        {
            Colorprice.SetActive(true);
        }
    }

    //所有按钮大小控制
    void SetButtonBig(GameObject go)
    {
        Transform tran = go.transform.GetChild(1);
        ChooseColor.transform.localScale = new Vector2(0.75f, 0.75f);
        ChooseColor.transform.GetChild(1).localScale = new Vector2(1.2f, 1.2f);
        ChooseColor.transform.GetChild(1).GetComponent<UISprite>().alpha = 0;

        go.transform.localScale = new Vector2(0.9f, 0.9f);

        ChooseColor = go;

        StopCoroutine("ChangeStyle");
        StartCoroutine("ChangeStyle", tran);
    }

    /// <summary>
    /// Each frame the ring shrinks by 0.02 and gains 0.1 alpha. From 1.2 it reaches 1 after about
    /// ten frames, with alpha near 1, and both are then snapped to exact values.
    /// </summary>
    IEnumerator ChangeStyle(object go)
    {
        Transform target = (Transform)go;
        float changeAlpha = ChangeSpeed * 5f;
        UISprite mySprite = target.GetComponent<UISprite>();
        while (true)
        {
            target.localScale -= new Vector3(ChangeSpeed, ChangeSpeed, ChangeSpeed);
            mySprite.alpha += changeAlpha;

            if (target.localScale.x <= 1f)
            {
                target.localScale = Vector3.one;
                mySprite.alpha = 1;
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Ignores a tap on the tab that is already raised. It then resets the color toggle, slides the
    /// tabs and shows the transform toggle (child 1) instead of the color toggle (child 0).
    /// </summary>
    public void ClickRolebutton(GameObject button)
    {
        GameLog.Log("ClickRolebutton");

        if (IsCanClick() == false)
        {
            return;
        }

        if (ChooseMoveButton == button.transform)
        {
            return;
        }

        IsRole = true;

        ResSetSecond();
        MoveButton(button.transform);
        Pic_scrawl.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        Pic_scrawl.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        ShowRole();
        // With isCarLock at 0, the branch taken depends only on the selected car's lock. Unlocked
        // replays the panel dip; locked raises the panel.
        int isCarLock = 0;
        //进入时
        int isNewLock = GameData.GetInstance().NewCarData.GetChooseData().isLock;
        // MoveView sets IsMoving at once, because the coroutine runs up to its first yield, so
        // clicks are held off until the info slide returns.
        MoveView();
            
        ShowNewBuy();
        if (isCarLock == 1 && isNewLock == 1)
        {
        }
        else if (isCarLock == 0 && isNewLock == 0)
        {
            MoveViewXX();
        }
        else if (isCarLock == 0 && isNewLock == 1)
        {
            SetFgButton();
        }
        else if (isCarLock == 1 && isNewLock == 0)
        {
            SetBackSecondButton();
        }


    }

    /// <summary>
    /// A locked value lowers the panel. Zero raises it and then also plays the dip from MoveViewXX.
    /// </summary>
    void MoveButton(int isLock)
    {
        SetSecondByLock(isLock);
        if (isLock == 0)
        {
            MoveViewXX();
        }
    }

    /// <summary>
    /// Mirrors ClickRolebutton for the car tab. It activates the second-button panel, shows the
    /// color toggle and selects the in-play car.
    /// </summary>
    public void ClickCarbutton(GameObject button)
    {
        print("ClickCarbutton");

        if (IsCanClick() == false)
        {
            return;
        }

        if (ChooseMoveButton == button.transform)
        {
            return;
        }

        IsRole = false;

        ResSetSecond();
        Pic_scrawl.SetActive(true);
        MoveButton(button.transform);
        Pic_scrawl.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        Pic_scrawl.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        ShowCar();

        int isCarLock = 0;
        //进入时
        int isNewLock = GameData.GetInstance().NewCarData.GetChooseData().isLock;
        MoveView();
        // MoveView has just set IsMoving, so until guide step 12 is over IsCanClick makes this
        // ClickCars return without reselecting.
        ClickCars(Cars.transform.GetChild(GameData.GetInstance().NewCarData.OnPlayId).gameObject);
        ShowNewBuy();
        if (isCarLock == 1 && isNewLock == 1)
        {
        }
        else if (isCarLock == 0 && isNewLock == 0)
        {
            MoveViewXX();
        }
        else if (isCarLock == 0 && isNewLock == 1)
        {
            SetBackSecondButton();
        }
        else if (isCarLock == 1 && isNewLock == 0)
        {
            SetFgButton();
        }
    }

    public void ClickPic_scrawl(GameObject button)
    {
        GameLog.Log("ClickPic_scrawl");
    }
    /// <summary>
    /// An active child 0 means the car tab's color toggle is showing, so the tap switches between
    /// the color panel and the car view. Otherwise it toggles the selected role's changed model and
    /// stores isChange on that role.
    /// </summary>
    public void ClickButtonsecond(GameObject button)
    {
        GameLog.Log("ClickButtonsecond");

        if (IsCanClick() == false)
        {
            return;
        }

        if (button.transform.GetChild(0).gameObject.activeSelf)
        {
            if (IsShowedColor)
            {
                IsShowedColor = false;
                Colorlab.text = "涂鸦";
                ShowCar();
            }
            else
            {
                IsShowedColor = true;
                Colorlab.text = "返回";
                ShowCarColor();
            }
        }
        else
        {
            if (IsShowedChange)
            {
                IsShowedChange = false;
                GameData.GetInstance().NewRoleData.GetChooseData().isChange = false;
                ChangeLab.text = "变身";
                ChangeMode();
            }
            else
            {
                IsShowedChange = true;
                ChangeLab.text = "返回";
                GameData.GetInstance().NewRoleData.GetChooseData().isChange = true;
                ShowChangeRole();
            }
        }

    }

    /// <summary>
    /// Resets only the color toggle. ChangeLab and IsShowedChange stay as they are.
    /// </summary>
    void ResSetSecond()
    {
        IsShowedColor = false;
        Colorlab.text = "涂鸦";
    }

    /// <summary>
    /// Role rows are keyed by ChooseId plus 40001, so role 0 reads row "40001" and its
    /// UIchangeModel column. The path goes to RotateAroundByDrag only if that component exists.
    /// </summary>
    void ShowChangeRole()
    {
        int playId = GameData.GetInstance().NewRoleData.ChooseId + 40001;

        string modelPath = LocalData.GetValue("role", playId.ToString(), "UIchangeModel");

        RotateAroundByDrag ra = Role.GetComponent<RotateAroundByDrag>();
        if (ra)
        {
            ra.ChangeModel(modelPath);
        }

    }

    /// <summary>
    /// Buys the previewed color. It does nothing for a locked car or an unchanged color. It charges
    /// 100 through UseGold, and on failure the preview stays on CarRender while the saved color is
    /// unchanged.
    /// </summary>
    public void ClickChangebutton(GameObject button)
    {
        GameLog.Log("ClickChangebutton");

        if (IsCanClick() == false)
        {
            return;
        }

        int chooseid = int.Parse(ChooseColor.name);
        int playid = GameData.GetInstance().NewCarData.GetChooseData().color;
        int isLock = GameData.GetInstance().NewCarData.GetChooseData().isLock;

        if (isLock == 1)
        {
            return;
        }

        if (chooseid == playid)
        {
            return;
        }

        if (!GameData.GetInstance().UseGold(100))
        {
            return;
        }
        GameData.GetInstance().NewCarData.GetChooseData().color = chooseid;

        Colorprice.SetActive(false);
    }

    /// <summary>
    /// Passes true to OpenShop; the gem button passes false.
    /// </summary>
    public void ClickGoldShop(GameObject button)
    {
        GameLog.Log("ClickGoldShop");

        if (IsCanClick() == false)
        {
            return;
        }

        var gameScript = transform.parent.GetComponent<UIMainMenu>();
        gameScript.OpenShop(true);
    }

    public void ClickGemShop(GameObject button)
    {
        GameLog.Log("ClickGemShop");

        if (IsCanClick() == false)
        {
            return;
        }

        var gameScript = transform.parent.GetComponent<UIMainMenu>();
        gameScript.OpenShop(false);
    }

    /// <summary>
    /// Converts the slider to an integer hue, for example 0.5 to 200. It writes the hue into the
    /// material of Pic_car's child at the chosen car index.
    /// </summary>
    public void ChangeColor(GameObject go)
    {
        int playid = GameData.GetInstance().NewCarData.ChooseId;
        ColorValue = (int)(ColorSlider.value * 400);
        Pic_car.transform.GetChild(playid).GetComponent<SpriteRenderer>().material.SetInt("_Hue", ColorValue);
    }


    /// <summary>
    /// color shares the car data. Any unexpected state falls back to the role data.
    /// </summary>
    UsedData GetUsedData()
    {
        switch (OnRoleState)
        {
            case RoleState.role:
                return GetRoleUsedData();
            case RoleState.car:
                return GetCarUsedData();
            case RoleState.color:
                return GetCarUsedData();
            default:
                return GetRoleUsedData();
        }
    }

    /// <summary>
    /// The level table's name is the chosen id plus 11, followed by roleLvUp, so role 0 uses
    /// "11roleLvUp". The row is keyed by the current level. A missing column throws
    /// KeyNotFoundException, and a non-numeric cell makes int.Parse throw.
    /// </summary>
    UsedData GetRoleUsedData()
    {
        UsedData data = new UsedData();
        data.isRole = true;
        data.baseData = GameData.GetInstance().NewRoleData;
        data.tableLastName = "roleLvUp";
        data.maxLevel = LocalData.RoleMaxLevel;

        int chooseid = data.baseData.ChooseId;
        data.level = data.baseData.CacheData[chooseid].Level;
        Dictionary<string, string> roleLvUpData = LocalData.GetTableLine((chooseid + 11).ToString() + data.tableLastName, data.level.ToString());
        Dictionary<string, string> roleData = LocalData.GetTableLine("role", (chooseid + 40001).ToString());

        data.name = roleData["name"];
        data.lockString = roleData["buytext"];
        data.lockType = int.Parse(roleData["buytype"]);
        data.lockOverNum = int.Parse(roleData["buy"]);
        data.beginStar = int.Parse(roleData["initStar"]);
        data.maxStar = int.Parse(roleData["maxStar"]);
        data.modePath = roleData["initModel"];


        // Each slider fraction is the current stat over the role's max column. For example, hp 150
        // against maxHp 300 fills half the bar.
        int hp = int.Parse(roleLvUpData["maxHP"]);
        int pointAdd = int.Parse(roleLvUpData["pointAdd"]);
        int goldAdd = int.Parse(roleLvUpData["goldAdd"]);
        // Parsed with the invariant culture so a value such as "2.5" reads the same on any device
        // locale.
        float changeTime = float.Parse(roleLvUpData["changeTime"], CultureInfo.InvariantCulture);
        string specialEffect = roleData["specialEffect"];
        string specialEffectNum = roleData["specialEffectNum"];
        // A specialEffectNum of "-1" leaves the text as written. Any other value, say "15",
        // replaces every X in the text with 15.
        if (int.Parse(specialEffectNum) != -1)
        {
            specialEffect = specialEffect.Replace("X", specialEffectNum);
        }
        data.effectString = specialEffect;
        int roleMaxMaxHp = int.Parse(roleData["maxHp"]);
        int roleMaxPointAdd = int.Parse(roleData["maxScoreAdd"]);
        int roleMaxGoldAdd = int.Parse(roleData["maxGoldAdd"]);
        int roleMaxChangeTime = int.Parse(roleData["maxTime"]);
        data.items[0] = hp.ToString();
        data.itemSliders[0] = GetDiv(hp, roleMaxMaxHp);
        data.items[1] = pointAdd.ToString() + "%";
        data.itemSliders[1] = GetDiv(pointAdd, roleMaxPointAdd);
        data.items[2] = goldAdd.ToString() + "%";
        data.itemSliders[2] = GetDiv(goldAdd, roleMaxGoldAdd);
        data.items[3] = changeTime.ToString();
        data.itemSliders[3] = GetDiv(changeTime, roleMaxChangeTime);
        // moneyType "1" sets isGold, and Refresh then puts the price in Msc's child 0. The price
        // comes from the current level's row, the same row LevelUsed charges.
        data.isGold = roleLvUpData["moneyType"] == "1" ? true : false;
        data.price = roleLvUpData["moneyCount"];

        return data;
    }

    /// <summary>
    /// Converts to float before dividing: 3 and 4 give 0.75, not 0. A zero max yields infinity or
    /// NaN instead of throwing.
    /// </summary>
    float GetDiv(int a, int b)
    {
        return (float)a / (float)b;
    }
    float GetDiv(float a, int b)
    {
        return (a / (float)b);
    }
    float GetDiv(float a, float b)
    {
        return (a / b);
    }

    /// <summary>
    /// Car rows are keyed by chosen id plus 1001, so car 0 reads "1001". Its level table is, for
    /// example, "11CarLvUp". All five stat rows are filled, each as value over the car's max
    /// column.
    /// </summary>
    UsedData GetCarUsedData()
    {
        UsedData data = new UsedData();
        data.isRole = false;
        data.baseData = GameData.GetInstance().NewCarData;
        data.tableLastName = "CarLvUp";
        data.maxLevel = LocalData.CarMaxLevel;

        int chooseid = data.baseData.ChooseId;
        data.level = data.baseData.CacheData[chooseid].Level;
        Dictionary<string, string> carLvUpData = LocalData.GetTableLine((chooseid + 11).ToString() + data.tableLastName, data.level.ToString());
        Dictionary<string, string> carData = LocalData.GetTableLine("car", (chooseid + 1001).ToString());

        data.name = carData["name"];
        data.lockString = carData["buytext"];
        data.lockType = int.Parse(carData["buytype"]);
        data.lockOverNum = int.Parse(carData["buy"]);
        data.picName = carData["mainImg"];
        data.beginStar = int.Parse(carData["initStar"]);
        data.maxStar = int.Parse(carData["maxStar"]);
        data.modePath = carData["sideImg"];

        float acceleration = float.Parse(carLvUpData["acceleration"], CultureInfo.InvariantCulture);
        float maxSpeed = float.Parse(carLvUpData["maxSpeed"], CultureInfo.InvariantCulture);
        int attack = int.Parse(carLvUpData["attack"]);
        int pointAdd = int.Parse(carLvUpData["pointAdd"]);
        int goldAdd = int.Parse(carLvUpData["goldAdd"]);
        float carMaxAcc = float.Parse(carData["maxAcc"], CultureInfo.InvariantCulture);
        int carMaxMaxSpeed = int.Parse(carData["speedUpper"]);
        int carMaxAttack = int.Parse(carData["maxAttack"]);
        int carMaxPointAdd = int.Parse(carData["maxScoreAdd"]);
        int carMaxGoldAdd = int.Parse(carData["maxGoldAdd"]);
        data.items[0] = acceleration.ToString();
        data.itemSliders[0] = GetDiv(acceleration, carMaxAcc);
        data.items[1] = maxSpeed.ToString();
        data.itemSliders[1] = GetDiv(maxSpeed, carMaxMaxSpeed);
        data.items[2] = attack.ToString();
        data.itemSliders[2] = GetDiv(attack, carMaxAttack);
        data.items[3] = pointAdd.ToString() + "%";
        data.itemSliders[3] = GetDiv(pointAdd, carMaxPointAdd);
        data.items[4] = goldAdd.ToString() + "%";
        data.itemSliders[4] = GetDiv(goldAdd, carMaxGoldAdd);
        data.isGold = carLvUpData["moneyType"] == "1" ? true : false;
        data.price = carLvUpData["moneyCount"];

        return data;
    }
    /// <summary>
    /// Builds arm data the same way, from row id plus 30001 and table id+11 ArmLvUp. It fills a
    /// two-line attributes text instead of sliders.
    /// </summary>
    UsedData GetArmUsedData()
    {
        UsedData data = new UsedData();
        data.baseData = GameData.GetInstance().NewArmData;
        data.tableLastName = "ArmLvUp";
        data.maxLevel = LocalData.ArmMaxLevel;

        int chooseid = data.baseData.ChooseId;
        data.level = data.baseData.CacheData[chooseid].Level;
        Dictionary<string, string> armLvUpData = LocalData.GetTableLine((chooseid + 11).ToString() + data.tableLastName, data.level.ToString());
        Dictionary<string, string> armData = LocalData.GetTableLine("arm", (chooseid + 30001).ToString());

        data.name = armData["name"];
        data.picName = armData["img"];
        string acceleration = armLvUpData["acceleration"];
        string maxSpeed = armData["attackFrequency"];

        data.attributes = "攻击力:" + acceleration + "\n最大速度:" + maxSpeed;
        data.isGold = armLvUpData["moneyType"] == "1" ? true : false;
        data.price = armLvUpData["moneyCount"];
        return data;
    }


    /// <summary>
    /// The first call clones the list, registers clicks and sets the two tracked buttons. Later
    /// calls update the lock icons and re-place both markers.
    /// </summary>
    void InitRole()
    {
        List<string> param = new List<string>();


        AddChildData data = new AddChildData();
        data.bases = GameData.GetInstance().NewRoleData.CacheData;
        data.father = Roles;
        data.max = LocalData.RoleTypeNum;
        data.picNames = LocalData.GetAttributes("role", "img");
        data.OnPlayId = GameData.GetInstance().NewRoleData.OnPlayId;
        data.ChooseId = GameData.GetInstance().NewRoleData.ChooseId;
        if (IsFirstRole)
        {
            AddScrollChild(data);
            EventTriggerListener.AddChildListen(Roles, ClickRoles);
            IsFirstRole = false;

            // ChooseButton and ChoosePlay must point at real list buttons before any click handler
            // runs, since each one deactivates a child of them.
            ChooseButton = Roles.transform.GetChild(data.ChooseId).gameObject;
            ChoosePlay = Roles.transform.GetChild(data.OnPlayId).gameObject;
            Refresh();
        }
        else
        {
            SetScroll(data);

            // Every highlight (child 2) and play marker (child 3) is cleared first, so markers
            // left by earlier ids vanish before the current ones are set.
            for (int i = 0; i < Roles.transform.childCount; i++)
            {
                Roles.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
                Roles.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
            }

            ChoosePlay = Roles.transform.GetChild(data.OnPlayId).gameObject;
            ChoosePlay.transform.GetChild(3).gameObject.SetActive(true);

            ChooseButton = Roles.transform.GetChild(data.ChooseId).gameObject;
            ChooseButton.transform.GetChild(2).gameObject.SetActive(true);

            Refresh();
        }
    }

    /// <summary>
    /// Role state rebuilds the role list. Car and color states both rebuild the car list.
    /// </summary>
    public void InitScroll()
    {
        if (OnRoleState == RoleState.role)
        {
            InitRole();
        }
        else
        {
            InitCar();
        }
    }

    void InitCar()
    {
        // Defaults ChooseCar to Pic_car's first child when nothing has been chosen yet.
        if (!ChooseCar)
        {
            ChooseCar = Pic_car.transform.GetChild(0).gameObject;
        }

        AddChildData data = new AddChildData();
        data.bases = GameData.GetInstance().NewCarData.CacheData;
        data.father = Cars;
        data.max = LocalData.CarTypeNum;
        data.picNames = LocalData.GetAttributes("car", "mainImg");
        data.OnPlayId = GameData.GetInstance().NewCarData.OnPlayId;
        data.ChooseId = GameData.GetInstance().NewCarData.ChooseId;
        if (IsFirstCar)
        {
            AddScrollChild(data);
            EventTriggerListener.AddChildListen(Cars, ClickCars);
            IsFirstCar = false;
            ChooseButton = Cars.transform.GetChild(data.ChooseId).gameObject;
            ChoosePlay = Cars.transform.GetChild(data.OnPlayId).gameObject;
            ShowCar(GameData.GetInstance().NewCarData.ChooseId);
        }
        else
        {

            SetScroll(data);
            for (int i = 0; i < Cars.transform.childCount; i++)
            {
                Cars.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
                Cars.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
            }

            ChoosePlay = Cars.transform.GetChild(data.OnPlayId).gameObject;
            ChoosePlay.transform.GetChild(3).gameObject.SetActive(true);

            ChooseButton = Cars.transform.GetChild(data.ChooseId).gameObject;
            ChooseButton.transform.GetChild(2).gameObject.SetActive(true);
            ShowCar(GameData.GetInstance().NewCarData.ChooseId);
        }

    }
    void InitArm()
    {
        AddChildData data = new AddChildData();
        data.bases = GameData.GetInstance().NewArmData.CacheData;
        data.father = Arms;
        data.max = LocalData.ArmTypeNum;
        data.picNames = LocalData.GetAttributes("arm", "img");
        AddScrollChild(data);
        EventTriggerListener.AddChildListen(Arms, ClickArms);
        ShowArm(0);
    }

    /// <summary>
    /// The father's first child is both the template and button 0. Buttons 1 to max-1 are cloned
    /// from it, so max 3 yields children "0", "1" and "2". Child 1 gets the icon sprite, child 0
    /// the lock overlay, child 2 the highlight and child 3 the play marker. picNames and bases need
    /// at least max entries.
    /// </summary>
    public void AddScrollChild(AddChildData info)
    {
        GameObject childSize0 = info.father.transform.GetChild(0).gameObject;
        for (int i = 0; i < info.max; i++)
        {
            GameObject child;
            if (i == 0)
            {
                child = childSize0;
            }
            else
            {
                child = NGUITools.AddChild(info.father, childSize0);
            }

            child.transform.GetChild(1).GetComponent<UISprite>().spriteName = info.picNames[i];
            bool IsLock = info.bases[i].isLock == 1 ? true : false;
            child.name = i.ToString();

            // The grid stays enabled while buttons are added, so the deferred Reposition can lay
            // them out.
            info.father.GetComponent<UIGrid>().enabled = true;
            child.transform.GetChild(0).gameObject.SetActive(IsLock);
            if (info.ChooseId == i)
            {
                child.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                child.transform.GetChild(2).gameObject.SetActive(false);
            }
            if (info.OnPlayId == i)
            {
                child.transform.GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                child.transform.GetChild(3).gameObject.SetActive(false);
            }
        }

        // Layout is handed to EndFrame rather than run inline. The grid is disabled after
        // Reposition so it does not keep rearranging the list.
        StartCoroutine(EndFrame(delegate()
        {
            UIGrid myUIGrid = info.father.GetComponent<UIGrid>();
            myUIGrid.Reposition();
            myUIGrid.enabled = false;
        }));
    }

    /// <summary>
    /// Touches only the lock overlays. It assumes the first max children already exist from
    /// AddScrollChild.
    /// </summary>
    void SetScroll(AddChildData info)
    {
        for (int i = 0; i < info.max; i++)
        {
            GameObject child = info.father.transform.GetChild(i).gameObject;
            bool IsLock = info.bases[i].isLock == 1 ? true : false;
            child.transform.GetChild(0).gameObject.SetActive(IsLock);
        }
    }

    /// <summary>
    /// Stores id as the chosen car and loads "Image/" plus the car's mainImg from row id plus 1001,
    /// so car 2 uses "1003". It reapplies the car's saved color before Refresh.
    /// </summary>
    void ShowCar(int id)
    {
        string pathImage = Cars.transform.GetChild(id).GetChild(1).GetComponent<UISprite>().spriteName;
        GameData.GetInstance().NewCarData.ChooseId = id;

        string modelPath = "Image/" + LocalData.GetValue("car", (id + 1001).ToString(), "mainImg");
        print(modelPath);
        SetCarModel(modelPath);

        int color = GameData.GetInstance().NewCarData.GetChooseData().color;
        GameTools.SetCarColor(color, CarRender);

        Refresh();
    }

    void ShowArm(int id)
    {
        GameData.GetInstance().NewArmData.ChooseId = id;
        Refresh();
    }

    /// <summary>
    /// The loop stops one short of childCount, so the last child is left alone. With four children,
    /// entries 0 to 2 get bodyImg from rows "1001" to "1003".
    /// </summary>
    void SetPanelImage(GameObject target, Dictionary<string, Dictionary<string, string>> table)
    {
        for (int i = target.transform.childCount - 1, t = 0; t < i; t++)
        {
            UISprite child = target.transform.GetChild(t).GetComponent<UISprite>();
            string name = table[(1001 + t).ToString()]["bodyImg"];
            child.spriteName = name;
        }
    }

    /// <summary>
    /// The loaded asset is cast with as, so anything other than a Texture2D arrives at GetSprite as
    /// null.
    /// </summary>
    void SetCarModel(string pathImage)
    {
        Texture2D tex = AssetTool.LoadByPath(pathImage) as Texture2D;

        CarRender.sprite = GameTools.GetSprite(tex);

        Pic_car.SetActive(true);
    }

    /// <summary>
    /// Hides the previously chosen car object, shows the new one and records it.
    /// </summary>
    void SetChooseState(GameObject newChoose)
    {
        if (ChooseCar)
        {
            ChooseCar.SetActive(false);
        }
        newChoose.SetActive(true);
        ChooseCar = newChoose;
    }

    /// <summary>
    /// Switches back to the main menu: shows its model and menu, deactivates this panel and calls
    /// OpenMode.
    /// </summary>
    void CloseUIRole()
    {
        GameManager.GetInstance().SDKToMainView();
        UIMainMenu main = this.transform.parent.GetComponent<UIMainMenu>();

        main.ModelPlayer.SetActive(true);
        main.ChangeRole();
        UIMainMenu.UIMenu.SetActive(true);
        gameObject.SetActive(false);
        UIMainMenu.OpenMode();
    }

    /// <summary>
    /// OnRoleState is set before InitRole because InitRole ends in Refresh, which chooses role or
    /// car data through GetUsedData.
    /// </summary>
    public void ShowRole()
    {
        print("ShowRole");
        OnRoleState = RoleState.role;
        InitRole();
        Pic_car.SetActive(false);
        Player.transform.parent.gameObject.SetActive(true);
        Roles.SetActive(true);
        Cars.SetActive(false);

        Scrawl.SetActive(false);
        Pic_info.SetActive(true);
    }

    /// <summary>
    /// Sets car state before InitCar for the same reason, then puts the in-play role's sprite on
    /// the car.
    /// </summary>
    public void ShowCar()
    {
        OnRoleState = RoleState.car;
        InitCar();

        SetCarRole();
        Pic_car.SetActive(true);
        Player.transform.parent.gameObject.SetActive(false);
        Roles.SetActive(false);
        Cars.SetActive(true);

        Scrawl.SetActive(false);
        Pic_info.SetActive(true);
    }
    /// <summary>
    /// Uses the in-play role, not the chosen one, offset by 40001, so the car shows whoever
    /// currently drives.
    /// </summary>
    void SetCarRole()
    {
        int roleId = GameData.GetInstance().NewRoleData.OnPlayId + 40001;
        string sprName = LocalData.GetValue("role", roleId.ToString(), "cbRoleImg");
        print(sprName + "---------------");
        Pic_car.transform.GetChild(0).GetComponent<UISprite>().spriteName = sprName;
    }

    /// <summary>
    /// Opens the color panel over the car list and hides Pic_info. The saved color's swatch is
    /// highlighted first.
    /// </summary>
    public void ShowCarColor()
    {
        OnRoleState = RoleState.color;
        if (!ChooseCar)
        {
            ChooseCar = Pic_car.transform.GetChild(0).gameObject;
            print(ChooseCar.name);
        }

        ChangeCarColorFirst();

        Pic_car.SetActive(true);
        Player.transform.parent.gameObject.SetActive(false);
        Roles.SetActive(false);
        Cars.SetActive(true);

        Scrawl.SetActive(true);
        Pic_info.SetActive(false);
    }

    /// <summary>
    /// The swatch index equals the saved color id. Resetting the old swatch here and again in
    /// SetButtonBig leaves only the new one enlarged. Its price tag is hidden because the id
    /// matches the saved color.
    /// </summary>
    void ChangeCarColorFirst()
    {
        int color = GameData.GetInstance().NewCarData.GetChooseData().color;

        if (ChooseColor)
        {
            ChooseColor.transform.localScale = new Vector2(0.75f, 0.75f);
            ChooseColor.transform.GetChild(1).localScale = new Vector2(1.2f, 1.2f);
            ChooseColor.transform.GetChild(1).GetComponent<UISprite>().alpha = 0;
        }

        ChooseColor = Colors.transform.GetChild(color).gameObject;

        SetButtonBig(ChooseColor);

        GameTools.SetCarColor(color, CarRender);

        SetColorPrice(color);
    }

    void ChooseRole(int id)
    {
        GameData.GetInstance().NewRoleData.ChooseId = id;
        Refresh();
    }

    /// <summary>
    /// Redraws the info panel for the current selection. Button faces are chosen in this order: max
    /// level shows 5 if in play, else 3. A locked item shows 4, an item not in play shows 3, a
    /// level that is a multiple of ten shows 2, and anything else shows 1. An unlocked car at level
    /// 20 in play gets 2; at level 7 it gets 1.
    /// </summary>
    public void Refresh()
    {
        UsedData data = GetUsedData();
        ShowStar(data.level, data.beginStar, data.maxStar);
        Lab_name.text = data.name;
        Level.text = "等    级:     " + data.level + "/" + data.maxLevel;
        // Row index 4 is the fifth row. For roles its slider and sprites are hidden, the effect
        // text is written and the loop ends. For cars they are re-enabled and filled like the
        // others.
        for (int i = 0; i < 5; i++)
        {
            if (i == 4)
            {
                UISprite label = Lab_number.transform.GetChild(i).GetComponent<UISprite>();
                if (data.isRole)
                {
                    label.enabled = false;
                    label.transform.GetComponent<UISlider>().enabled = false;
                    label.transform.GetChild(0).GetComponent<UISprite>().enabled = false; ;
                    label.transform.GetChild(1).GetComponent<UILabel>().text = data.effectString;
                    break;
                }
                else
                {
                    label.enabled = true;
                    label.transform.GetComponent<UISlider>().enabled = true;
                    label.transform.GetChild(0).GetComponent<UISprite>().enabled = true; ;
                }
            }
            UISlider slider = Lab_number.transform.GetChild(i).GetComponent<UISlider>();

            slider.value = data.itemSliders[i];
            UILabel num = slider.transform.GetChild(1).GetComponent<UILabel>();
            num.text = data.items[i];
        }
        int index = 0;
        // isGold puts the upgrade price in Msc's child 0, otherwise in child 1. SetButtonTrue
        // later shows only the one matching the face.
        if (data.isGold)
        {
            Msc.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = data.price; //升级价格
        }
        else
        {
            Msc.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = data.price;//升级价格
        }

        if (data.isRole)
        {
            GameObject model = Resources.Load(data.modePath) as GameObject;

            SetLabel(new string[5] { "当前生命", "分数加成", "金币加成", "变身时间", "特殊效果" });
            // A role at max level skips the lock and level checks below and returns after setting
            // face 3 or 5.
            if (data.baseData.GetChooseData().Level == LocalData.RoleMaxLevel)
            {
                if (data.baseData.ChooseId != data.baseData.OnPlayId)
                {
                    index = 3;
                }
                else
                {
                    index = 5;
                }
                SetButtonTrue(index, data.lockType, data.lockString, data.baseData.GetChooseData().isLock);
                return;
            }
        }
        else
        {
            SetLabel(new string[5] { "加速度", "速  度", "攻击力", "分数加成", "金币加成" });
            if (data.baseData.GetChooseData().Level == LocalData.CarMaxLevel)
            {
                if (data.baseData.ChooseId != data.baseData.OnPlayId)
                {
                    index = 3;
                }
                else
                {
                    index = 5;
                }
                SetButtonTrue(index, data.lockType, data.lockString, data.baseData.GetChooseData().isLock);
                return;
            }
        }
        // A locked item writes its unlock text to Msc's child 2, which face 4 makes visible.
        if (data.baseData.GetChooseData().isLock == 1)
        {
            Msc.transform.GetChild(2).GetComponent<UILabel>().text = data.lockString;//解锁条件
            index = 4;
            SetButtonTrue(index, data.lockType, data.lockString, data.baseData.GetChooseData().isLock);
            return;
        }
        else if (data.baseData.GetChooseData().Level % 10 == 0)
        {
            index = 2;
        }
        else
        {
            index = 1;
        }

        if (data.baseData.ChooseId != data.baseData.OnPlayId)
        {
            index = 3;
            SetButtonTrue(index, data.lockType, data.lockString, data.baseData.GetChooseData().isLock);
            return;
        }

        SetButtonTrue(index, data.lockType, data.lockString, data.baseData.GetChooseData().isLock);
    }

    /// <summary>
    /// Writes each caption to child 2 of the matching row. The array length sets how many rows
    /// change.
    /// </summary>
    void SetLabel(string[] myStrings)
    {
        for (int t = 0; t < myStrings.Length; t++)
        {
            Lab_number.transform.GetChild(t).GetChild(2).GetComponent<UILabel>().text = myStrings[t];
        }
    }

    /// <summary>
    /// Activates only But_up's child at index, checking children 1 to 5; child 0 is left alone.
    /// Msc's child 0 shows only for face 1, child 1 only for face 2 and child 2 only for face 4.
    /// </summary>
    void SetButtonTrue(int index)
    {
        for (int i = 1; i < 6; i++)
        {
            if (i == index)
            {
                But_up.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                But_up.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (index == 1)
        {
            Msc.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            Msc.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (index == 2)
        {
            Msc.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            Msc.transform.GetChild(1).gameObject.SetActive(false);
        }
        if (index == 4)
        {
            Msc.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Msc.transform.GetChild(2).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For a locked item with lockType 3, the one Check pays for with UseGold, the price and des
    /// children are hidden. The star child then shows lockString. Unlocked items return right after
    /// the basic face setup.
    /// </summary>
    void SetButtonTrue(int index, int lockType, string lockString, int isLock)
    {
        SetButtonTrue(index);

        if (isLock == 0)
        {
            return;
        }
        if (lockType == 3)
        {
            Msc.transform.FindChild("price").gameObject.SetActive(false);
            Msc.transform.FindChild("star").gameObject.SetActive(true);
            Msc.transform.FindChild("star").GetChild(0).GetComponent<UILabel>().text = lockString;
            Msc.transform.FindChild("des").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Filled stars are the begin count plus one for every ten levels past the first. beginStar 1
    /// at level 25 gives 1 + 24/10 = 3 filled. Slots at or above maxStar are hidden.
    /// </summary>
    void ShowStar(int level, int startStar, int maxStar)
    {
        startStar += (level - 1) / 10;
        int len = Pic_star.transform.childCount;
        for (int i = 0; i < len; i++)
        {
            GameObject star = Pic_star.transform.GetChild(i).gameObject;
            if (i > maxStar - 1)
            {
                star.SetActive(false);
            }
            else
            {
                star.SetActive(true);
                if (i <= startStar - 1)
                {
                    star.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    star.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
    }
    //升级相关

    void LevelUp(UsedData data, GameTools.Finish finish)
    {
        // The finish callback runs only if LevelUsed reaches the end of a successful payment.
        LevelUsed(data, finish);
    }

    //解锁相关
    void LockOver(GameObject button, int lockType, int lockNum)
    {
        // Check may itself spend currency for lockType 3. On success OpenLock runs, then
        // ClickBut_up runs again on the same button so its normal path follows the unlock.
        if (Check(lockType, lockNum))
        {
            OpenLock(button);
            ClickBut_up(button);
            GameTools.AddBuyWarn();
        }
        else
        {
            print("未达到解锁条件");
        }
    }

    /// <summary>
    /// Marks the chosen item as unlocked in data and hides its lock overlay. It shows face 3, plays
    /// the unlock effect, raises the second-button panel and resets the change toggle.
    /// </summary>
    void OpenLock(GameObject button)
    {
        GetUsedData().baseData.LockOver();
        ChooseButton.transform.GetChild(0).gameObject.SetActive(false);
        SetButtonTrue(3);

        PlayEffect(LockOverEffect);

        SetFgButton();

        IsShowedChange = false;
        ChangeLab.text = "变身";
    }

    /// <summary>
    /// Role effects attach to the role's parent 120 units up; car and color effects attach to
    /// Pic_car.
    /// </summary>
    void PlayEffect(string name)
    {
        Transform root;
        if (OnRoleState == RoleState.role)
        {
            root = Role.transform.parent;
            AssetTool.Instance.PlayEffect(name, root, 2, new Vector3(0, 120, 0));
        }
        else
        {
            root = Pic_car.transform;
            AssetTool.Instance.PlayEffect(name, root, 2);
        }
    }


    /// <summary>
    /// lockType 3 spends lockNum through UseGold, so a passing check also charges. Types 5, 8 and 9
    /// compare game progress counters with lockNum. Type 10 requires OverTasks[lockNum] to equal 1.
    /// Any other type never unlocks.
    /// </summary>
    bool Check(int lockType, int lockNum)
    {
        switch (lockType)
        {
            case 3:
                return GameData.GetInstance().UseGold(lockNum);
            case 5:
                return GameData.GetInstance().OnGameDay >= lockNum;
            case 8:
                return GameData.GetInstance().TaskData.MaxConAtEndLess >= lockNum;
            case 9:
                return GameData.GetInstance().TaskData.OKMaxLevelScene >= lockNum;
            case 10:
                return GameData.GetInstance().TaskData.OverTasks[lockNum] == 1 ? true : false;
        }

        return false;
    }

    /// <summary>
    /// At max level it only logs, and finish never runs. Otherwise it charges the price from the
    /// current level's row, using UseMoney for moneyType "1" and UseGold for anything else. A
    /// failed payment returns before finish, so level and effects stay unchanged.
    /// </summary>
    void LevelUsed(UsedData data, GameTools.Finish finish)
    {
        int chooseId = data.baseData.ChooseId;
        int level = data.baseData.CacheData[chooseId].Level;
        if (level == data.maxLevel)
        {
            GameLog.Log(level.ToString());
            GameLog.Log("已达到最高级");
        }
        else
        {
            Dictionary<string, string> items = LocalData.GetTableLine((11 + chooseId) + data.tableLastName, level.ToString());
            string type = items["moneyType"];
            int price = int.Parse(items["moneyCount"]);

            if (type == "1")
            {
                if (!UsedMoney(price))
                {
                    return;
                }
            }
            else
            {
                if (!UsedGold(price))
                {
                    return;
                }
            }
            finish();
        }
    }

    bool UsedMoney(int price)
    {
        return GameData.GetInstance().UseMoney(price);
    }

    bool UsedGold(int price)
    {
        return GameData.GetInstance().UseGold(price);
    }

    /// <summary>
    /// The gold label shows GetMoney and the gem label shows GetGold. Both are re-read on every
    /// money change event.
    /// </summary>
    public void ShowMoney()
    {
        Pic_goldLabel.text = GameData.GetInstance().GetMoney().ToString();
        Pic_gemLabel.text = GameData.GetInstance().GetGold().ToString();
    }

    /// <summary>
    /// When the role tab is already active it refreshes in place. Otherwise it goes through the
    /// full tab switch.
    /// </summary>
    public void ClickRole()
    {
        if (IsRole)
        {
            InitRole();
            ShowNewBuy();
        }
        else
        {
            ClickRolebutton(Rolebutton);
        }
    }

    public void ClickCar()
    {
        if (!IsRole)
        {
            InitCar();
            ShowNewBuy();
        }
        else
        {
            // ChooseMoveButton is pointed at the role tab first, so ClickCarbutton does not return
            // early and slides the role tab back.
            ChooseMoveButton = Rolebutton.transform;
            ClickCarbutton(Carbutton);
        }
    }

    /// <summary>
    /// Removes all four static subscriptions. A static event would otherwise keep calling into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        GameTools.MoneyChangEvent -= ShowMoney;

        ShopUI.AddGiftEvent -= InitScroll;

        GameTools.BuyRoleHandler -= BuyRole;
        GameTools.BuyCarHandler -= BuyCar;
    }

    void OnApplicationQuit()
    {
    }


    /// <summary>
    /// Moves at 1500 units per second, about 25 units per frame at 60 fps. It snaps to the target
    /// once within 2 units, then calls finish if given.
    /// </summary>
    IEnumerator MoveButton(Transform go, Vector3 targetPos, GameTools.Finish finish = null)
    {
        while (true)
        {
            go.localPosition = Vector3.MoveTowards(go.localPosition, targetPos, Time.deltaTime * 1500f);
            if (Vector3.Distance(go.localPosition, targetPos) < 2f)
            {
                go.localPosition = targetPos;
                if (finish != null)
                {
                    finish();
                }
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Works like MoveButton but moves at 1000 units per second.
    /// </summary>
    IEnumerator MoveSecondButton(Transform go, Vector3 targetPos, GameTools.Finish finish = null)
    {
        while (true)
        {
            go.localPosition = Vector3.MoveTowards(go.localPosition, targetPos, Time.deltaTime * 1000f);
            if (Vector3.Distance(go.localPosition, targetPos) < 2f)
            {
                go.localPosition = targetPos;
                if (finish != null)
                {
                    finish();
                }
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Set by Move and cleared by Move01 on arrival. IsCanClick reads it.
    /// </summary>
    bool IsMoving = false;
    bool isMove = false;

    /// <summary>
    /// Slides Pic_info 400 units right at 2200 per second, then starts Move01. z is dropped to 0 by
    /// the two-argument Vector3.
    /// </summary>
    IEnumerator Move()
    {
        IsMoving = true;
        Transform go = Pic_info.transform;
        Vector3 targetPos = new Vector3(OldViewPos.x + 400, OldViewPos.y);
        while (true)
        {
            go.localPosition = Vector3.MoveTowards(go.localPosition, targetPos, Time.deltaTime * 2200f);
            if (Vector3.Distance(go.localPosition, targetPos) < 2f)
            {
                go.localPosition = targetPos;
                StartCoroutine("Move01");
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Brings the panel back to OldViewPos at 1000 per second and clears IsMoving. If guide 11 is
    /// over, it starts guide 12, which IsCanClick also checks.
    /// </summary>
    IEnumerator Move01()
    {
        Transform go = Pic_info.transform;
        Vector3 targetPos = OldViewPos;
        while (true)
        {
            go.localPosition = Vector3.MoveTowards(go.localPosition, targetPos, Time.deltaTime * 1000f);
            if (Vector3.Distance(go.localPosition, targetPos) < 2f)
            {
                IsMoving = false;
                go.localPosition = targetPos;

                if (GameData.GetInstance().GetGuideIsOver(11))
                {
                    GuideManager.GetInstance().BeginGuide(12);
                }
                break;
            }
            yield return 0;
        }

    }

    /// <summary>
    /// Dips the second-button panel 200 units below rest, then starts MoveXX1 to return it.
    /// </summary>
    IEnumerator MoveXX()
    {

        Transform go = Pic_scrawl.transform;
        Vector3 targetPos = new Vector3(OldViewPosXX.x, OldViewPosXX.y - 200f);
        while (true)
        {
            go.localPosition = Vector3.MoveTowards(go.localPosition, targetPos, Time.deltaTime * 1000f);
            if (Vector3.Distance(go.localPosition, targetPos) < 2f)
            {
                go.localPosition = targetPos;
                StartCoroutine("MoveXX1");
                break;
            }
            yield return 0;
        }

    }

    IEnumerator MoveXX1()
    {
        Transform go = Pic_scrawl.transform;
        Vector3 targetPos = OldViewPosXX;
        while (true)
        {
            go.localPosition = Vector3.MoveTowards(go.localPosition, targetPos, Time.deltaTime * 1000f);
            if (Vector3.Distance(go.localPosition, targetPos) < 2f)
            {
                go.localPosition = targetPos;
                break;
            }
            yield return 0;
        }

    }

    /// <summary>
    /// Both stages are stopped by name first, so a repeat tap restarts the slide from wherever the
    /// panel is. Stopping by name works only for coroutines started by name, which is why the
    /// string form is used.
    /// </summary>
    void MoveView()
    {
        StopCoroutine("Move");
        StopCoroutine("Move01");
        StartCoroutine("Move");
    }

    /// <summary>
    /// Snaps the panel to rest first, so the dip always starts from the same place, even after a
    /// lowering slide.
    /// </summary>
    void MoveViewXX()
    {
        Pic_scrawl.transform.localPosition = OldViewPosXX;
        StopCoroutine("MoveXX");
        StopCoroutine("MoveXX1");
        StartCoroutine("MoveXX");
    }

    /// <summary>
    /// The tab currently raised. InitGameObject sets it to the role tab.
    /// </summary>
    Transform ChooseMoveButton;
    /// <summary>
    /// Slides the old tab 20 units left and the new tab 20 units right; an old tab at x 100 ends at
    /// 80. ChooseMoveButton changes only when the old tab's slide completes.
    /// </summary>
    void MoveButton(Transform button)
    {
        StartCoroutine(MoveButton(ChooseMoveButton,
            new Vector3(ChooseMoveButton.localPosition.x - 20,
                ChooseMoveButton.localPosition.y),
            delegate()
            {
                ChooseMoveButton = button;
            }
        ));

        StartCoroutine(MoveButton(button,
            new Vector3(button.localPosition.x + 20,
                button.localPosition.y)

        ));
    }

    /// <summary>
    /// Drops the current tab 150 units, then records button as the chosen tab when that slide ends.
    /// </summary>
    void MoveButton1(Transform button)
    {

        StartCoroutine(MoveButton(ChooseMoveButton,
         new Vector3(ChooseMoveButton.localPosition.x,
             ChooseMoveButton.localPosition.y - 150f),
         delegate()
         {
             ChooseMoveButton = button;
         }
     ));

    }

}
