/*
 * Runs the activity panel: a month card, two one-off paid gift packs, a tab strip, and a gold-play
 * mode whose play count can be topped up with gold. Start wires every button once and reads
 * PlayerData to decide which buy buttons stay clickable. Paid gifts go through a two-step dialog:
 * a button handler stores the gift ID and price in fields, CompleteDialog sets up the shared
 * UIDialog, and BuyComplete grants the items and saves the bought flag. Tab selection shares
 * ChooseButton, Choose and Chooses, and a coroutine that slides tabs 15 units sideways.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Child paths passed to transform.Find must match the prefab hierarchy, or Find returns null and
/// the following .gameObject throws.
/// </summary>
public class Activity : UIBase
{
    public GameObject OpenGoldGame;
    GameObject colseBtn;

    PlayerData playerConfig;
	/// <summary>
	/// Unity calls OnEnable before Start on first activation and again on each re-show, so the
	/// login-day check runs every time the panel opens.
	/// </summary>
	void OnEnable()
	{
		GameData.GetInstance().LoginDayIsChange();
	}
    void Start()
    {
		// Cleared so the month-card dialog starts with no price until a gift button stores one.
		costRMB = 0;
        playerConfig = CInstance<DataManager>.GetInstance().playerData;
        colseBtn = transform.FindChild("pic_bg/btn_close/btn_close").gameObject;
        EventTriggerListener.Get(colseBtn).onClick = CloseUI;
        GameObject monthCard_Button = transform.Find("pic_bg/pci_show/pic_month/gold/pic_buy").gameObject;
        GameObject btn_card = transform.Find("pic_bg/pci_show/pic_game/content1/pic_go").gameObject;
        EventTriggerListener.Get(btn_card).onClick = ClickOpenCard;
        monthCardConfig(monthCard_Button);
        GameObject ykyz_calendar = transform.Find("pic_bg/pci_show/pic_gift1/pic_one/dollar/pic_rmb/pic_buy").gameObject;
        // Only a gift that is not yet bought gets a click handler; a bought one only shows the
        // purchased label and does nothing when clicked.
        if (playerConfig.isYimao == 1)
        {
            ykyz_calendar.transform.Find("Lab1").GetComponent<UILabel>().text = "已购买";
        }
        else
        {
            EventTriggerListener.Get(ykyz_calendar).onClick = Yimao_Button;
        }
        GameObject achi_commonGift = transform.Find("pic_bg/pci_show/pic_gift2/pic_one/pic_rmb/pic_buy").gameObject;
        if (playerConfig.isBuyChenshen == 1)
        {
            achi_commonGift.transform.Find("Lab1").GetComponent<UILabel>().text = "已购买";
        }
        else
        {
            EventTriggerListener.Get(achi_commonGift).onClick = CheShen_Button;
        }
        AddListen();
		ShowGoldPlayNum();
		// Guide step 27 starts only when no guide is running and guides have not all been turned
		// off.
		if(!GameData.GetInstance().IsGuide && !GameData.GetInstance().IsCloseAllGuide)
		{
			GuideManager.GetInstance().BeginGuide(27);
		}
        // Add, Cut, Sure and Close11 belong to the play-count purchase popup (Tip) and must be
        // assigned in the inspector.
        EventTriggerListener.Get(Add).onClick = ClickAdd;
        EventTriggerListener.Get(Cut).onClick = ClickCut;
        EventTriggerListener.Get(Sure).onClick = ClickBuy;
        EventTriggerListener.Get(Close11).onClick = ClickClose;
    }
	
    /// <summary>
    /// The first four children of Panel_Achi/UIGrid are taken as the tabs in fixed order: login,
    /// month, gift1, gift2.
    /// </summary>
    void AddListen()
    {
        Transform panelAchi = transform.FindChild("pic_bg/Panel_Achi/UIGrid");

        GameObject login_Button = panelAchi.GetChild(0).gameObject;
        GameObject month_Button = panelAchi.GetChild(1).gameObject;
        GameObject gift1_yikaSaleGift_Button = panelAchi.GetChild(2).gameObject;
        GameObject gift2_cheshenSaleGift_Button = panelAchi.GetChild(3).gameObject;

        EventTriggerListener.Get(login_Button).onClick = ClickLogin;
        EventTriggerListener.Get(month_Button).onClick = ClickMonth;
        EventTriggerListener.Get(gift1_yikaSaleGift_Button).onClick = ClickGift1;
        EventTriggerListener.Get(gift2_cheshenSaleGift_Button).onClick = ClickGift2;
		EventTriggerListener.Get(OpenGoldGame).onClick = ClickOpenGoldGame;
		EventTriggerListener.Get(AddGoldButton).onClick = ClickOpenAdd;

        ChooseButton = login_Button;
        Chooses = new GameObject[4];
        // Each tab's child at index 3 is collected as its Choose marker; the first marker's world
        // position is saved so MoveXX can realign all markers to that x.
        Transform grid1 = panelAchi.parent.FindChild("UIGrid");
        for (int i = 0; i < 4; i++)
            Chooses[i] = grid1.GetChild(i).GetChild(3).gameObject;
        Choose = Chooses[0];
        ChoosePos = Choose.transform.position;

        // The login tab is shifted 15 units left to mark it as the starting selection;
        // ChangeButton later moves it back.
        Move(ChooseButton.transform, -15);
    }
    public void ClickLogin(GameObject button)
    {
        print(button.name);
        ChangeChoose(Choose, Chooses[0]);
        ChangeButton(ChooseButton, button);
    }
    public void ClickMonth(GameObject button)
    {
        print(button.name);
        ChangeChoose(Choose, Chooses[1]);
        ChangeButton(ChooseButton, button);
    }
	public void ClickOpenGoldGame(GameObject button)
    {
		print("ClickOpenGoldGame");
		// Free plays are spent before bought ones. Example: GoldPlayNum 1, GoldPlayNumByBuy 3; the
		// first click lowers GoldPlayNum to 0 and the next lowers GoldPlayNumByBuy to 2. With both
		// at zero the purchase popup opens instead of a battle.
		if(GameData.GetInstance().GoldPlayNum <= 0 && GameData.GetInstance().GoldPlayNumByBuy <= 0)
		{
			if(GameData.GetInstance().GoldPlayNumByBuy >= 10)
			{
				GameTools.AddWarn("您今日使用次数已满!");
				return;
			}
			this.ClickOpenAdd(button);
			return;
		}
		if(GameData.GetInstance().GoldPlayNum <= 0)
		{
			GameData.GetInstance().GoldPlayNumByBuy --;
		}
		else
		{
			GameData.GetInstance().GoldPlayNum --;
		}
		// The label is refreshed before the battle state is pushed, so the lowered count is
		// already shown.
		this.ShowGoldPlayNum();
		CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateActiveBattle);
    }
    private void ClickOpenAdd(GameObject button)
    {
		print("ClickOpenAdd");
        Tip.SetActive(true);
    }
    private void ClickAdd(GameObject button)
    {
        print("ClickAdd");
        // The label text is the only place the chosen count is stored, so it is parsed on each
        // click; it is capped at 99, and the gold cost is always count times 5, so 3 chances cost
        // 15 gold.
        if (int.Parse(BuyChanceLab.text) >= 99)
        {
            return;
        }
        BuyChanceLab.text = (int.Parse(BuyChanceLab.text) + 1).ToString();
        UseGoldLab.text = (int.Parse(BuyChanceLab.text) * 5).ToString();
    }
    private void ClickCut(GameObject button)
    {
        print("ClickCut");
        // The count stops at 0, so the cost never goes negative.
        if (int.Parse(BuyChanceLab.text) <= 0)
        {
            return;
        }
        BuyChanceLab.text = (int.Parse(BuyChanceLab.text) - 1).ToString();
        UseGoldLab.text = (int.Parse(BuyChanceLab.text) * 5).ToString();
    }
    private void ClickBuy(GameObject button)
    {
        print("ClickBuy");
        // Chances are added and the popup closed only when UseGold returns true; otherwise the
        // popup stays open with its values unchanged.
        if (GameData.GetInstance().UseGold(int.Parse(UseGoldLab.text)))
        {
            GameData.GetInstance().GoldPlayNumByBuy += int.Parse(BuyChanceLab.text);
            ShowGoldPlayNum();
            Tip.SetActive(false);
        }
    }
    private void ClickClose(GameObject button)
    {
        Tip.SetActive(false);
    }
    public UnityEngine.GameObject Tip;
    public UILabel BuyChanceLab;
    public UILabel UseGoldLab;
    public UnityEngine.GameObject Add;
    public UnityEngine.GameObject Cut;
    public UnityEngine.GameObject Sure;
    public UnityEngine.GameObject Close11;
	void ShowGoldPlayNum()
	{
        // Shows free plus bought plays over a fixed denominator of 2, so the total can read above
        // 2 once bought plays are added.
        GoldPlayNumLabel.text = "次数: " + (GameData.GetInstance().GoldPlayNum + GameData.GetInstance().GoldPlayNumByBuy) + "/2";
	}
	public UILabel GoldPlayNumLabel;
    public void ClickGift1(GameObject button)
    {
        print(button.name);
        ChangeChoose(Choose, Chooses[2]);
        ChangeButton(ChooseButton, button);
    }
    public void ClickGift2(GameObject button)
    {
        print(button.name);
        ChangeChoose(Choose, Chooses[3]);

        ChangeButton(ChooseButton, button);
    }

    GameObject ChooseButton;
    GameObject[] Chooses;
    GameObject Choose;
    Vector2 ChoosePos;
    /// <summary>
    /// The old tab moves 15 right and the new one 15 left; each move is a separate coroutine, so
    /// both slide at once.
    /// </summary>
    void ChangeButton(GameObject oldButton, GameObject newButton)
    {
        Move(oldButton.transform, 15);
        Move(newButton.transform, -15);
    }
    void ChangeChoose(GameObject oldChoose, GameObject newChoose)
    {
        Choose = newChoose;

    }

    void Move(Transform target, int change)
    {
        
        StartCoroutine(MoveXX(target, change));
    }
    /// <summary>
    /// Moves local x by change at 1000 units per second. Within 2 units it snaps to the target, so
    /// the last frame cannot overshoot.
    /// </summary>
    IEnumerator MoveXX(Transform target, int change)
    {

        Transform go = target.transform;
        Vector3 targetPos = go.transform.localPosition + new Vector3(change, 0, 0);

        while (true)
        {
            go.localPosition = Vector3.MoveTowards(go.localPosition, targetPos, Time.deltaTime * 1000f);
            if (Vector3.Distance(go.localPosition, targetPos) < 2)
            {
                go.localPosition = targetPos;
                // Only the leftward move records its target as the selected tab, so ChooseButton
                // changes only after the slide ends.
                if (change < 0)
                {
                    ChooseButton = target.gameObject;
                }
                // Every marker is put back to the saved x while keeping its own y, which undoes
                // any drift from parent movement.
                for (int i = 0; i < Chooses.Length; i++)
                {
                    Chooses[i].transform.position = new Vector2(ChoosePos.x, Chooses[i].transform.position.y);
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shop table IDs for the three packs; giftID holds whichever one the last gift button chose,
    /// so BuyComplete knows what to grant.
    /// </summary>
    int yimaogift = 300002;
    int monthgift = 300001;
    int cheshengift = 300003;
	float costRMB;
    int giftID;
    void Yimao_Button(GameObject go)
    {
        // The shop stores the price in units of one hundredth, so the prompt divides by 100; a
        // costCount of 600 displays as 6.
        float costRMB = CInstance<DataManager>.GetInstance().read.GetShopByID(yimaogift).costCount;
        giftID = yimaogift;
        JsonData pushData = new JsonData();
        pushData["Data"] = "是否消费" + costRMB / 100 + "人民币购买购买一毛必拔礼包？";
        pushData["PayCode"] = CInstance<DataManager>.GetInstance().read.GetShopByID(yimaogift).payCode;
        // Saved to the field because CompleteDialog runs later as a callback and reads the price
        // from there.
        this.costRMB = costRMB;
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateDiaglg2, pushData, CompleteDialog);
    }

    void CheShen_Button(GameObject go)
    {
        float costRMB = CInstance<DataManager>.GetInstance().read.GetShopByID(cheshengift).costCount;
        giftID = cheshengift;
        JsonData pushData = new JsonData();
        this.costRMB = costRMB;
        pushData["Data"] = "是否消费" + costRMB / 100 + "人民币购买购买车神礼包？";
        pushData["PayCode"] = CInstance<DataManager>.GetInstance().read.GetShopByID(cheshengift).payCode;
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateDiaglg2, pushData, CompleteDialog);
    }
    //弹出窗口消费回调
    void CompleteDialog(int y)
    {
        // Runs as the callback of the dialog state. It puts the shared dialog into paid mode with
        // the stored price and sets BuyComplete to run on OK.
        UIDialog uidialog = CInstance<GameManager>.GetInstance().uiDialog.GetComponent<UIDialog>();
        uidialog.SetBuyType(true, this.costRMB);
        uidialog.OnClickOKFunc = BuyComplete;
    }

    void BuyComplete()
    {
        // Each shop item's costID is looked up as a car, then a mounting, then an item. The first
        // table that has it decides how it is granted, so an ID found in the car table is never
        // treated as an item.
        List<MoutigUpCostValue> items = CInstance<DataManager>.GetInstance().read.GetShopByID(giftID).ShopItem;
        for (int i = 0; i < items.Count; i++)
        {
            CarSeverData car = CInstance<DataManager>.GetInstance().read.GetCarSeverDataByID(items[i].costID);
            Mountig weapon = CInstance<DataManager>.GetInstance().read.GetMountingById(items[i].costID);
            ItemData item = CInstance<DataManager>.GetInstance().read.GetItemById(items[i].costID);
            if (car != null)
            {
                CInstance<DataManager>.GetInstance().AddCarDataByCarID(items[i].costID);
            }
            else if (weapon != null)
            {
                CInstance<DataManager>.GetInstance().AddWeaponByWeaponID(items[i].costID);
            }
            else if (item != null)
            {
                UIMainMenu mainMenu = CInstance<GameManager>.GetInstance()._panelMain.GetComponentInChildren<UIMainMenu>() as UIMainMenu;
                // Among plain items, only IDs 10001 and 10003 have an effect here: they add
                // costCount through the main menu's money and gold setters. Any other item ID is
                // ignored.
                if (items[i].costID == 10001)
                {
                  mainMenu.setAddMoney(items[i].costCount);
                }
                else if (items[i].costID == 10003)
                {
                  mainMenu.setAddGold(items[i].costCount);
                }
            }
        }
        // The bought flag is set on the button, in PlayerData and in saved user data, so the pack
        // stays locked when the panel reopens.
        if (giftID == yimaogift)
        {
            transform.Find("pic_bg/pci_show/pic_gift1/pic_one/dollar/pic_rmb/pic_buy").GetComponent<UIButton>().isEnabled = false;
            transform.Find("pic_bg/pci_show/pic_gift1/pic_one/dollar/pic_rmb/pic_buy/Lab1").GetComponent<UILabel>().text = "已购买";
            playerConfig.isYimao = 1;
            CInstance<DataManager>.GetInstance().SaveUser("isBuyYimao", playerConfig.isYimao);
        }
        else
            if (giftID == cheshengift)
            {
                transform.Find("pic_bg/pci_show/pic_gift2/pic_one/pic_rmb/pic_buy").GetComponent<UIButton>().isEnabled = false;
                transform.Find("pic_bg/pci_show/pic_gift2/pic_one/pic_rmb/pic_buy/Lab1").GetComponent<UILabel>().text = "已购买";
                playerConfig.isBuyChenshen = 1;
                CInstance<DataManager>.GetInstance().SaveUser("isBuyCheshen", playerConfig.isBuyChenshen);
            }
        JsonData pushData = new JsonData();
        pushData["Data"] = "购买成功！";
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateDiaglg, pushData);
    }

    //弹出窗口消费回调
    void monthCard_Dialog(int t)
    {
        // Same flow as CompleteDialog but ends in monthCard_Complete. It uses whatever price is in
        // costRMB, which Start sets to 0.
        UIDialog uidialog = CInstance<GameManager>.GetInstance().uiDialog.GetComponent<UIDialog>();
        uidialog.SetBuyType(true,costRMB);
        uidialog.OnClickOKFunc = monthCard_Complete;
    }

    void monthCard_Complete()
    {
        // Buying resets the reward count to 0, so the remaining-days label starts at 31.
        playerConfig.monthIsBuy = 1;
        playerConfig.monthRewardCount = 0;
        CInstance<DataManager>.GetInstance().SaveUser("monthisBuy", playerConfig.monthIsBuy);
        CInstance<DataManager>.GetInstance().SaveUser("monthRewardCount", playerConfig.monthRewardCount);
        monthCardConfig(monthCardButton);
        JsonData pushData = new JsonData();
        pushData["Data"] = "购买成功！";
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateDiaglg, pushData);
    }

    /// <summary>
    /// 前往交易所买车卡
    /// </summary>
    /// <param name="go"></param>
    void ClickOpenCard(GameObject go)
    {
        // Hides this panel and the main UI, then creates the UICard prefab under this panel's
        // parent.
        print("ClickOpenCard");
        gameObject.SetActive(false);
        NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Prefabs/UI/UICard") as GameObject);
        CInstance<GameManager>.GetInstance().uiMain.SetActive(false);
    }
    void BuyMonth()
    {
    }
    GameObject monthCardButton;
    public GameObject AddGoldButton;
    /// <summary>
    /// Chooses the month-card button sprite. Not bought and not claimed shows the buy sprite with
    /// the price; not bought but claimed disables the button. Once bought, remaining days are 31
    /// minus monthRewardCount (5 claims leaves 26), and the button is disabled after today's claim.
    /// </summary>
    void monthCardConfig(GameObject go)
    {
        UISprite tex = go.transform.GetChild(0).GetComponent<UISprite>();
        GameObject time = transform.Find("pic_bg/pci_show/pic_month/pic_surplus").gameObject;
        GameObject money = transform.Find("pic_bg/pci_show/pic_month/pic_title").gameObject;
        if (playerConfig.monthIsBuy == 0)
        {
            if (playerConfig.monthIsReward == 0)
            {
                money.SetActive(true);
                time.SetActive(false);
                tex.spriteName = "goumai";
            }
            else
            {
                tex.spriteName = "yilingqu";
                go.GetComponent<UIButton>().isEnabled = false;
            }
        }
        else
        {
            money.SetActive(false);
            time.SetActive(true);
            time.transform.Find("Lab_day").GetComponent<UILabel>().text = (31 - playerConfig.monthRewardCount) + "";
            if (playerConfig.monthIsReward == 1)
            {
                tex.spriteName = "yilingqu";
                go.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                tex.spriteName = "lingqu";
            }
        }
    }
    /// <summary>
    /// Saves everything before closing, but only when GameTools.IsCanSave allows it.
    /// </summary>
    private void CloseUI(GameObject GO)
    {
        if(GameTools.IsCanSave)
        {
            GameData.GetInstance().SaveAll();
        }
        Close();
    }

}
