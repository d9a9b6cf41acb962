/*
 * Drives a loading screen. Start launches coDoLoad, which waits WaitToLoad real seconds and then
 * runs the actions queued through AddAction one per frame, while Update advances a displayed
 * percentage independently of that queue. When the percentage reaches 100, LoadOver freezes the
 * display and, 0.2 seconds later, calls OnLoadFinishCallBack. OpenTween then slides the Top and
 * Bottom halves apart and asks GameManager to close the loading UI. Instance points at the most
 * recently awakened loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILoading : UIBase
{
    public static UILoading Instance;

	public enum PerType
	{
		NOON,
		AUTO,
		MANUAL,
	}

	public PerType _loadType = PerType.AUTO;
	
	public delegate void TestCB();
	
    public MyVoidDelegate OnStartFunc;
	public MyVoidDelegate OnUpdateFunc;
    public MyVoidDelegate OnLoadFinishCallBack;
    public MyVoidDelegate OnFinishEvent;
	//加速
	public float AddSpeed = 1f;
	//读取游戏表时间
	private float WaitToLoad = 1f;
	private Queue<MyVoidDelegate> _eventQueue = new Queue<MyVoidDelegate>();
	private bool IsLoadView = true;
	
	private float tempPercent = 0.0f;
	
    public UILabel _xtsLabel;
    public UILabel _percentLabel;
    public UISprite _aureoleLight;
    public Transform Top;
    public Transform Bottom;

	private bool isMoving;

	private bool updateEnable = true;

	public bool IsLoadBattle = false;

    public GameObject PicBg;

    private int eventCount = 0;

    public GameObject effect;

    void Awake()
	{
        Instance = this;
        // Upper bound of the fast linear phase of the battle progress in Update; LoadOver resets
        // it to 0.
        AssetTool.Instance.Sum = 6;
        if (GameTools.IsGoToMainUI)
        {
            print("HaveModel");
            GameTools.IsFirstLoad = false;
            Transform t = transform.FindChild("top/pic_door/ModelStage");
            t.GetComponent<RotateAroundByDrag>().ChangeOnPlayRole(false);
            // Puts every descendant of the model stage, but not the stage itself, on layer 23; the
            // off/on toggle after it makes Unity rerun the components' OnDisable and OnEnable.
            SetChild(t.gameObject, 23);
            t.gameObject.SetActive(false);
            t.gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("top/pic_door/ModelStage").gameObject.SetActive(false);
        }
    }

    void SetChild(GameObject go, int depth)
    {
        for (int j = 0; j < go.transform.childCount; j++)
        {
            GameObject child = go.transform.GetChild(j).gameObject;
            child.layer = depth;
            SetChild(child, depth);
        }
    }

    private bool GetBool()
    {
        if (!GameData.GetInstance().GuideDatas.ContainsKey(6))
            return true;
        if (GameData.GetInstance().GuideDatas[6])
            return false;
        if (GameData.GetInstance().IsGuide)
            return true;
        return true;
    }
	
	private void Start()
	{
		Application.targetFrameRate = 60;
        this.transform.localPosition = new Vector3(0, 0, -2000);
        Init();

		Resources.UnloadUnusedAssets();
		Time.timeScale = 1;
		
		tempPercent = 0;

        eventCount = _eventQueue.Count;
		if(OnStartFunc!=null){
			OnStartFunc();
		}
        StartCoroutine(coDoLoad());
		
	}

    void Init()
    {
        // Scales the whole screen by reference aspect over actual aspect: a 4:3 screen gives
        // 1.7787 / 1.3333 ≈ 1.33, while a 2436x1125 screen (≈ 2.165) gives ≈ 0.82.
        float rateStd = 1334 / 750f;

        float rateScreen = (float)Screen.width / (float)Screen.height;

        float scale = rateStd / rateScreen;
        transform.localScale = new Vector3(scale, scale, 1);
    }
	
	public void AddAction(MyVoidDelegate a)
	{
		_eventQueue.Enqueue(a);
	}
	
	private void Update()
	{
		if(!updateEnable)
			return ;
		//ui上显示的加载状态
		if(IsLoadBattle)
		{
            // With Sum 6 and AddSpeed 1 the value climbs 1, 2 ... 7, then each frame adds 1% of
            // the remaining gap: 7 + 93/100 = 7.93, so progress slows as it nears 100.
            if (this.tempPercent <= AssetTool.Instance.Sum)
            {
                this.tempPercent += this.AddSpeed;
            }
            else
            {
                this.tempPercent += (100f - this.tempPercent) / 100f;
            }
            this._percentLabel.text = (int)this.tempPercent + "%";
			if(this.tempPercent>=100f){
				LoadOver();
			}
		}else{
			// Linear only: with AddSpeed 1 at 60 frames a second the label reaches 100% after 100
			// frames, about 1.7 seconds.
			tempPercent += AddSpeed;
            this._percentLabel.text = (int)this.tempPercent + "%";
            if (this.tempPercent >= 100f)
            {
				LoadOver();
			}
		}
		if(OnUpdateFunc!=null){
			OnUpdateFunc();
		}
	}
	
	
	private void LoadOver()
	{
        _percentLabel.text = "100%";
		this.tempPercent = 100f;
		AssetTool.Instance.Sum = 0;
        updateEnable = false;
        CancelInvoke();
        // This also stops coDoLoad, so any queued actions not yet run at this point are not run.
        StopAllCoroutines();
        effect.SetActive(false);
        StartCoroutine(OnLoadFinish());
	}

	private IEnumerator OnLoadFinish()
	{
		yield return new WaitForSeconds(0.2f);
		if(OnLoadFinishCallBack!=null){
			OnLoadFinishCallBack();
		}
    }

	protected IEnumerator coFinish()
	{
        yield return new WaitForSecondsRealtime(1f);
    }
	
	public void OpenTween()
	{
        if (isMoving)
            return;

        PicBg.SetActive(false);
        StartCoroutine(MoveMenu());
        Transform door = transform.FindChild("top/pic_door");
        for (int i = 2; i < 8; i++)
        {
            door.GetChild(i).gameObject.SetActive(false);
        }
    }

    IEnumerator MoveMenu()
    {
        isMoving = true;
       
        // Moves 101 times, 8 units per fixed step, so each half travels 808 units before the
        // loader closes; isMoving keeps OpenTween from starting a second slide meanwhile.
        for(int i = 0;;i++)
        {
            if (i > 100)
            {
                GameManager.GetInstance().CloseLoadingUI();
                OpenLoadingFinish();
                isMoving = false;
				Application.targetFrameRate = 30;
                break;
            }
            Top.localPosition += new Vector3(0, 8, 0);
            Bottom.localPosition -= new Vector3(0, 8, 0);
            yield return new WaitForFixedUpdate();
        }
    }
	
	
	
	//先读取表，否则读到了辅助接口里不存在的id
	protected IEnumerator coDoLoad()
	{
		yield return new WaitForSecondsRealtime(WaitToLoad);
        MyVoidDelegate action;
        while (_eventQueue.Count>0)
		{
			action = _eventQueue.Dequeue();
			action();
            yield return null;
		}
	}

    public void OpenLoadingFinish()
    {
        if (GameTools.IsHaveUIMap)
            return;
		GameTools.IsHaveUIMap = false;

    }
}
