/*
 * Acts as the game-wide controller: it owns the NGUI layer panels, a frame-driven state queue,
 * background music, payment and personal-value callbacks from zSDKInterface, and the gift popup
 * flow. States are enqueued with AddGameState and drained one per frame by coGameState. For each
 * state it calls the public method named after the GameState value, then hands the state's
 * JsonData to the UIBase components of whatever UI that method showed. UI is stacked in layer
 * panels (main, second, third, dialog, guidance, loading), and closing a lower layer also closes
 * the layers above it. Payments and personal-value queries park callbacks in dictionaries that the
 * SDK handlers wired in Start look up and remove when the answer arrives.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// 游戏管理
/// </summary>
public class GameManager : CInstance<GameManager>
{

    #region 路径

    /// <summary>
    /// Prefabs 目录
    /// </summary>
    public const string IPathPrefab = "Prefabs/";

    /// <summary>
    /// UI预制件目录
    /// </summary>
    public const string IPathUiPrefab = "Prefabs/UI/";

    #endregion 路径

    private UIMainMenu _menu;

    /// <summary>
    /// Looks up UIMainMenu under uiMain on first access and caches it; Unity's overloaded == treats
    /// a destroyed component as null, so after the main UI is replaced the next access searches
    /// again.
    /// </summary>
    private UIMainMenu menu
    {
        get
        {
            if (_menu == null)
            {
                _menu = CInstance<GameManager>.GetInstance().uiMain.GetComponentInChildren<UIMainMenu>();
            }
            return _menu;
        }
    }

    #region 状态管理


    /// <summary>
    /// State whose handler ran most recently; coGameState sets it only after the handler and its
    /// optional callback finish, so a handler reading it still sees the previous state.
    /// </summary>
    public GameState _curGameState = GameState.EGameStateNull;

    /// <summary>
    /// FIFO of pending states; coGameState removes one entry per frame, so states enqueued inside a
    /// handler run on later frames in the order they were added.
    /// </summary>
    private Queue<GameStateObj> gameStateQueue = new Queue<GameStateObj>();
    /// <summary>
    /// Each processed state pushes the state that was current before it, starting with
    /// EGameStateNull.
    /// </summary>
    public Stack<GameState> oldStateStack = new Stack<GameState>();
    /// <summary>
    /// Optional completion callbacks keyed by the exact GameStateObj that was enqueued; each is
    /// called once with 0 after its state's handler and then removed.
    /// </summary>
    private Dictionary<GameStateObj, StateCallBackFunc> stateFuncDict = new Dictionary<GameStateObj, StateCallBackFunc>();

    public delegate void StateCallBackFunc(int state = 0);


    #endregion 状态管理

    #region  组件

    /// <summary>
    /// Start overwrites this with the scene object named GameMuisc, replacing any inspector value.
    /// </summary>
    public GameObject GameMusicGameObjcet;

    #endregion 组件

    #region  UI

    /// <summary>
    /// Layer panels; Awake fills any left unassigned in the inspector by GameObject.Find on fixed
    /// names, the Show* methods add prefab instances under them and the Close* methods empty them.
    /// </summary>
    public GameObject _uiRoot;
    public GameObject _panelBg;
    public GameObject _panelMain;
    public GameObject _panelSecond;
    public GameObject _panelThird;
    public GameObject _panelGuidance;
    public GameObject _panelDialog;
    public GameObject _panelLoading;
    public GameObject uiPayDialog;

    public Camera _uiCamera;
    public UISprite _uiBg;

    /// <summary>
    /// Current instance on each layer, set by the matching Show* method; not serialized because
    /// they are created at runtime and destroyed by DoCloseUI.
    /// </summary>
    [NonSerialized]
    public GameObject uiMain, uiSecond, uiThird, uiGuidance, uiDialog, uiLoading;

    /// <summary>
    /// Set by ResetShowLayer to the last UI shown; coGameState clears it before each handler so it
    /// can tell which UI that handler opened.
    /// </summary>
    public GameObject newShowUI;

    /// <summary>
    /// Looping music source; Awake adds one to this object when none is assigned.
    /// </summary>
    public AudioSource BGM;
    public bool isUseNetwork = true;


    #endregion  UI

    [SerializeField]
    private GameConfig _config;

    #region 数据

    /// <summary>
    /// Pending purchase outcomes keyed by pay parameter; addPayCallback replaces any entry for the
    /// same key and the result handlers remove an entry after invoking it.
    /// </summary>
    private Dictionary<zSDKPayParam, SDKPayStruct> payCallback = new Dictionary<zSDKPayParam, SDKPayStruct>();
    /// <summary>
    /// Personal-value callbacks per key; several requests for one key before the answer arrives are
    /// combined into one multicast delegate and all fire on the single reply.
    /// </summary>
    private Dictionary<string, VoidDelegateInt> getPersonalDelegate = new Dictionary<string, VoidDelegateInt>();
    public VoidDelegateInt getGamemodeDelegate;
    public VoidDelegateInt GetPersonalBack;
    /// <summary>
    /// Callback to run when a role/car gift flow ends; OpenUIGif folds it into both outcome events
    /// and clears it, and a failed BuyByProductId purchase also clears it.
    /// </summary>
    public VoidDelegate OpenRoldOrCarGifBack;

    /// <summary>
    /// Parameter of the purchase in progress; the SDK success and failure handlers look up their
    /// callbacks by this value rather than by the result they receive, so only one purchase is
    /// matched at a time.
    /// </summary>
    private zSDKPayParam currentPayParam;
    /// <summary>
    /// True while a BuyByProductId purchase awaits its outcome; further purchase requests are
    /// dropped until a success or failure wrapper resets it.
    /// </summary>
    private bool isBuging = false;

    /// <summary>
    /// Shop id of the gift last opened through OpenUIGif(int, VoidDelegate) or the random gift
    /// flow; BuySucce grants that entry's items.
    /// </summary>
    private int productId;
    /// <summary>
    /// Rows of the giftID table, loaded on first use and kept afterwards; GetRandomProductId reads
    /// rows by keys "1" to "n", GetProductID by single-digit keys.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> productTable;
    /// <summary>
    /// Handle of the latest battle or activity scene load started by the state handlers.
    /// </summary>
    public AsyncOperation async;

    public int targetFrameRate = 60;
    #endregion 数据

    private string secretUrl = "http://203.0.113.10/VersionControl.txt";

    public zSDKInterface.SDKPlatform GetSDKPlatform()
    {
        return zSDKInterface.instance.GetSDKPlatform();
    }

    /// <summary>
    /// Requests a config refresh, then reads the integer for the key with 0 as the default;
    /// onSDKPaySuccess uses it to decide whether to report a top-up.
    /// </summary>
    public int GetDataEyeParam(string _key)
    {
        int specialValue = 0;
        DCConfigParams.update();
        specialValue = DCConfigParams.getParameterInt(_key, 0);
        return specialValue;
    }

    /// <summary>
    /// Starts a purchase: drops the call if one is pending, records the parameter for the result
    /// handlers, registers wrappers that clear the pending flag before running the caller's
    /// callbacks, then pays. Without SDK payment, SDKPay runs the success wrapper at once, so
    /// successCallback fires before this method returns. The failure wrapper also clears
    /// OpenRoldOrCarGifBack, so a pending gift-flow callback does not run later.
    /// </summary>
    public void BuyByProductId(zSDKPayParam payParam, VoidDelegate successCallback = null, VoidDelegate failedCallback = null)
    {
        if (isBuging)
        {
            return;
        }
        isBuging = true;
        currentPayParam = payParam;
        addPayCallback(payParam, () =>
        {
            isBuging = false;
            if (successCallback != null)
            {
                successCallback();
            }
        }, () =>
        {
            isBuging = false;
            if (failedCallback != null)
            {
                failedCallback();
            }
            CInstance<GameManager>.GetInstance().OpenRoldOrCarGifBack = null;
        });
        SDKPay(payParam);
    }

    /// <summary>
    /// Builds the pay parameter from the shop table entry; the Dictionary indexer throws
    /// KeyNotFoundException for an unknown shopId. Id and cost become strings, so onSDKPaySuccess
    /// has to parse productPrice back.
    /// </summary>
    public zSDKPayParam GetPayParam(int shopId)
    {
        ShopData shopData = CInstance<DataManager>.GetInstance().read.shopDict[shopId];
        return new zSDKPayParam
        {
            productId = shopData.productId.ToString(),
            productName = shopData.name,
            productPrice = shopData.costCount.ToString(),
            productDesc = shopData.msc,
        };
    }

    /// <summary>
    /// Stores the success/failure pair for this parameter, replacing any previous entry; when no
    /// success action is given, addPaySuccessReward is stored in its place so the entry still has
    /// one.
    /// </summary>
    private void addPayCallback(zSDKPayParam payParam, VoidDelegate successCallback, VoidDelegate failedCallback)
    {
        if (payCallback.ContainsKey(payParam))
        {
            payCallback.Remove(payParam);
        }

        if (!payCallback.ContainsKey(payParam))
        {
            SDKPayStruct payStruct = new SDKPayStruct();
            payStruct.successCallback = successCallback;
            payStruct.failedCallback = failedCallback;
            payCallback.Add(payParam, payStruct);
        }

        if (successCallback == null)
        {
            SDKPayStruct payStruct = new SDKPayStruct();
            payStruct.successCallback = addPaySuccessReward;
            payStruct.failedCallback = failedCallback;
            payCallback[payParam] = payStruct;
        }
    }

    /// <summary>
    /// Adds the callback to the public getGamemodeDelegate chain and asks the SDK for the gamemode
    /// value; each call adds another subscription, and multicast delegates do not drop duplicates.
    /// </summary>
    public void GetGameMode(VoidDelegateInt callback)
    {
        if (callback != null)
        {
            getGamemodeDelegate += callback;
        }
        zSDKInterface.instance.GetPersonal("gamemode");
    }

    /// <summary>
    /// Maps a 1-based gift type number through GameTools.GiftTypes[key-1]; key 19 reads index 18,
    /// and 0 or a number past the array length throws.
    /// </summary>
    public void GetPersonal(int key, VoidDelegateInt callback)
    {
        GetPersonal(GameTools.GiftTypes[key-1], callback);
    }

    /// <summary>
    /// Registers the callback under the key and always sends a new request, even when one is
    /// already waiting; the first reply for the key fires every callback collected so far.
    /// </summary>
    public void GetPersonal(string key, VoidDelegateInt callback)
    {
        if (getPersonalDelegate.ContainsKey(key))
        {
            getPersonalDelegate[key] += callback;
        }
        else
        {
            getPersonalDelegate.Add(key, callback);
        }
        zSDKInterface.instance.GetPersonal(key);
    }

    /// <summary>
    /// SDK reply handler: removes the key's callbacks, then fires them with the value parsed by
    /// int.Parse, which throws on non-numeric text. Removing first means a callback that asks for
    /// the same key again starts a fresh entry instead of joining the one being fired. Replies for
    /// keys with no waiting callback are ignored.
    /// </summary>
    private void onGetPersonal(string key, string value)
    {
        if (getPersonalDelegate.ContainsKey(key))
        {
            GetPersonalBack = getPersonalDelegate[key];
            getPersonalDelegate.Remove(key);
            GetPersonalBack(int.Parse(value));
        }
    }

    #region 支付接口

    /// <summary>
    /// With SDK payment on, the outcome arrives later through onSDKPaySuccess or onSDKPayFailed;
    /// otherwise the stored success action runs immediately and its entry is removed, so the
    /// failure action never runs in that mode.
    /// </summary>
    private void SDKPay(zSDKPayParam payParam)
    {

        if (CInstance<DataManager>.GetInstance().UseSDKPay)
        {
            zSDKInterface.instance.Pay(payParam);
        }
        else
        {
            if (payCallback.ContainsKey(payParam))
            {
                if (payCallback[payParam].successCallback != null)
                {
                    payCallback[payParam].successCallback();
                    payCallback.Remove(payParam);
                }
            }
        }
    }

    /// <summary>
    /// Reports the payment when the UseTopUp parameter is 1, then runs and removes the success
    /// action for currentPayParam. The order id is the current Unix time in seconds, and the amount
    /// is productPrice divided by 100 with integer division, so "650" reports 6. An entry whose
    /// success action is null stays registered.
    /// </summary>
    private void onSDKPaySuccess(zSDKPayResult parm)
    {
        if (payCallback.ContainsKey(currentPayParam))
        {
            if (payCallback[currentPayParam].successCallback != null)
            {
                String orderId = GetCurrentTimeStamp().ToString();

                if (GetDataEyeParam("UseTopUp") == 1)
                {
                    DCVirtualCurrency.paymentSuccess(orderId, string.Empty, int.Parse(currentPayParam.productPrice) / 100, "CNY", "CMMSDK");
                }

                payCallback[currentPayParam].successCallback();
                payCallback.Remove(currentPayParam);
            }
        }
    }

    /// <summary>
    /// Runs and removes the failure action for the pending purchase; an entry with no failure
    /// action stays registered.
    /// </summary>
    private void onSDKPayFailed(zSDKPayResult parm)
    {
        if (payCallback.ContainsKey(currentPayParam))
        {
            if (payCallback[currentPayParam].failedCallback != null)
            {
                payCallback[currentPayParam].failedCallback();
                payCallback.Remove(currentPayParam);
            }
        }
    }

    private void addPaySuccessReward()
    {

    }

    #endregion 支付接口

    /// <summary>
    /// Returns whole seconds since the Unix epoch: ticks are 100 ns units, so the tick difference
    /// divided by 10,000,000 gives seconds, truncated toward zero.
    /// </summary>
    public static long GetCurrentTimeStamp()
    {
        DateTime d = DateTime.Now;
        DateTime d1970 = new DateTime(1970, 1, 1);
        long time = (DateTime.UtcNow.Ticks - d1970.Ticks) / 10000000;
        return time;
    }

	/// <summary>
	/// Waits 3 seconds of real time, unaffected by Time.timeScale, then fetches the notice JSON.
	/// Only when the request has no error and its state field reads "1" is the dialog state queued
	/// with the whole JSON, whose text and url fields that dialog reads.
	/// </summary>
	IEnumerator coLoadSecret(string url)
    {
        yield return new WaitForSecondsRealtime(3);
        WWW www = new WWW(url);
        yield return www;
        if (String.IsNullOrEmpty(www.error))
        {
            JsonData json = JsonMapper.ToObject(www.text);
            if (json["state"].ToString().Equals("1"))
            {
                AddGameState(GameState.EGameStateDiaglgSecretUrl, json);
            }
        }
    }

    /// <summary>
    /// Sets the frame rate, resolves any panel and camera references left empty by fixed scene
    /// names, ensures a looping music source, keeps the UI root across scene loads and starts with
    /// every layer closed and the background hidden.
    /// </summary>
    void Awake()
    {
        GameLog.Log("GM Awake ");

        Application.targetFrameRate = targetFrameRate;

        // ui层
        if (!_uiRoot) _uiRoot = GameObject.Find("UI_Root");

        if (!_panelBg) _panelBg = GameObject.Find("Panel_Bg");
        if (!_panelMain) _panelMain = GameObject.Find("Panel_Main");
        if (!_panelSecond) _panelSecond = GameObject.Find("Panel_Second");
        if (!_panelThird) _panelThird = GameObject.Find("Panel_Third");
        if (!_panelGuidance) _panelGuidance = GameObject.Find("Panel_Guidance");
        if (!_panelDialog) _panelDialog = GameObject.Find("Panel_Dialog");
        if (!_panelLoading) _panelLoading = GameObject.Find("Panel_Loading");

        if (!_uiBg) _uiBg = LsTools.GetComponentInChildByPath<UISprite>(_panelBg, "bg");
        if (!_uiCamera) _uiCamera = LsTools.GetComponentInChildByPath<Camera>(_uiRoot, "UI_Camera");
        if (!BGM) BGM = this.gameObject.AddComponent<AudioSource>();

        BGM.loop = true;

        // The state handlers load Main, BattleField and ActiveBattle; this keeps the panels and
        // cameras referenced here alive through those loads.
        DontDestroyOnLoad(_uiRoot);

        // 关闭所有UI
        CloseAllUI();

        GameLog.Log("screen: " + LsTools.RealScreenSize());
    }

    public void StartLoad(string path, GameTools.Finish01 finish)
    {
        StartCoroutine(LoadWWW(path, finish));
    }

    public IEnumerator LoadWWW(string path, GameTools.Finish01 finish)
    {
        using (WWW www = new WWW("file://" + LocalData.TargetPath + "/" + path.Trim()))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
            finish(www.text, path.Split('.')[0].Trim());
        }
    }

    // Use this for initialization
    void Start()
    {

        // SDK result handlers are wired before BeginGame queues the first state, so pay results
        // and personal-value replies that come in early find their handlers. The debug check is
        // delayed by 8 seconds through Invoke.
        GameLog.Log("GM Start");
        Loom.Initialize();
        GameMusicGameObjcet = GameObject.Find("GameMuisc");
        //zSDK回调初始化
        zSDKCallback.instance.Init();
        //zSDKListener初始化，并且添加回调接口，需要什么添加什么
        zSDKInterface.instance.paySuccessCallback = new zSDKInterface.SDKPaySuccessCallback(onSDKPaySuccess);
        zSDKInterface.instance.payFailedCallback = new zSDKInterface.SDKPaySuccessCallback(onSDKPayFailed);
        zSDKInterface.instance.getPersonalCallback = new VoidDelegateStringString(onGetPersonal);
        Debug.Log(" -------------------------init ");
        //初始化数据云统计，参数分别是数据云统计后台创建应用中生成的游戏应用APP ID和游戏渠道
        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", "20001");
        DCEvent.onEvent("login");
        // Passes this GameObject's name as the message target for config updates, so renaming the
        // object changes where the notification goes.
        DCConfigParams.setUpdateCallBack(gameObject.name, "updateSuccess");
        DCConfigParams.update();
        BeginGame();
        this.Invoke("openGameDebug", 8);
    }
    /// <summary>
    /// Creates the debug console only when the GameDebug value in the user data equals 1, then logs
    /// that value either way.
    /// </summary>
    void openGameDebug()
    {
        if (Extensions.Get(CInstance<DataManager>.GetInstance().userDate, "GameDebug") == 1)
        {
            GameDebug.getInstace();
        }
        GameLog.Log("111    " + Extensions.Get(CInstance<DataManager>.GetInstance().userDate, "GameDebug"));
    }

    /// <summary>
    /// Shows the UI-counsel prefab on the main panel, waits one second, then hands it to
    /// changeAlph, which fades it and starts the game.
    /// </summary>
    IEnumerator Wait()
    {
        GameObject msc = Resources.Load(GameManager.IPathUiPrefab + "UI-counsel") as GameObject;
        msc = NGUITools.AddChild(_panelMain, msc);
        yield return new WaitForSeconds(1);
        StartCoroutine(changeAlph(msc));
    }

    /// <summary>
    /// Fades the first child's sprite by 0.02 after each 0.04 s wait plus one frame, about 50 steps
    /// from alpha 1. Half a second after alpha reaches 0, BeginGame runs. The child must carry a
    /// UISprite.
    /// </summary>
    IEnumerator changeAlph(GameObject msc)
    {
        UISprite mySprite = msc.transform.GetChild(0).GetComponent<UISprite>();
        while (true)
        {
            yield return new WaitForSeconds(0.04f);
            mySprite.alpha -= 0.02f;
            if (mySprite.alpha <= 0)
            {
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        BeginGame();
    }

    /// <summary>
    /// Touches DataManager so its singleton exists before any handler uses it, starts the state
    /// loop and the notice fetch, then queues EGameStateStart as the first state.
    /// </summary>
    void BeginGame()
    {
        CInstance<DataManager>.GetInstance();

        StartCoroutine(coGameState());
        StartCoroutine(coLoadSecret(GameSetting.Instance.VersionNoticeUrl));

        AddGameState(GameState.EGameStateStart);
    }

    public void StopBGM()
    {
        if (BGM)
        {
            BGM.Stop();
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="clip"></param>
    public void PlayBGM(AudioClip clip)
    {
        // Stopping first means the new clip always starts from its beginning.
        StopBGM();

        BGM.clip = clip;
        BGM.Play();
    }
    public void changeValueMusic(float value)
    {
        BGM.volume = value;
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="path"></param>
    public void PlayBGM(string path)
    {
        // Resources.Load returns null for an unknown path, leaving the source without a clip.
        AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        PlayBGM(clip);
    }

    /// <summary>
    /// 暂停播放背景音乐
    /// </summary>
    public void PauseBGM()
    {
        BGM.Pause();
    }

    /// <summary>
    /// 继续播放背景音乐
    /// </summary>
    public void ResumeBGM()
    {
        if (!BGM.isPlaying)
        {
            BGM.Play();
        }
    }

    /// <summary>
    /// 返回游戏设置
    /// </summary>
    /// <returns></returns>
    public GameConfig GetConfig()
    {
        return _config;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
    }

    void OnEnable()
    {
        GameLog.Log("OnEnable");
    }

    /// <summary>
    /// Saves all game data whenever the app goes to the background; resuming only logs.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            GameData.GetInstance().SaveAll();
            GameLog.Log("游戏暂停 一切停止");
        }
        else
        {
            GameLog.Log("游戏开始  万物生机");
        }
    }

    void OnApplicationQuit()
    {
        // Sets GameTools.IsQuit before the save, saves only when GameTools.IsCanSave is true, and
        // stops this object's coroutines, including the state loop.
        GameTools.IsQuit = true;
        if (GameTools.IsCanSave)
        {
            GameData.GetInstance().SaveAll();
        }
        StopAllCoroutines();
        GameLog.Log("OnApplicationQuit");
    }


    #region 状态管理

    /// <summary>
    /// Queues a state with no data and no callback; its handler receives null.
    /// </summary>
    public void AddGameState(GameState gameState)
    {
        AddGameState(gameState, null);
    }
    public void AddGameState(GameState gameState, JsonData mResponseData)
    {
        AddGameState(gameState, mResponseData, null);
    }

    /// <summary>
    /// Wraps the state and data in a new GameStateObj and queues it; the callback, if given, is
    /// keyed by that object and runs after the handler. Nothing runs until coGameState's next
    /// frame.
    /// </summary>
    public void AddGameState(GameState gameState, JsonData mResponseData, StateCallBackFunc func)
    {
        GameStateObj obj = new GameStateObj(gameState, mResponseData);
        gameStateQueue.Enqueue(obj);
        if (func != null)
        {
            stateFuncDict.Add(obj, func);
        }
    }

    /// <summary>
    /// Drains at most one state per frame. It records the previous state, invokes the public method
    /// named exactly like the enum value that takes one JsonData, and only logs a state with no
    /// such method. The UIBase components of the UI the handler showed get the state's data unless
    /// they already have some, then BeforAwake. Finally the callback runs and the state becomes
    /// current. An exception from a handler ends the coroutine, and queued states are then never
    /// processed.
    /// </summary>
    protected IEnumerator coGameState()
    {
        while (true)
        {
            if (gameStateQueue.Count > 0)
            {
                oldStateStack.Push(_curGameState);

                GameStateObj obj = gameStateQueue.Dequeue();
                newShowUI = null;

                string methodName = obj.state.ToString();
                // GetMethod with only a type array searches public methods, so non-public handlers
                // are not found, and renaming a GameState value requires renaming its handler.
                MethodInfo methodinfo = GetType().GetMethod(methodName, new System.Type[] { typeof(JsonData) });
                if (methodinfo == null)
                {
                    Debug.Log("gm method is null or not publish : ()" + methodName);
                }
                else
                {
                    methodinfo.Invoke(this, new System.Object[] { obj.data });
                }

                // newShowUI holds only the last UI shown inside the handler; when a handler shows
                // several, the earlier ones do not receive the data here.
                if (newShowUI != null)
                {
                    UIBase[] uis = newShowUI.GetComponentsInChildren<UIBase>();
                    for (int i = 0; i < uis.Length; i++)
                    {
                        if (uis[i]._data == null)
                        {
                            uis[i]._data = obj.data;
                        }
                        uis[i].BeforAwake();
                    }
                }

                if (stateFuncDict.ContainsKey(obj))
                {
                    stateFuncDict[obj](0);
                    stateFuncDict.Remove(obj);
                }

                _curGameState = obj.state;

            }
            yield return 0;
        }
    }

    #endregion 状态管理

    #region 弹出Gif

    /// <summary>
    /// During the tutorial the popup is skipped and fail is called. Otherwise it reports the popup,
    /// instantiates pop_window on the dialog panel, sets it up as a free gift and hands the
    /// instance to loadFinish.
    /// </summary>
    public void OpenFreeUIGif(int shopId, VoidDelegate succ, VoidDelegate fail, GameTools.Finish<GameObject> loadFinish = null)
    {
        if (GameData.GetInstance().IsGuide)
        {
            if (fail != null)
            {
                fail();
            }
            return;
        }
        SDKPopupSale(shopId);
        GameObject prefab = Resources.Load(GameManager.IPathUiPrefab + "pop_window") as GameObject;
        prefab = NGUITools.AddChild(_panelDialog, prefab);

        UIGif gif = prefab.GetComponentInChildren<UIGif>();
        gif.InitFree(shopId, succ, fail);
        if (loadFinish != null)
        {
            loadFinish(prefab);
        }
    }

    /// <summary>
    /// 掉落里面 公用的方法 如何区分 是角色还是车
    /// </summary>
    /// <param name="shopId"></param>
    /// <param name="callBack"></param>
    public void OpenUIGif(int shopId, VoidDelegate callBack)
    {
        // Remembers the shop id for BuySucce and the caller's callback, which the full overload
        // attaches to both outcomes. The third shop item's costCount is passed as superChangeNum,
        // so the entry needs at least three items.
        productId = shopId;
        OpenRoldOrCarGifBack = callBack;

        ShopData data = CInstance<DataManager>.GetInstance().read.shopDict[shopId];
        OpenUIGif(shopId, BuySucce, BuyFail, null, data.ShopItem[2].costCount);
    }

    /// <summary>
    /// Adds OpenRoldOrCarGifBack to both events and clears it, so whatever is pending runs once
    /// after either outcome. In the tutorial, personal value 19 decides asynchronously: 1 fails
    /// without a popup, anything else shows it. Every shown popup is pop_window on the dialog
    /// panel, initialised with superChangeNum, which defaults to -1.
    /// </summary>
    public void OpenUIGif(int shopId, VoidDelegate succeEvent, VoidDelegate failEvent, GameTools.Finish<GameObject> loadFinish = null, int superChangeNum = -1)
    {
        succeEvent += OpenRoldOrCarGifBack;
        failEvent += OpenRoldOrCarGifBack;
        OpenRoldOrCarGifBack = null;

        if (!GameTools.IsOpenGifByShop)
        {
            GameTools.IsOpenGifByShop = false;

            //新手引导情况下先判断是否弹出礼包
            if (GameData.GetInstance().IsGuide)
            {
                CInstance<GameManager>.GetInstance().GetPersonal(19, (id) =>
                {
                    if (id == 1)
                    {
                        if (failEvent != null)
                        {
                            failEvent();
                        }
                        return;
                    }

                    SDKPopupSale(shopId);
                    GameObject prefab = Resources.Load(GameManager.IPathUiPrefab + "pop_window") as GameObject;
                    prefab = NGUITools.AddChild(_panelDialog, prefab);
                    UIGif gif = prefab.GetComponentInChildren<UIGif>();
                    gif.InitGif(shopId, succeEvent, failEvent, superChangeNum);
                    if (loadFinish != null)
                    {
                        loadFinish(prefab);
                    }
                });

            }
            else
            {
                SDKPopupSale(shopId);
                GameObject prefab = Resources.Load(GameManager.IPathUiPrefab + "pop_window") as GameObject;
                prefab = NGUITools.AddChild(_panelDialog, prefab);
                UIGif gif = prefab.GetComponentInChildren<UIGif>();
                gif.InitGif(shopId, succeEvent, failEvent, superChangeNum);
                if (loadFinish != null)
                {
                    loadFinish(prefab);
                }
            }
        }
        else
        {
            SDKPopupSale(shopId);
            GameObject prefab = Resources.Load(GameManager.IPathUiPrefab + "pop_window") as GameObject;
            prefab = NGUITools.AddChild(_panelDialog, prefab);
            UIGif gif = prefab.GetComponentInChildren<UIGif>();
            gif.InitGif(shopId, succeEvent, failEvent, superChangeNum);
            if (loadFinish != null)
            {
                loadFinish(prefab);
            }
        }
    }

    /// <summary>
    /// Runs the gift flow only while GameTools.IsChooseLevel is set and otherwise calls back at
    /// once; in the tutorial, personal value 19 equal to 1 also skips it. callBack is stored in
    /// OpenRoldOrCarGifBack first because OpenGigByRandom later invokes that field directly.
    /// </summary>
    public void OpenRoldOrCarGif(VoidDelegate callBack, bool isTestCar = false)
    {
        OpenRoldOrCarGifBack = callBack;
        if (GameTools.IsChooseLevel)
        {
            if (GameData.GetInstance().IsGuide)
            {
                GetPersonal(19, (id) =>
                {
                    if (id == 1)
                    {
                        callBack();
                        return;
                    }
                    OpenGifBySceneId(callBack, isTestCar);
                });
            }
            else
            {
                OpenGifBySceneId(callBack, isTestCar);
            }
        }
        else
        {
            callBack();
        }
    }

    /// <summary>
    /// For a test car, personal value 18 decides: 1 calls back; 2 reads the GiftID for the current
    /// SceneID from the Ontrial table and opens that gift unless already owned. Any other value
    /// neither opens a gift nor calls back. Without a test car the random flow is used.
    /// </summary>
    private void OpenGifBySceneId(VoidDelegate callBack, bool isTestCar = false)
    {
        if (isTestCar)
        {
            CInstance<GameManager>.GetInstance().GetPersonal(18, (personalId) =>
            {
                print("personalId :" + personalId);
                if (personalId == 1)
                {
                    callBack();
                    return;
                }
                if (personalId == 2)
                {
                    // int.Parse throws when the Ontrial row for this scene has no numeric GiftID.
                    int bounsId = int.Parse(LocalData.GetValue("Ontrial", CInstance<DataManager>.GetInstance().SceneID.ToString(), "GiftID"));
                    if (!GameData.GetInstance().GetIsHaveGif(bounsId))                    
                    {
                        CInstance<GameManager>.GetInstance().OpenUIGif(bounsId, callBack);
                        
                    }
                    else
                    {
                        if (callBack != null)
                        {
                            callBack();
                        }
                    }
                }
            });
        }
        else
        {
            OpenGigByRandom(callBack);
        }
    }

    /// <summary>
    /// Personal value 6 decides: 1 runs the stored OpenRoldOrCarGifBack rather than the callBack
    /// parameter, 2 starts the random gift, and other values do nothing.
    /// </summary>
    private void OpenGigByRandom(VoidDelegate callBack = null)
    {
        CInstance<GameManager>.GetInstance().GetPersonal(6, (personalId) =>
        {
            UnityEngine.Debug.Log(personalId);
            if (personalId == 1)
            {
                OpenRoldOrCarGifBack();
                return;
            }
            if (personalId == 2)
            {
                print(personalId);
                CInstance<GameManager>.GetInstance().OpenRoleOrCarGifByRandom(callBack);
            }
        });
    }

    /// <summary>
    /// Calls back immediately when every giftID row is owned, i.e. row count minus owned count is
    /// 0. Otherwise personal value 2 is decoded by GetProductID into an unowned gift id. That id is
    /// stored for BuySucce and opened with its third shop item's count as superChangeNum.
    /// </summary>
    public void OpenRoleOrCarGifByRandom(VoidDelegate callBack = null)
    {
        OpenRoldOrCarGifBack = callBack;
        if (productTable == null)
        {
            productTable = LocalData.GetTable("giftID");
        }

        int unLockCount = productTable.Count - GameData.GetInstance().GetHaveGifNum();
        if (unLockCount == 0)
        {
            if (callBack != null)
            {
                callBack();
                OpenRoldOrCarGifBack = null;
            }
            return;
        }
        GetPersonal(2, (personalId) =>
        {
            GetProductID(personalId, (productId) =>
            {
                this.productId = productId;
                print("productId: " + productId);
                ShopData data = CInstance<DataManager>.GetInstance().read.shopDict[productId];
                CInstance<GameManager>.GetInstance().OpenUIGif(productId, BuySucce, BuyFail, null, data.ShopItem[2].costCount);
            });
        });
    }

    /// <summary>
    /// Grants every item of the shop entry in productId, so productId must still hold the bought
    /// gift when the success event fires.
    /// </summary>
    public void BuySucce()
    {
        UnityEngine.MonoBehaviour.print("购买礼包成功");
        ShopData data = CInstance<DataManager>.GetInstance().read.shopDict[productId];
        foreach (var item in data.ShopItem)
        {
            GetGood(item.costID, item.costCount);
        }
    }

    /// <summary>
    /// Ids 10001, 10003 and 10701 go to AddMoney, AddGold and AddSuperChangeNum with the count.
    /// Other ids are classified by GetTableNameById, and only car and role ids are granted, one
    /// each regardless of num; other cargood ids and unclassified ids grant nothing.
    /// </summary>
    public void GetGood(int id, int num)
    {
        if (id == 10001)
        {
            GameData.GetInstance().AddMoney(num);
        }
        else if (id == 10003)
        {
            GameData.GetInstance().AddGold(num);
        }
        else if (id == 10701)
        {
            GameData.GetInstance().AddSuperChangeNum(num);
        }
        else
        {
            string tableName = GetTableNameById(id);
            if (tableName.Equals("car"))
            {
                GameData.GetInstance().AddCar(id);
            }
            if (tableName.Equals("role"))
            {
                GameData.GetInstance().AddRole(id);
            }
        }
    }

    /// <summary>
    /// Classifies by exclusive ranges: 1001–4999 car, 10001–10999 cargood, 40001–49999 role,
    /// anything else an empty string. For example 1000 and 5000 both give empty, and 4500 gives
    /// car.
    /// </summary>
    public string GetTableNameById(int goodId)
    {
        if (goodId > 1000 && goodId < 5000)
        {
            return "car";
        }
        if (goodId > 10000 && goodId < 11000)
        {
            return "cargood";
        }

        if (goodId > 40000 && goodId < 50000)
        {
            return "role";
        }

        return string.Empty;
    }

    public void BuyFail()
    {
        UnityEngine.MonoBehaviour.print("购买礼失败");
    }

    /// <summary>
    /// Splits pesionId into its five lowest decimal digits, most significant first: digit i is (p
    /// mod 10^i)*10/10^i, so 31524 gives [3,1,5,2,4]. GifOpenIndex is advanced, wrapped to 0 once
    /// above 2×rows−1, and digit GifOpenIndex/2 names the giftID row, so each digit serves two
    /// consecutive openings. With 5 rows the index runs 0..9 and reads digits 0..4. An owned
    /// product recurses to the next index.
    /// </summary>
    public void GetProductID(int pesionId, GameTools.Finish<int> finish)
    {
        int[] personId = new int[5];
        for (int i = 1; i <= 5; i++)
        {
            int temp = (int)Math.Pow(10, i);
            personId[5 - i] = (pesionId - (pesionId / temp) * temp) * 10 / temp;
            UnityEngine.MonoBehaviour.print(personId[5 - i]);
        }

        if (productTable == null)
        {
            productTable = LocalData.GetTable("giftID");
        }

        // Kept in GameData, so the position in the digit sequence carries over between calls.
        GameData.GetInstance().GifOpenIndex++;
        if (GameData.GetInstance().GifOpenIndex > productTable.Count * 2 - 1)
        {
            GameData.GetInstance().GifOpenIndex = 0;
        }
        UnityEngine.MonoBehaviour.print(GameData.GetInstance().GifOpenIndex);
        int productId = int.Parse(productTable[personId[GameData.GetInstance().GifOpenIndex / 2].ToString()]["productID"]);
        print(productId);
        if (!GameData.GetInstance().GetIsHaveGif(productId))
        {
            if (finish != null)
            {
                finish(productId);
            }
        }
        else
        {
            GetProductID(pesionId, finish);
        }
    }

    /// <summary>
    /// Picks a uniform integer n from 1 to the unowned count (the int overload of Random.Range
    /// excludes its upper bound) and returns the n-th qualifying product found by
    /// GetRandomProductId.
    /// </summary>
    public int GetProductRandom()
    {
        if (productTable == null)
        {
            productTable = LocalData.GetTable("giftID");
        }

        int unLockCount = productTable.Count - GameData.GetInstance().GetHaveGifNum();
        int randonTimes = UnityEngine.Random.Range(1, unLockCount+1);

        return GetRandomProductId(randonTimes);
    }

    /// <summary>
    /// Product ids of giftID rows "1" to "n" in row order, built once on first use.
    /// </summary>
    private int[] idTemp;
    /// <summary>
    /// Needs productTable loaded, as GetProductRandom ensures; counting always starts at the first
    /// row.
    /// </summary>
    public int GetRandomProductId(int id)
    {
        if (idTemp == null)
        {
            idTemp = new int[productTable.Count];
            for (int i = 0; i < idTemp.Length; i++)
            {
                idTemp[i] = int.Parse(productTable[(i + 1).ToString()]["productID"]);
            }
        }

        int index = 0;

        return GetProductId(id, index);
    }

    /// <summary>
    /// Walks idTemp from index, counting id down for each product whose role item (first shop item)
    /// or car item (second) the player lacks. It returns the product at which the count reaches 0,
    /// or -1 once the list is exhausted. Example: id 2, first product fully owned, second and third
    /// each missing something, returns the third.
    /// </summary>
    public int GetProductId(int id, int index)
    {
        int productId = idTemp[index];
        index++;
        ShopData data = CInstance<DataManager>.GetInstance().read.shopDict[productId];
        if (!GameData.GetInstance().CheckIsHaveRole(data.ShopItem[0].costID))
        {
            id--;
        }
        else if (!GameData.GetInstance().CheckIsHaveCar(data.ShopItem[1].costID))
        {
            id--;
        }

        if (id <= 0)
        {
            return productId;
        }

        if (index >= productTable.Count)
        {
            return -1;
        }
        return GetProductId(id, index);
    }

    #endregion 弹出Gif

    #region DataEye

    /// <summary>
    /// Wrappers below forward analytics and navigation events to zSDKInterface, turning numeric ids
    /// into strings; level events use DataManager.SceneID as the level name.
    /// </summary>
    public void SDKToLevel()
    {
        zSDKInterface.instance.ToLevel(CInstance<DataManager>.GetInstance().SceneID.ToString());
    }

    public void SDKExitLevel()
    {
        Debug.Log("退出游戏");
        zSDKInterface.instance.ExitLevel(CInstance<DataManager>.GetInstance().SceneID.ToString(), true);
    }

    public void SDKToStore()
    {
        zSDKInterface.instance.ToStore();
    }

    public void SDKExitStore()
    {
        zSDKInterface.instance.ExitStore();
    }

    public void SDKToSetlement()
    {
        zSDKInterface.instance.ToSettlement();
    }

    public void SDKExitSetlement()
    {
        zSDKInterface.instance.ExitSettlement();
    }

    public void SDKToMainView()
    {
        zSDKInterface.instance.ToMainView();
    }

    public void SDKExitMainView()
    {
        zSDKInterface.instance.ExitMainView();
    }
    /// <summary>
    /// 获取装备
    /// </summary>
    /// <param name="quipmentId"></param>
    public void SDKGetEquitment(int quipmentId, int getType)
    {
        zSDKInterface.instance.GetEquipment(quipmentId.ToString(), getType);
    }
    /// <summary>
    /// 消耗装备
    /// </summary>
    /// <param name="quipmentId"></param>
    public void SDKUseEquitment(int quipmentId, int getType)
    {
        zSDKInterface.instance.ConsumeEquipment(quipmentId.ToString(), getType);
    }

    public void SDKPopupSale(int popupid)
    {
        zSDKInterface.instance.PopupSale(popupid.ToString());
    }

    public void SDKMoreGame()
    {
        zSDKInterface.instance.MoreGame();
    }

    #endregion DataEye

    #region Evnent

    /// <summary>
    /// Handlers from here are reached by name through coGameState; each shows a prefab on its
    /// layer. The Show* methods always return true, so every if body runs.
    /// </summary>
    public void EGameStateBattleClearing(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "BattleFieldFinishUI"))
        {
            SetHideBg(false);
        }
    }

    /// <summary>
    /// Once the loading screen finishes, EGameStateLevel is queued. data["name"] then queues
    /// EGameStateLevel a second time for ENDLESS_MODE, or the challenge map for CHALLENGE_MODE.
    /// data must carry a name field, which is read only when loading finishes.
    /// </summary>
    public void EGameStateExitToChooseLevel(JsonData data)
    {
        if (ShowLoading(IPathUiPrefab + "UILoading"))
        {
            UILoading load = uiLoading.GetComponent<UILoading>();
            load.AddAction(() =>
            {
                
            });
            load.AddAction(() =>
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Main");
            });
            load.OnStartFunc = () =>
            {
                Time.timeScale = 1;
                CloseMainUI();
            };
            load.OnLoadFinishCallBack = () =>
            {
                UILoading.Instance.OpenTween();
                AddGameState(GameState.EGameStateLevel);
                if (data["name"].ToString() == "ENDLESS_MODE")
                {
                    CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateLevel);
                }
                else if (data["name"].ToString() == "CHALLENGE_MODE")
                {
                    CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateotherMode);
                }
            };
        }
    }

    public void EGameDaily(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-active"))
        {

        }
    }

    public void EGameAbout(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-about"))
        {

        }
    }

    /// <summary>
    /// 开始
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateStart(JsonData data)
    {
        GameLog.Log("ls EGameStateStart");

        // Starts loading the Main scene without waiting and queues the login state for a later
        // frame, with a JSON object whose only field is test = Login.
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Main");
        JsonData json = new JsonData();
        json["test"] = "Login";
        AddGameState(GameState.EGameStateLogin, json);
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateLogin(JsonData data)
    {
        if (ShowMainUI(IPathUiPrefab + "UILogin"))
        {

        }
    }

    /// <summary>
    /// 主菜单
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateMenu(JsonData data)
    {
        Debug.Log("EGameStateMenu");

        if (ShowMainUI(IPathUiPrefab + "UI-Main"))
        {

        }
    }

    /// <summary>
    /// 加载画面
    /// </summary>
    /// <param name="data"></param>
    public void EGameLoadingMenu(JsonData data)
    {
        Debug.Log("ls EGameLoadingMenu");

        // Loading runs at speed 1.5; its start hook closes the main UI and queues the menu, and
        // the finish hook only plays the closing tween.
        if (ShowLoading(IPathUiPrefab + "UILoading"))
        {
            UILoading load = uiLoading.GetComponent<UILoading>();
            load.AddSpeed = 1.5f;
            load.OnStartFunc = () =>
            {
                CloseMainUI();
                AddGameState(GameState.EGameStateMenu);
            };
            load.OnLoadFinishCallBack = () =>
            {
                UILoading.Instance.OpenTween();
            };
        }
    }

    /// <summary>
    /// 带确定的弹出框
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateDiaglg(JsonData data)
    {
        // With null data the dialog shows Error; otherwise data must contain a Data field.
        print((data != null ? data["Data"] : null) + "-------------");
        if (ShowDialog(IPathUiPrefab + "CommonDialog"))
        {
            UIDialog dialog = uiDialog.GetComponent<UIDialog>();
            if (data != null)
            {
                dialog._label.text = data["Data"].ToString();
            }
            else
            {
                dialog._label.text = "Error";
            }
            dialog.OnClickColseFunc = () =>
            {
                dialog.Close();
            };
        }
    }

    /// <summary>
    /// Same as EGameStateDiaglg with the Dialog2 prefab, returning the dialog so the caller can
    /// adjust it; it never returns null because ShowDialog always returns true.
    /// </summary>
    public UIDialog EGameStateDiaglg2(JsonData data)
    {
        if (ShowDialog(IPathUiPrefab + "Dialog2"))
        {
            UIDialog dialog = uiDialog.GetComponent<UIDialog>();
            if (data != null)
            {
                dialog._label.text = data["Data"].ToString();
            }
            else
            {
                dialog._label.text = "Error";
            }
            dialog.OnClickColseFunc = () =>
            {
                dialog.Close();
            };

            return dialog;
        }

        return null;
    }

    public void EGameSystemSet(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-Set"))
        {

        }
    }

    /// <summary>
    /// Shows the notice queued by coLoadSecret; clicking the button opens data["url"] and then
    /// closes the dialog.
    /// </summary>
    public void EGameStateDiaglgSecretUrl(JsonData data)
    {
        if (ShowDialog(IPathUiPrefab + "CommonDialog"))
        {
            UIDialog dialog = uiDialog.GetComponent<UIDialog>();
            if (data != null)
            {
                dialog._label.text = data["text"].ToString();
            }
            else
            {
                dialog.Close();
            }
            dialog._btnLabel.text = "确 定";
            dialog.OnClickColseFunc = () =>
            {
                Application.OpenURL(data["url"].ToString());
                dialog.Close();
            };
        }
    }

    /// <summary>
    /// 副本界面
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateotherMode(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-map"))
        {
            // Attaches the Challenge behaviour to the new map UI.
            uiSecond.AddComponent<Challenge>();
        }
    }

    /// <summary>
    /// Restarts a battle. The start hook closes the UI, resets time scale and loads Main then
    /// BattleField, keeping the BattleField handle in async. The queued action loads battle prefabs
    /// and config and shows the battle main UI. When loading ends, AllPrefabLoad waits for the view
    /// before starting the battle entry.
    /// </summary>
    public void AgainLevel(JsonData data)
    {
        if (ShowLoading(IPathUiPrefab + "UILoading"))
        {
            UILoading load = uiLoading.GetComponent<UILoading>();
            load.IsLoadBattle = true;
            load.AddSpeed = 1f;
            load.OnStartFunc = () =>
            {
                //首先清空本地UI资源
                CloseMainUI();
                Time.timeScale = 1;

                //更换场景，加载主菜单场景和 游戏战斗场景
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Main");
                async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("BattleField");
            };
            load.AddAction(() =>
            {
                CInstance<BattleFieldManager>.GetInstance().LoadBattlePrefabsAndConfig();
                ShowMainUI(IPathUiPrefab + "BattleFieldMainUI");
            });
            load.OnLoadFinishCallBack = () =>
            {
                StartCoroutine(AllPrefabLoad());

            };
        }
    }

    /// <summary>
    /// Same sequence as AgainLevel without reloading Main, at loading speed 0.4; it also forces 60
    /// fps and stops the music.
    /// </summary>
    public void EGameStateBattle(JsonData data)
    {

        if (ShowLoading(IPathUiPrefab + "UILoading"))
        {
            UILoading load = uiLoading.GetComponent<UILoading>();
            load.IsLoadBattle = true;
            load.AddSpeed = 0.4f;
            load.OnStartFunc = () =>
            {
                Time.timeScale = 1;
                CloseMainUI();
                async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("BattleField");
                Application.targetFrameRate = 60;
                CInstance<GameManager>.GetInstance().StopBGM();
            };
            load.AddAction(() =>
            {
                CInstance<BattleFieldManager>.GetInstance().LoadBattlePrefabsAndConfig();
                ShowMainUI(IPathUiPrefab + "BattleFieldMainUI");
            });
            load.OnLoadFinishCallBack = () =>
            {
                StartCoroutine(AllPrefabLoad());
            };
        }
    }

    /// <summary>
    /// Closes the main UI before the loading screen appears; the start hook restores time scale,
    /// loads Main and queues the menu.
    /// </summary>
    public void EGameStateExitFight(JsonData data)
    {
        CloseMainUI();
        if (ShowLoading(IPathUiPrefab + "UILoading"))
        {
            UILoading load = uiLoading.GetComponent<UILoading>();
            load.AddSpeed = 1f;
            load.OnStartFunc = () =>
            {
                Time.timeScale = 1;
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Main");
                AddGameState(GameState.EGameStateMenu);
            };
            load.OnLoadFinishCallBack = () =>
            {
                UILoading.Instance.OpenTween();
            };
        }
    }

    /// <summary>
    /// Polls once per frame until GameTools.IsLoadView is false, then plays the loading tween and
    /// begins battleEnterActivity; it keeps polling for as long as the flag stays set.
    /// </summary>
    IEnumerator AllPrefabLoad()
    {
        while (true)
        {
            if (!GameTools.IsLoadView)
            {
                UILoading.Instance.OpenTween();
                CInstance<BattleFieldManager>.GetInstance().battleEnterActivity.Begin();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// The first action stops music and closes the UI; the second loads ActiveBattle with
    /// activation allowed, so the scene switches as soon as it is loaded.
    /// </summary>
    public void EGameStateActiveBattle(JsonData data)
    {
        if (ShowLoading(IPathUiPrefab + "UILoading"))
        {
            UILoading load = uiLoading.GetComponent<UILoading>();
            load.AddAction(() =>
            {
                CInstance<GameManager>.GetInstance().StopBGM();
                CloseMainUI();
            });
            load.AddAction(() =>
            {
                async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("ActiveBattle");
                async.allowSceneActivation = true;
            });
            load.OnLoadFinishCallBack = () =>
            {
                UILoading.Instance.OpenTween();
            };
        }
    }

    /// <summary>
    /// 失败界面
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateFinal(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-Fail"))
        {

        }
    }

    public void EGameStateCarStrengthen(JsonData data)
    {
        // The Carport prefab needs direct children named CarScrawl, CarRefit and CarWeapon;
        // Transform.Find returns null otherwise and the .gameObject access throws.
        if (ShowSecondUI(IPathUiPrefab + "UI-Carport"))
        {
                uiSecond.AddComponent<CarPort>();
                Extensions.AddComponent<CarScrawl>(uiSecond.transform.Find("CarScrawl").gameObject, 0);
                Extensions.AddComponent<CarRefit>(uiSecond.transform.Find("CarRefit").gameObject, 0);
                Extensions.AddComponent<CarWeapon>(uiSecond.transform.Find("CarWeapon").gameObject, 0);
        }
    }

    public void EGameTalk(JsonData data)
    {
        // Uses the guidance layer, which CloseMainUI and CloseAllUI leave open, so the talk UI
        // survives other screens being replaced.
        if (ShowGuidanceUI(IPathUiPrefab + "UI-NewPlayer"))
        {
            uiGuidance.AddComponent<TalkMsg>();
        }

    }
    public void EGameName(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-Name"))
        {

        }
    }

    public void EGameShop(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-Shop"))
        {
            uiSecond.AddComponent<ShopUI>();
        }
    }

    public void EGameMail(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-Mail"))
        {
            uiSecond.AddComponent<MailUI>();
        }
    }

    /// <summary>
    /// 副本
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateLevel(JsonData data)
    {
        if (ShowSecondUI(IPathUiPrefab + "UI-Copy"))
        {
            uiSecond.AddComponent<Levels>();
        }
    }

    /// <summary>
    /// 通关目标界面
    /// </summary>
    /// <param name="data"></param>
    public void EGameStateCarAttrbute(JsonData data)
    {
        // Shown on the third layer, so closing or replacing the second layer also removes it.
        if (ShowThirdUI(IPathUiPrefab + "UI-Achievement"))
        {
            uiThird.AddComponent<Achievement>();
        }
    }



    /// <summary>
    /// 设置是否隐藏背景图片
    /// </summary>
    /// <param name="isHide"></param>
    public void SetHideBg(bool isHide)
    {
        // Does nothing when no background sprite was found in Awake.
        if (_uiBg)
        {
            NGUITools.SetActive(_uiBg.gameObject, !isHide);
        }
    }

    /// <summary>
    /// 修改背景图片
    /// </summary>
    /// <param name="atlasName"></param>
    /// <param name="spriteName"></param>
    public void ChangeBg(string atlasName, string spriteName)
    {
        // Skips the reload when the atlas name and the sprite object's name already match. That
        // early return also skips the final SetHideBg(false), so a hidden background stays hidden.
        // Otherwise it loads Atlases/atlasName, sets the sprite, stretches it to the screen and
        // shows it.
        if (_uiBg)
        {
            if (_uiBg.atlas != null && atlasName == _uiBg.atlas.name && spriteName == _uiBg.name)
            {
                return;
            }

            UIAtlas atlas = Resources.Load("Atlases/" + atlasName, typeof(UIAtlas)) as UIAtlas;
            _uiBg.atlas = atlas;
            _uiBg.spriteName = spriteName;

            LsTools.BgFullToScreen(_uiBg);

        }
        SetHideBg(false);
    }

    /// <summary>
    /// 显示主Panel上的UI
    /// </summary>
    /// <param name="path"></param>
    public bool ShowMainUI(string path)
    {
        //关闭其它主UI
        CloseMainUI();

        // CloseMainUI also closes the second, third and dialog layers, so a new main UI always
        // starts alone.
        uiMain = LsTools.AddChild(_panelMain, path);
        ResetShowLayer(uiMain);

        return true;
    }

    public bool ShowGuidanceUI(string path)
    {
        //关闭其它主UI
        CloseGuidance();

        // Only the guidance layer is replaced; the other layers stay as they are.
        uiGuidance = LsTools.AddChild(_panelGuidance, path);
        ResetShowLayer(uiGuidance);

        return true;
    }

    /// <summary>
    /// 显示第二Panel上的UI
    /// </summary>
    /// <param name="path"></param>
    public bool ShowSecondUI(string path)
    {
        //关闭其它次UI
        CloseSecondUI();

        // Replacing the second layer also closes the third layer and the dialog through
        // CloseSecondUI.
        uiSecond = LsTools.AddChild(_panelSecond, path);
        ResetShowLayer(uiSecond);

        return true;
    }

    /// <summary>
    /// 显示第三Panel上的UI
    /// </summary>
    /// <param name="path"></param>
    public bool ShowThirdUI(string path)
    {
        //关闭其它次UI
        CloseThirdUI();

        uiThird = LsTools.AddChild(_panelThird, path);
        ResetShowLayer(uiThird);

        return true;
    }

    /// <summary>
    /// 显示对话框Panel上的UI
    /// </summary>
    /// <param name="path"></param>
    public bool ShowDialog(string path)
    {
        //关闭其它次UI
        CloseDialogUI();

        uiDialog = LsTools.AddChild(_panelDialog, path);
        ResetShowLayer(uiDialog);

        // The dialog gets a 2000×2000 BoxCollider so touches over that area hit the dialog instead
        // of the UI underneath.
        BoxCollider bc = uiDialog.AddComponent<BoxCollider>();
        bc.size = new Vector3(2000, 2000, 1);

        return true;
    }

    /// <summary>
    /// 显示加载UI
    /// </summary>
    public bool ShowLoading(string path)
    {
        //关闭其它UI
        CloseLoadingUI();

        // Loading is outside the CloseMainUI cascade, so the loading hooks can close the main UI
        // without removing the loading screen.
        uiLoading = LsTools.AddChild(_panelLoading, path);
        ResetShowLayer(uiLoading);

        return true;
    }

    /// <summary>
    /// 适用于登录阶段时（还没有读到表）关闭所有UI
    /// </summary>
    public void CloseAllUI()
    {
        // Guidance is not closed here.
        SetHideBg(true);
        CloseMainUI();
        CloseSecondUI();
        CloseThirdUI();
        CloseDialogUI();
        CloseLoadingUI();
    }

    /// <summary>
    /// 适用于退出关卡场景时，发布“某种模式”数据之前，先停掉底下的关卡主界面以及战斗场景
    ///关闭除了LoadingUI以外的所有UI
    /// </summary>
    public void CloseAllUIExceptLoading()
    {
        SetHideBg(true);
        CloseMainUI();
        CloseSecondUI();
        CloseThirdUI();
        CloseDialogUI();
    }

    /// <summary>
    /// 关闭主UI
    /// </summary>
    public void CloseMainUI()
    {
        // Closing cascades upward: main closes second, third and dialog; second closes third and
        // dialog; third closes dialog. Loading and guidance are never part of this chain.
        DoCloseUI(uiMain, _panelMain);

        //子UI和对话UI跟主UI组成一个整体
        if (uiSecond)
        {
            CloseSecondUI();
        }
        if (uiThird)
        {
            CloseThirdUI();
        }
        if (uiDialog)
        {
            CloseDialogUI();
        }
    }

    public void CloseGuidance()
    {
       DoCloseUI(uiGuidance, _panelGuidance);
    }

    /// <summary>
    /// 关闭二层UI
    /// </summary>
    public void CloseSecondUI()
    {
        DoCloseUI(uiSecond, _panelSecond);
        if (uiThird)
        {
            CloseThirdUI();
        }
        if (uiDialog)
        {
            CloseDialogUI();
        }
    }

    /// <summary>
    /// 关闭三层UI
    /// </summary>
    public void CloseThirdUI()
    {
        DoCloseUI(uiThird, _panelThird);
        if (uiDialog)
        {
            CloseDialogUI();
        }
    }

    /// <summary>
    /// 关闭对话框UI
    /// </summary>
    public void CloseDialogUI()
    {
        DoCloseUI(uiDialog, _panelDialog);
    }

    /// <summary>
    /// 关闭加载UI
    /// </summary>
    public void CloseLoadingUI()
    {
        DoCloseUI(uiLoading, _panelLoading);
    }

    /// <summary>
    /// 重新设置一下 UIPanel的显示级别
    /// </summary>
    /// <param name="go"></param>
    void ResetShowLayer(GameObject go)
    {
        if (go == null)
        {
            return;
        }

        // Uses the depth and sortingOrder of the nearest UIPanel at or above go as the base for
        // every panel inside it, then activates go and its parent and records go for coGameState.
        // go must sit under a UIPanel, or the depth read throws.
        StandardUIDepth(go.transform, go.GetComponentInParent<UIPanel>().depth, go.GetComponentInParent<UIPanel>().sortingOrder);
        NGUITools.SetActive(go, true);
        newShowUI = go;
        //如果是有cover的UI 就显示
        GameObject cover = go.transform.parent.gameObject;
        NGUITools.SetActive(cover, true);
    }

    void DoCloseUI(GameObject go, GameObject parent)
    {
        // Calls OnClose on every UIBase before deactivating and destroying go. The layer panel's
        // children are then destroyed even when go was null, so anything else attached to that
        // panel goes too.
        if (go != null)
        {
            UIBase[] uis = go.GetComponentsInChildren<UIBase>();
            foreach (var uibase in uis)
            {
                uibase.OnClose();
            }
            NGUITools.SetActive(go, false);
            NGUITools.Destroy(go);
            go = null;
        }

        if (parent)
        {
            LsTools.DestoreAllChildren(parent);
        }
    }

    /// <summary>
    /// Keeps each panel's own offset (depth mod 100, sortingOrder mod 10) and adds the base,
    /// recursing through all descendants. Depth 305 under base 200 becomes 205, and sortingOrder 13
    /// under base 4 becomes 7. Any exception is swallowed, leaving the rest of that subtree
    /// unchanged.
    /// </summary>
    void StandardUIDepth(Transform trans, int baseDepth, int baseOrder = 0)
    {
        try
        {
            UIPanel panel = null;
            panel = trans.GetComponent<UIPanel>();
            if (panel)
            {
                int depth = panel.depth; // 获取自己的 
                depth = depth % 100; // 取余数 个位置数 
                depth += baseDepth;  // 加基数 每个Panel的基数差值为100
                panel.depth = depth;
                int order = panel.sortingOrder % 10;
                panel.sortingOrder = order + baseOrder;
            }
            foreach (Transform t in trans)
            {
                StandardUIDepth(t, baseDepth, baseOrder);
            }
        }
        catch (Exception) { }
    }

    #endregion Evnent
}
