/*
 * Builds and drives the main menu. Awake clones the menu prefab and the model, role, task,
 * achievement and title panels under this object, then resolves buttons, labels and badges by
 * child path. Start wires the clicks, shows money and title progress, may offer pack 300012, and
 * can jump straight to level select or endless mode when GameTools flags ask for it. The Open
 * methods leave the menu by toggling panels, setting the DataManager game mode or pushing a
 * GameManager state. Static GameTools events feed money, super-change and purchase updates back
 * in, and OnDisable and OnDestroy remove those subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIMainMenu 游戏主菜单
/// </summary>
public class UIMainMenu : UIBase
{
    public GameObject Pedestal = null;
    public float bodyHue = 0f;

    /// <summary>
    /// The field is static, so it holds the clone from the most recent Awake. InitGameObject reads
    /// the ICON subtree through it.
    /// </summary>
    public static GameObject UIMenu = null;
    /// <summary>
    /// These fields start as inspector prefabs. Awake overwrites each one with its own inactive
    /// clone, so after Awake they hold instances.
    /// </summary>
    public GameObject ModelPlayer = null;
    public GameObject UIRold = null;

    public GameObject UITask = null;
    public GameObject UIAchieve = null;
    public GameObject UITitle = null;
    public GameObject Change = null;
    public GameObject DayTaskPoint = null;
    public GameObject TaskPoint = null;
    public GameObject NewBuyPoint = null;
    Vector3 Oldpos;

    public GameObject Btn_gq = null;
    public GameObject Btn_carport = null;
    public GameObject Btn_set = null;
    public GameObject Btn_wj = null;
    public GameObject Btn_achievement = null;
    public GameObject Btn_task = null;
    public GameObject Btn_active = null;
    public UILabel Pic_goldLabel = null;
    public UILabel Pic_gemLabel = null;
    public GameObject GoldButton = null;
    public GameObject GemButton = null;

    public GameObject UI_Role = null;
    public static GameObject Mode = null;
    public GameObject UI_Task = null;
    public GameObject Btn_shop = null;

    public Transform ICON = null;
    public UISprite TitleIcon = null;
    public UILabel TitleName = null;
    public UISlider TitleSilder = null;
    public UILabel TitleSliderLabel = null;
    public Transform TitleStar = null;
    public UILabel TitleScoreAddLabel = null;
    public UILabel TitleGoldAddLabel = null;
    public GameObject TitleBG = null;

    public UILabel SuperChange;
    /// <summary>
    /// Holds the fraction of stars earned toward the title. InitTitle computes it, and it is
    /// applied only when the ICON tween finishes.
    /// </summary>
    private float SliderValue;
    private GameObject LiBao = null;

    /// <summary>
    /// Order matters here. Every clone must be parented before InitGameObject searches this
    /// transform for "(Clone)" names, and UIMenu must exist before ICON is found through it.
    /// </summary>
    void Awake()
    {
        GameTools.IsBattle = false;
        CInstance<GameManager>.GetInstance().OpenRoldOrCarGifBack = null;
        Application.targetFrameRate = 30;
        UIMenu = LoadGameObjet(Resources.Load<GameObject>("Prefabs/UI/UI-Main_new"));
        ModelPlayer = LoadGameObjet(ModelPlayer);
        UIRold = LoadGameObjet(UIRold);
        UITask = LoadGameObjet(UITask);
        UIAchieve = LoadGameObjet(UIAchieve);
        UITitle = LoadGameObjet(UITitle);
        UIMenu.SetActive(true);
        ModelPlayer.SetActive(true);
        InitGameObject(this.transform);
    }

    /// <summary>
    /// RefreshTaskPoint calls this with a "count above zero" test. It lights the badge on the task
    /// button.
    /// </summary>
    public void HaveDayTaskOk(bool isHave)
    {
        Debug.Log(isHave + "有任务可领取");
        DayTaskPoint.SetActive(isHave);
    }

    /// <summary>
    /// Works the same way for the success-task count, but the badge sits on the achievement button.
    /// </summary>
    public void HaveSucceTaskOk(bool isHave)
    {
        Debug.Log(isHave + "有任务可领取");
        TaskPoint.SetActive(isHave);
    }

    /// <summary>
    /// Returns an inactive clone parented to this transform. Unity appends "(Clone)" to its name,
    /// and the lookup paths in InitGameObject depend on that suffix.
    /// </summary>
    private GameObject LoadGameObjet(GameObject go)
    {
        GameObject temp = GameObject.Instantiate(go);
        temp.SetActive(false);
        temp.transform.parent = transform;
        return temp;
    }

    /// <summary>
    /// This is the purchase callback for the pack offered in Start. Setting IsBuyYiMao makes
    /// Start's offer condition false from then on. Then every cost ID and count listed for shop
    /// entry 300012 is granted.
    /// </summary>
    public void Success()
    {
        GameData.GetInstance().IsBuyYiMao = true;
        ShopData shopData = CInstance<DataManager>.GetInstance().read.shopDict[300012];
        foreach (MoutigUpCostValue moutigUpCostValue in shopData.ShopItem)
        {
            CInstance<GameManager>.GetInstance().GetGood(moutigUpCostValue.costID, moutigUpCostValue.costCount);
        }
    }


    public void Fail()
    {

    }

    /// <summary>
    /// Handles GameTools.SuperNumChangeEvent. Start subscribes it and OnDestroy removes it.
    /// </summary>
    private void ChangeSuperChangNumText(int num)
    {
        SuperChange.text = num.ToString();
    }

    void Start()
    {
        GameTools.SuperNumChangeEvent += ChangeSuperChangNumText;
        // The offer needs three things: a first login, the pack not yet bought, and guide step 30
        // finished. Even then, GetPersonal's callback opens it only when it yields 2.
        if (GameTools.IsFirstLogin && !GameData.GetInstance().IsBuyYiMao && GameData.GetInstance().GetGuideIsOver(30))
        {
            CInstance<GameManager>.GetInstance().GetPersonal(10, (personalId) =>
            {
                if (personalId == 2)
                {
                    CInstance<GameManager>.GetInstance().OpenUIGif(300012, Success, Fail, null, -1);
                }
                return;
            });
        }
        // Both flags are cleared after the check, so a later Start skips the offer while
        // IsFirstLogin stays false.
        GameTools.IsFirstLogin = false;
        GameTools.IsGoToMainUI = false;
        GameMusic.Instance.PlayDefualtBGM();
        UIMenu.SetActive(true);
        AddListen();
        Init();
        RefreshTaskPoint();

        // A pending level choice hides the whole menu and opens the map prefab in challenge mode.
        // In that case the guide step further down is skipped.
        if (GameTools.IsChooseLevel)
        {
            gameObject.SetActive(false);
            CInstance<DataManager>._instance.mode = GameMode.CHALLENGE_MODE;
            GameTools.OpenUI("Prefabs/UI/UI-map_new");
        }
        if (GameTools.IsChooseEndLess)
        {
            OpenPlayEndLess();
        }
        if (!GameTools.IsChooseLevel)
        {
            GuideManager.GetInstance().SetPreGuideIsOver(9);
            if (GameData.GetInstance().IsGuide)
            {
                GuideManager.GetInstance().BeginGuide(9);
            }
        }
    }
    /// <summary>
    /// Tasks are refreshed before the two counts are read. For example, a DayTaskOKNum of 2 lights
    /// the daily badge, while 0 hides it.
    /// </summary>
    public void RefreshTaskPoint()
    {
        SetNewBuyPoint();
        TaskManager.GetInstance().RefreshTask();
        HaveDayTaskOk(GameData.GetInstance().DayTaskOKNum > 0);
        HaveSucceTaskOk(GameData.GetInstance().SucceTaskOKNum > 0);
    }
    /// <summary>
    /// This coroutine calls finish once, after the given number of seconds of scaled time.
    /// </summary>
    IEnumerator Wait(float time, GameTools.Finish finish)
    {
        yield return new WaitForSeconds(time);
        finish();
    }
    public void SetPosOld()
    {
        transform.position = Oldpos;
    }
    /// <summary>
    /// The purchase handlers are tied to the enabled state. A hidden menu therefore ignores role
    /// and car purchases, and OnEnable catches up by calling ChangeRole.
    /// </summary>
    void OnDisable()
    {
        GameTools.BuyRoleHandler -= ChangeRole;
        GameTools.BuyCarHandler -= ChangeRole;
    }
    private void OnEnable()
    {
        GameTools.BuyRoleHandler += ChangeRole;
        GameTools.BuyCarHandler += ChangeRole;
        // While the guide is running, both the car choice and the role choice are reset to id 0.
        if (GameData.GetInstance().IsGuide)
        {
            GameData.GetInstance().NewCarData.ChooseId = 0;
            GameData.GetInstance().NewRoleData.ChooseId = 0;
        }
        // Outside level choice, outside the guide, and unless all guides are closed, guide 26 is
        // started through AssetTool.WaitFrame instead of directly.
        if (!GameTools.IsChooseLevel && !GameData.GetInstance().IsGuide && !GameData.GetInstance().IsCloseAllGuide)
        {
            AssetTool.Instance.WaitFrame(() =>
            {
                GuideManager.GetInstance().BeginGuide(26);
                return;
            });
        }
        print("Enable");
        ChangeRole();
    }
    /// <summary>
    /// The carport badge lights when either the car data or the role data reports a new purchase.
    /// </summary>
    public void SetNewBuyPoint()
    {
        if (GameData.GetInstance().NewCarData.IsHaveNewBuy() || GameData.GetInstance().NewRoleData.IsHaveNewBuy())
        {
            NewBuyPoint.SetActive(true);
        }
        else
        {
            NewBuyPoint.SetActive(false);
        }
    }
    /// <summary>
    /// This one handler serves both role and car purchases. It refreshes the badge and, if the
    /// model carries a RotateAroundByDrag, asks it to change the shown role.
    /// </summary>
    public void ChangeRole()
    {
        SetNewBuyPoint();
        RotateAroundByDrag rotateAroundByDrag = ModelPlayer.GetComponent<RotateAroundByDrag>();
        if (rotateAroundByDrag)
        {
            rotateAroundByDrag.ChangeOnPlayRole(true);
        }
    }

    /// <summary>
    /// MoneyChangEvent is added here from Start and removed only in OnDestroy. So, unlike the
    /// purchase events, it stays live while the menu is hidden.
    /// </summary>
    private void Init()
    {
        ShowMoney();
        GameTools.MoneyChangEvent += ShowMoney;
        InitTitle();
    }

    /// <summary>
    /// The gold label takes GetMoney and the gem label takes GetGold. This matches setAddMoney and
    /// setAddGold below.
    /// </summary>
    private void ShowMoney()
    {
        Pic_goldLabel.text = GameData.GetInstance().GetMoney().ToString();
        Pic_gemLabel.text = GameData.GetInstance().GetGold().ToString();
    }

    /// <summary>
    /// Only "Tool" has an effect, pushing the car-strengthen state. "Btn_Start" and any other name
    /// only log.
    /// </summary>
    public void OnButtonClick(string name)
    {
        Debug.Log("daltelix " + name);
        switch (name)
        {
            case "Btn_Start":
                {

                    break;
                }
            case "Tool":
                {
                    CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateCarStrengthen);
                    break;
                }
        }
    }

    private void OpenUI(GameObject go)
    {
        go.SetActive(true);
    }
    /// <summary>
    /// CloseMode has an empty body, so in practice this only activates go.
    /// </summary>
    public void OpenByCloseMode(GameObject go)
    {
        CloseMode();
        OpenUI(go);
    }
    /// <summary>
    /// go must carry a BaseMonoBehaviour. Its InitFinish is overwritten with finish before the
    /// panel is activated.
    /// </summary>
    public void OpenByCloseMode(GameObject go, GameTools.Finish finish)
    {
        go.GetComponent<BaseMonoBehaviour>().InitFinish = null;
        go.GetComponent<BaseMonoBehaviour>().InitFinish = finish;
        OpenByCloseMode(go);
    }

    public static void CloseMode()
    {
    }

    public static void OpenMode()
    {
    }

    /// <summary>
    /// A positive number is added to the wallet's gold (setAddMoney) or gems (setAddGold), a
    /// negative one is spent; true only when the spending failed.
    /// </summary>
    public bool setAddMoney(int number)
    {
        if (number >= 0)
        {
            GameData.GetInstance().AddMoney(number);
            return false;
        }
        // For example, -30 asks UseMoney(30), and the method returns true only if that call
        // reports failure. By contrast, 50 is simply added and the method returns false.
        return !GameData.GetInstance().UseMoney(-number);
    }
    public bool setAddGold(int number)
    {
        if (number >= 0)
        {
            GameData.GetInstance().AddGold(number);
            return false;
        }
        return !GameData.GetInstance().UseGold(-number);
    }
    public bool SetMaterial(int number)
    { return true; }

    public bool ChangeWeapon(int number)
    {
        return true;
    }
    /// <summary>
    /// Logs the clicked object's name, then opens the role screen.
    /// </summary>
    public void ClickMode(GameObject mode)
    {
        GameLog.Log(mode.name);
        OpenRole();

    }
    public void ClickBtn_gq(GameObject button)
    {
        GameLog.Log("ClickBtn_gq");
        OpenPlayLevel();
    }

    public void ClickBtn_carport(GameObject button)
    {
        GameLog.Log("ClickBtn_carport");
        OpenCarPort();
    }

    public void ClickBtn_set(GameObject button)
    {
        GameLog.Log("ClickBtn_set");
        OpenSet();
    }
    public void ClickBtn_wj(GameObject button)
    {
        GameLog.Log("ClickBtn_wj");
        OpenPlayEndLess();
    }
    public void ClickBtn_achievement(GameObject button)
    {
        GameLog.Log("ClickBtn_achievement");
        OpenAchieve();
    }
    public void ClickBtn_task(GameObject button)
    {
        GameLog.Log("ClickBtn_task");
        OpenTask();
    }
    public void ClickBtn_active(GameObject button)
    {
        GameLog.Log("ClickBtn_active");
        OpenActive();
    }
    /// <summary>
    /// The gold "add" button and the generic shop button both open the shop with true. The gem
    /// button passes false.
    /// </summary>
    public void ClickBtn_Gold(GameObject button)
    {
        GameLog.Log("ClickBtn_Gold");
        OpenShop(true);
    }

    public void ClickBtn_Gem(GameObject button)
    {
        GameLog.Log("ClickBtn_Gem");
        OpenShop(false);
    }
    public void ClickBtn_shop(GameObject button)
    {
        GameLog.Log("ClickBtn_shop");
        OpenShop(true);
    }

    /// <summary>
    /// Each path includes Unity's "(Clone)" suffix. FindChild returns null for an unknown path, and
    /// the following .gameObject or GetComponent call then throws, so renaming prefab children
    /// breaks Awake.
    /// </summary>
    void InitGameObject(Transform myTran)
    {
        Btn_gq = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_gq/pic_bg/pic_bg").gameObject;
        Btn_carport = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_carport").gameObject;
        Btn_set = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_set").gameObject;
        Btn_wj = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_wj/pic_bg/pic_bg").gameObject;
        Btn_achievement = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_achievement").gameObject;
        Btn_task = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_task").gameObject;
        Btn_active = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_active/btn_active").gameObject;
        Pic_goldLabel = myTran.FindChild("UI-Main_new(Clone)/top/pic_gold/Lab_number").GetComponent<UILabel>();
        Pic_gemLabel = myTran.FindChild("UI-Main_new(Clone)/top/pic_gem/Lab_number").GetComponent<UILabel>();
        GoldButton = myTran.FindChild("UI-Main_new(Clone)/top/pic_gold/but_add").gameObject;
        GemButton = myTran.FindChild("UI-Main_new(Clone)/top/pic_gem/but_add").gameObject;

        UI_Role = myTran.FindChild("UI-Role(Clone)").gameObject;
        Mode = myTran.FindChild("ModelStage(Clone)").gameObject;
        UI_Task = myTran.FindChild("UI-task(Clone)").gameObject;
        Btn_shop = myTran.FindChild("UI-Main_new(Clone)/down/Anchor/btn_shop").gameObject;

        ICON = UIMenu.transform.FindChild("ICON");
        TitleIcon = ICON.transform.FindChild("pic_icon").GetComponent<UISprite>();
        TitleName = ICON.transform.FindChild("name").GetComponent<UILabel>();
        TitleSilder = ICON.transform.FindChild("slider").GetComponent<UISlider>();
        TitleSliderLabel = ICON.transform.FindChild("slider/Label").GetComponent<UILabel>();
        TitleStar = ICON.transform.FindChild("pic_star");
        TitleScoreAddLabel = ICON.transform.FindChild("pic_frame/Lab_grade").GetComponent<UILabel>();
        TitleGoldAddLabel = ICON.transform.FindChild("pic_frame/Lab_gold").GetComponent<UILabel>();
        TitleBG = ICON.transform.FindChild("pic_bg").gameObject;
        Change = myTran.FindChild("UI-Main_new(Clone)/change").gameObject;
        SuperChange = Change.transform.FindChild("num").GetComponent<UILabel>();
        // Seeds the label from saved data. Later changes arrive through SuperNumChangeEvent.
        SuperChange.text = GameData.GetInstance().SuperChangeNum.ToString();

        // The badges are children of their buttons: the daily-task point sits under the task
        // button, and the success-task point sits under the achievement button.
        DayTaskPoint = Btn_task.transform.FindChild("pic_point").gameObject;
        TaskPoint = Btn_achievement.transform.FindChild("pic_point").gameObject;
        NewBuyPoint = Btn_carport.transform.FindChild("point").gameObject;
    }

    /// <summary>
    /// Every binding uses "=", so calling this again replaces rather than stacks the click
    /// handlers.
    /// </summary>
    void AddListen()
    {
        EventTriggerListener.Get(Btn_gq).onClick = ClickBtn_gq;
        EventTriggerListener.Get(Btn_carport).onClick = ClickBtn_carport;
        EventTriggerListener.Get(Btn_set).onClick = ClickBtn_set;
        EventTriggerListener.Get(Btn_wj).onClick = ClickBtn_wj;
        EventTriggerListener.Get(Btn_achievement).onClick = ClickBtn_achievement;
        EventTriggerListener.Get(Btn_task).onClick = ClickBtn_task;
        EventTriggerListener.Get(Btn_active).onClick = ClickBtn_active;
        EventTriggerListener.Get(GoldButton).onClick = ClickBtn_Gold;
        EventTriggerListener.Get(GemButton).onClick = ClickBtn_Gem;
        EventTriggerListener.Get(Btn_shop).onClick = ClickBtn_shop;
        EventTriggerListener.Get(TitleBG).onClick = ClickTitle;
        EventTriggerListener.Get(Change).onClick = OpenLiBao;
    }

    /// <summary>
    /// Reads the "titleLV" row keyed by the current title level. For example, 3 stars with
    /// needStarNum 10 gives a slider target of 0.3 and the label "3/10". A needStarNum of 0 gives
    /// Infinity or NaN rather than an exception.
    /// </summary>
    public void InitTitle()
    {
        int numStar = GameData.GetInstance().GetTitleStarNum;
        int level = GameData.GetInstance().GetTitleLevel();
        Dictionary<string, string> dict = LocalData.GetTableLine("titleLV", level.ToString());
        string icon = dict["img"];
        string name = dict["name"];
        int titleNum = int.Parse(dict["needStarNum"]);
        SliderValue = (float)numStar / (float)titleNum;
        string xing = numStar + "/" + titleNum;
        string Score = dict["scoreAdd"] + "%";
        string Gold = dict["goldAdd"] + "%";
        TitleIcon.spriteName = icon;
        TitleName.text = name;
        TitleSliderLabel.text = xing;
        TitleScoreAddLabel.text = "分数加成 +" + Score;
        TitleGoldAddLabel.text = "金币加成 +" + Gold;
        // The slider and star animate only after the ICON's TweenPosition finishes. Each call to
        // InitTitle adds ChangeStarAndSlider again.
        ICON.GetComponent<TweenPosition>().AddOnFinished(ChangeStarAndSlider);
    }
    public void ChangeStarAndSlider()
    {
        //标题星星动画
        AssetTool.Instance.ChangeSlider(TitleSilder, SliderValue);
        AssetTool.Instance.ChangeBigToNormal(TitleStar, 1, 1.2f);
    }
    /// <summary>
    /// Hides the task panel. OpenMode has an empty body.
    /// </summary>
    public void CloseTask()
    {
        UI_Task.SetActive(false);
        OpenMode();
    }
    /// <summary>
    /// Unlike the role and carport screens, the task and achievement panels keep the menu visible
    /// behind them.
    /// </summary>
    public void OpenTask()
    {
        OpenByCloseMode(UI_Task);
        UIMenu.SetActive(true);
    }
    public void ClickTitle(GameObject title)
    {
        print("ClickTitle");
        UITitle.SetActive(true);
    }
    public void OpenAchieve()
    {
        OpenByCloseMode(UIAchieve);
        UIMenu.SetActive(true);
    }
    /// <summary>
    /// Notifies the SDK that the main view is being left, hides tasks and this menu, sets challenge
    /// mode, then opens the UISection prefab.
    /// </summary>
    public void OpenPlayLevel()
    {

        CInstance<GameManager>.GetInstance().SDKExitMainView();
        CloseTask();
        CloseMode();
        gameObject.SetActive(false);
        CInstance<DataManager>._instance.mode = GameMode.CHALLENGE_MODE;

        GameTools.OpenUI("Prefabs/UI/UISection");
    }
    /// <summary>
    /// Unlike level select, endless mode sets ENDLESS_MODE and hands control to GameManager by
    /// pushing EGameStateLevel.
    /// </summary>
    public void OpenPlayEndLess()
    {

        CInstance<GameManager>.GetInstance().SDKExitMainView();
        CloseTask();
        CloseMode();
        gameObject.SetActive(false);
        CInstance<DataManager>._instance.mode = GameMode.ENDLESS_MODE;
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateLevel);
    }
    public void OpenSet()
    {
        CloseTask();
        CloseMode();
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameSystemSet);

    }
    /// <summary>
    /// The role and carport screens share the single UI_Role panel. They differ only in the
    /// InitFinish callback they hand it, and both hide the menu and the model.
    /// </summary>
    public void OpenRole()
    {

        CInstance<GameManager>.GetInstance().SDKExitMainView();
        CloseTask();
        OpenByCloseMode(UI_Role, UI_Role.GetComponent<UIRole>().ClickRole);
        UIMenu.SetActive(false);
        ModelPlayer.SetActive(false);
    }
    public void OpenCarPort()
    {
        CInstance<GameManager>.GetInstance().SDKExitMainView();
        CloseTask();
        OpenByCloseMode(UI_Role, UI_Role.GetComponent<UIRole>().ClickCar);
        UIMenu.SetActive(false);
        ModelPlayer.SetActive(false);
    }
    /// <summary>
    /// Unlike the two methods above, this opens UI_Role with ShowCarColor but leaves the menu and
    /// the model visible.
    /// </summary>
    public void OpenCarColor()
    {
        CloseTask();
        OpenByCloseMode(UI_Role, UI_Role.GetComponent<UIRole>().ShowCarColor);
    }
    /// <summary>
    /// IsClickGold is stored before the shop state is pushed.
    /// </summary>
    public void OpenShop(bool isGold)
    {
        CloseTask();
        CloseMode();
        CInstance<DataManager>.GetInstance().IsClickGold = isGold;
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameShop);

    }
    public void OpenActive()
    {
        CloseMode();
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameDaily);
    }
    /// <summary>
    /// Each click adds another copy of the pack prefab under UIMenu. The local variable hides the
    /// LiBao field, so the field is never set here.
    /// </summary>
    public void OpenLiBao(GameObject button)
    {
        GameObject LiBao = Resources.Load("Prefabs/UI/UI-libao") as GameObject;
        LiBao = NGUITools.AddChild(UIMenu, LiBao);
    }
    /// <summary>
    /// The clicked object's name must parse as an integer id, otherwise int.Parse throws. For
    /// example, an object named "4" opens the gold shop.
    /// </summary>
    public void ClickBegin(GameObject go)
    {
        print("begin");
        UIAchieve.SetActive(false);
        int id = int.Parse(go.name);
        OpenUIById(id);
    }

    /// <summary>
    /// Ids map as follows: 0 endless, 1 level select, 2 close tasks, 3 gem shop, 4 gold shop, 5
    /// role, 6 carport, 8 car color. Id 7 or any unknown id only clears IsMainVeiw and, when
    /// allowed, saves.
    /// </summary>
    public void OpenUIById(int id)
    {
        GameTools.IsMainVeiw = false;
        if (GameTools.IsCanSave)
        {
            GameData.GetInstance().SaveAll();
        }
        switch (id)
        {
            case 0:
                OpenPlayEndLess();
                break;
            case 1:
                OpenPlayLevel();
                break;
            case 2:
                CloseTask();
                break;
            case 3:
                OpenShop(false);
                break;
            case 4:
                OpenShop(true);
                break;
            case 5:
                OpenRole();
                break;
            case 6:
                OpenCarPort();
                break;
            case 7:
                break;
            case 8:
                OpenCarColor();
                break;
        }
    }

    /// <summary>
    /// Removes all four static subscriptions. Static events would otherwise keep calling into this
    /// destroyed menu.
    /// </summary>
    void OnDestroy()
    {
        GameTools.MoneyChangEvent -= ShowMoney;
        GameTools.SuperNumChangeEvent -= ChangeSuperChangNumText;
        GameTools.BuyRoleHandler -= ChangeRole;
        GameTools.BuyCarHandler -= ChangeRole;
    }
}
