/*
 * Hosts four vehicle pages (Carport, CarRefit, CarScrawl, CarWeapon) and the tab toggles that
 * switch between them. A page and its tab are matched only by having the same GameObject name.
 * Start hides every page, then brings Carport up with an elastic slide. changeState shows the
 * chosen page, hides the rest and refreshes the refit or weapon page. A separate unlock frame
 * shows a price or a requirement text; its buy button calls back whoever last opened it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 用于原车基本信息的显示,改装界面的切换
/// </summary>
public class CarPort : UIBase
{
    //列表
    private List<GameObject> PortList = new List<GameObject>();
    //隐藏时的界面位置
    private float MinBottomY = -203;
    //动画移动的时间
    private float moveTime = 1.0f;
    //页签
    private UIToggle Btn_Refit;
    private UIToggle Btn_Scrawl;
    private UIToggle Btn_Port;
    private UIToggle Btn_Weapon;
    /// <summary>
    /// Set by UnLockFrame and called by confirm_Btn, so a page must open the unlock frame before
    /// its buy button can do anything.
    /// </summary>
    private Action<int> action;
    public GameObject InfoFrame;
    public string portFrameName;
	//道具对应车辆的字典
	private static Dictionary<string, int> it;
    void Start()
    {
        GameObject carport = transform.Find("Carport").gameObject;
        PortList.Add(carport);
        GameObject refit = transform.Find("CarRefit").gameObject;
        PortList.Add(refit);
        GameObject scrawl = transform.Find("CarScrawl").gameObject;
        PortList.Add(scrawl);
        GameObject weapon = transform.Find("CarWeapon").gameObject;
        PortList.Add(weapon);
        InfoFrame = transform.Find("InfoFrame").gameObject;
        // At guidance step 9, opening the garage pushes the talk state.
        if(CInstance<DataManager>.GetInstance().playerData.guidance  == 9)
        {
            CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameTalk);
        }
        //绑定关闭监听
        UIButton btn;
        // Each of the four pages has its own exit button, and all four close the whole container.
        UIButton carportExit_Btn = transform.Find("Carport/BOTFrame/RightFrame/Btn_Exit")
            .GetComponent<UIButton>();
        UIButton carrefitExit_Btn = transform.Find("CarRefit/BOTFrame/RightFrame/Btn_Exit")
            .GetComponent<UIButton>();
        UIButton carscrawlExit_Btn = transform.Find("CarScrawl/BOTFrame/RightFrame/Btn_Exit")
            .GetComponent<UIButton>();
        UIButton carWeaponExit_Btn = transform.Find("CarWeapon/BOTFrame/RightFrame/Btn_Exit")
            .GetComponent<UIButton>();
        UIEventListener.Get(carportExit_Btn.gameObject).onClick = CloseUI;
        UIEventListener.Get(carrefitExit_Btn.gameObject).onClick = CloseUI;
        UIEventListener.Get(carscrawlExit_Btn.gameObject).onClick = CloseUI;
        UIEventListener.Get(carWeaponExit_Btn.gameObject).onClick = CloseUI;

        //获取各按钮引用
        Btn_Refit = transform.Find("LabFrame/CarRefit").GetComponent<UIToggle>();
        Btn_Scrawl = transform.Find("LabFrame/CarScrawl").GetComponent<UIToggle>();
        Btn_Port = transform.Find("LabFrame/Carport").GetComponent<UIToggle>();
        Btn_Weapon = transform.Find("LabFrame/CarWeapon").GetComponent<UIToggle>();
        //绑定监听
        EventDelegate.Add(Btn_Refit.onChange, OnToggleChange);
        EventDelegate.Add(Btn_Scrawl.onChange, OnToggleChange);
        EventDelegate.Add(Btn_Port.onChange, OnToggleChange);
        EventDelegate.Add(Btn_Weapon.onChange, OnToggleChange);


        //绑定关闭监听
        btn = transform.Find("UnLockFrame/Btn_Quxiao").GetComponent<UIButton>();
        UIEventListener.Get(btn.gameObject).onClick = closeLock_Btn;

        //绑定监听
        btn = transform.Find("UnLockFrame/Btn_Goumai").GetComponent<UIButton>();
        UIEventListener.Get(btn.gameObject).onClick = confirm_Btn;

        // All pages are hidden first, so only Carport is active when the first slide plays.
        for (int i = 0; i < PortList.Count; i++)
        {
            PortList[i].SetActive(false);
        }
        carport.SetActive(true);
        carport.transform.DOLocalMoveY(0, moveTime).SetEase(Ease.InOutElastic);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    void CloseUI(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// 设置各页签是否可用
    /// </summary>
    public void SetEnable(bool enable)
    {
        // Turns the enabled state of all four tab toggle components off or on together.
        if (!enable)
        {
            Btn_Weapon.enabled = false;
            Btn_Refit.enabled = false;
            Btn_Scrawl.enabled = false;
            Btn_Port.enabled = false;
        }
        else
        {
            Btn_Weapon.enabled = true;
            Btn_Refit.enabled = true;
            Btn_Scrawl.enabled = true;
            Btn_Port.enabled = true;
        }
    }
    public override void ButtonClick(GameObject go)
    {
        // The base handler runs first; then any button named Btn_Exit closes the panel.
        base.ButtonClick(go);
        switch (go.name)
        {
            case "Btn_Exit":
                Close();
                break;
        }
    }
    /// <summary>
    /// 点击X时关闭整个容器
    /// </summary>
    public void CloseUI()
    {
        Close();
    }
    /// <summary>
    /// 关闭解锁界面
    /// </summary>
    void closeLock_Btn(GameObject go)
    {
        GameObject obj = transform.Find("UnLockFrame").gameObject;
        obj.SetActive(false);
    }

    /// <summary>
    /// Always passes 0 to the stored callback.
    /// </summary>
    void confirm_Btn(GameObject go)
    {
        action(0);
    }
    /// <summary>
    /// 显示解锁界面的信息(1为无锁类型)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="func"></param>
    /// <param name="config"></param>
    public void UnLockFrame(int type, System.Action<int> func, string config)
    {
        // Type 1 means no lock, so it returns before the frame is shown and before action is
        // replaced; the case 1 below is never reached.
        if (type == 1) return;
        GameObject go = transform.Find("UnLockFrame").gameObject;
        go.SetActive(true);
        action = func;
        UISprite pic_Pic_UnLockNeed = go.transform.Find("Lab_UnLock/Pic_UnLockNeed").GetComponent<UISprite>();
        UILabel lab_UnLockNeed = go.transform.Find("Lab_UnLock/Lab_UnLockNeed").GetComponent<UILabel>();
        UILabel lab_UnLockNeedText = go.transform.Find("Lab_UnLock/Lab_UnLockNeedText").GetComponent<UILabel>();
        // Types 2 and 3 show a currency icon plus the amount in config and the buy button. Types
        // 5, 8 and 9 show config as plain text and hide the buy button, so the callback cannot be
        // triggered. Any other type leaves the widgets as the previous call set them.
        switch (type)
        {
            case 1://无锁
                break;
            case 2:
                pic_Pic_UnLockNeed.spriteName = "MainUI_Dollar";
                lab_UnLockNeedText.gameObject.SetActive(false);
                lab_UnLockNeed.gameObject.SetActive(true);
                pic_Pic_UnLockNeed.gameObject.SetActive(true);
                lab_UnLockNeed.text = config;
                go.transform.Find("Btn_Goumai").gameObject.SetActive(true);
                break;
            case 3:
                pic_Pic_UnLockNeed.spriteName = "MainUI_GoldBar";
                lab_UnLockNeedText.gameObject.SetActive(false);
                lab_UnLockNeed.gameObject.SetActive(true);
                pic_Pic_UnLockNeed.gameObject.SetActive(true);
                lab_UnLockNeed.text = config;
                go.transform.Find("Btn_Goumai").gameObject.SetActive(true);
                break;
            case 5:
                pic_Pic_UnLockNeed.gameObject.SetActive(false);
                lab_UnLockNeed.gameObject.SetActive(false);
                lab_UnLockNeedText.gameObject.SetActive(true);
                lab_UnLockNeedText.text = config;
                go.transform.Find("Btn_Goumai").gameObject.SetActive(false);
                break;
            case 8:
                pic_Pic_UnLockNeed.gameObject.SetActive(false);
                lab_UnLockNeed.gameObject.SetActive(false);
                lab_UnLockNeedText.gameObject.SetActive(true);
                lab_UnLockNeedText.text = config;
                go.transform.Find("Btn_Goumai").gameObject.SetActive(false);
                break;
            case 9:
                pic_Pic_UnLockNeed.gameObject.SetActive(false);
                lab_UnLockNeed.gameObject.SetActive(false);
                lab_UnLockNeedText.gameObject.SetActive(true);
                lab_UnLockNeedText.text = config;
                go.transform.Find("Btn_Goumai").gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// toggle按钮状态改变时
    /// </summary>
    void OnToggleChange()
    {
        // UIToggle.current is the toggle whose change is being handled.
        UIToggle toggle = UIToggle.current;
        if (toggle.value)
        {
            changeState(toggle);
        }
    }
    /// <summary>
    /// 根据点击改装厂控件名称改变当前状态
    /// </summary>
    /// <param name="tog">页签UIToggle</param>
    void changeState(UIToggle tog)
    {
        // During guidance steps 8 to 11 inclusive, pages are switched instantly with no tweens.
        if(CInstance<DataManager>.GetInstance().playerData.guidance >= 8 &&
           CInstance<DataManager>.GetInstance().playerData.guidance <= 11)
        {
            for (int i = 0; i < PortList.Count; i++)
            {
                if (PortList[i].transform.name == tog.name)//点击的为改装界面
                {
                    PortList[i].SetActive(true);
                }
                else
                {
                    PortList[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < PortList.Count; i++)
            {
                if (PortList[i].transform.name == tog.name)//点击的为改装界面
                {
                    PortList[i].SetActive(true);
                    // The chosen page is activated before its tween, so its slide to y 0 can be
                    // seen; other pages are tweened toward MinBottomY and deactivated.
                    PortList[i].transform.DOLocalMoveY(0, moveTime).SetEase(Ease.InOutElastic);
                }
                else
                {
                    PortList[i].transform.DOLocalMoveY(MinBottomY, moveTime);
                    PortList[i].SetActive(false);
                }
            }
        }

        // Records the page that is now showing. Refit and weapon pages clear their own toggles on
        // entry, and refit also reloads its config, so each switch starts from a blank selection.
        portFrameName = tog.name;
        if (portFrameName == "CarRefit")
        {
            transform.Find("CarRefit").GetComponent<CarRefit>().AllUItoggleSetFalse();
            transform.Find("CarRefit").GetComponent<CarRefit>().SetRefitConfig();
        }
        else if (portFrameName == "CarWeapon")
        {
            transform.Find("CarWeapon").GetComponent<CarWeapon>().AllUItoggleSetFalse();
        }
        // The info frame is hidden on every page switch.
        InfoFrame.SetActive(false);
    }
}
