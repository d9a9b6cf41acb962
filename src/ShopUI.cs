/*
 * Builds a shop panel from the shop records and handles purchases from it. On Start, AddGifs puts
 * type-3 gift rows under their own parent, and type-1 and type-2 records become rows in two grids
 * built from the same prefab. A gift click goes through GameManager.OpenUIGif. Its Success
 * callback grants the items, removes the row, raises AddGiftEvent and destroys the shop panel. A
 * grid click reads the stored shopID, builds pay parameters and buys by product id, and SucceEvent
 * then grants the first item. ShopId and ShopDataInfo carry the pending purchase from the click to
 * its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using System;

public class ShopUI : UIBase
{
    /// <summary>
    /// goldGrid receives the type-1 rows, labelled as diamonds, and dollarGrid receives the type-2
    /// rows, labelled as gold.
    /// </summary>
    private UIGrid goldGrid;
    private UIGrid dollarGrid;
    private int CostCount;
    private int ItemCount;
    private UIMainMenu menu;
    private int BuyType;
    /// <summary>
    /// 购买的回调事件
    /// </summary>
    public static GameTools.Finish AddGiftEvent;
    private GameObject GoldButton;
    /// <summary>
    /// Maps a gift's shopID to its row, so Success can destroy the bought row.
    /// </summary>
    private Dictionary<int, Transform> Items;
    private Transform Father;
    /// <summary>
    /// Set by ClickGiftItem and read by Success, which uses whatever the latest gift click stored.
    /// </summary>
    private int ShopId;
    /// <summary>
    /// Set by BuyShopItem and read by BuyComplete and SucceEvent, so it must be assigned before
    /// either runs.
    /// </summary>
    private ShopData ShopDataInfo;


    void Start()
    {
        // Paired with SDKExitStore in CloseShopUI.
        GameManager.GetInstance().SDKToStore();
        // AddGifs only uses its own Bnt_Gift parent, so it can run before the grids below are
        // found.
        AddGifs();

        menu = GameManager.GetInstance().uiMain.GetComponentInChildren<UIMainMenu>();
        // 初始化标题按钮
        GoldButton = transform.FindChild("Pic_ShopFrame/LabFrame/Btn_Gold").gameObject;
        EventTriggerListener.Get(GoldButton).onClick = ClickGold;
        // 初始化退出按钮
        GameObject exitButton = transform.Find("Btn_Exit").gameObject;
        EventTriggerListener.Get(exitButton).onClick = CloseShopUI;
        goldGrid = transform.Find("Pic_ShopFrame/MainFrame/Scroll View/Btn_Gold").GetComponent<UIGrid>();
        dollarGrid = transform.Find("Pic_ShopFrame/MainFrame/Scroll View/Btn_Dollar").GetComponent<UIGrid>();
        // When IsClickGold is true the Btn_Dollar toggle is selected, otherwise Btn_Gold.
        if (DataManager.GetInstance().IsClickGold)
        {
            UIToggle tog = transform.Find("Pic_ShopFrame/LabFrame/Btn_Dollar").GetComponent<UIToggle>();
            tog.Set(true);
        }
        else
        {
            UIToggle tog = transform.Find("Pic_ShopFrame/LabFrame/Btn_Gold").GetComponent<UIToggle>();
            tog.Set(true);
        }

        UnityEngine.Object gameObject = Resources.Load("Prefabs/UI/Item_Shop");
        // Only types 1 and 2 get a row here; type 3 is handled by AddGifs and other types are
        // skipped.
        foreach (ShopData data in DataManager.GetInstance().read.shopDict.Values)
        {
            if (data.shopType == 1 || data.shopType == 2)
            {
                GameObject go = GameObject.Instantiate(gameObject) as GameObject;
                goldGrid.AddChild(go.transform);
                UISprite icon = go.transform.Find("Btn_ItemFrame/Pic_Item").GetComponent<UISprite>();
                UILabel labName = go.transform.Find("Btn_ItemFrame/Lab_ItemNum").GetComponent<UILabel>();
                icon.spriteName = data.img;

                icon.MakePixelPerfect();
                Transform father = go.transform.Find("Btn_ItemFrame");
                // The shopID is stored on the button, and BuyShopItem parses it back with
                // int.Parse.
                father.gameObject.SetUserData(data.shopID);
                EventTriggerListener.Get(father.gameObject).onClick = BuyShopItem;
                if (data.recommend == 1)
                {
                    go.transform.Find("Btn_ItemFrame/Pic_recommend").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.Find("Btn_ItemFrame/Pic_recommend").gameObject.SetActive(false);
                }
                if (data.shopType == 1)
                {
                    labName.text = data.showmsg + "钻石";
                    // costCount is in hundredths, so 650 displays as 6.5.
                    father.FindChild("Lab_Price").GetComponent<UILabel>().text = data.costCount / 100f + "";
                    go.transform.Find("Btn_ItemFrame/Pic_diamond").gameObject.SetActive(false);
                    go.transform.Find("Btn_ItemFrame/Pic_rmb").gameObject.SetActive(true);
                    goldGrid.AddChild(go.transform);
                }
                else if (data.shopType == 2)
                {
                    labName.text = data.showmsg + "金币";
                    go.transform.Find("Btn_ItemFrame/Pic_rmb").gameObject.SetActive(false);
                    go.transform.Find("Btn_ItemFrame/Pic_diamond").gameObject.SetActive(false);
                    go.transform.Find("Btn_ItemFrame/Pic_rmb").gameObject.SetActive(true);
                    father.FindChild("Lab_Price").GetComponent<UILabel>().text = data.costCount / 100f + "";
                    dollarGrid.AddChild(go.transform);
                }
                go.transform.localScale = Vector3.one;
            }
        }

        // Waits one frame, then pushes the panel to z -1000 and re-lays out both grids, the same
        // steps as BringForwardAndReposition.
        AssetTool.Instance.WaitFrame(delegate
        {
            this.transform.localPosition = new Vector3(0, 0, -1000);
            dollarGrid.Reposition();
            goldGrid.Reposition();
        });

    }
    

    /// <summary>
    /// Re-lays out both grids whenever the gold tab is clicked.
    /// </summary>
    public void ClickGold(GameObject button)
    {
        print("clickGold");
        dollarGrid.Reposition();
        goldGrid.Reposition();
    }


    private void AddGifs()
    {
        Father = this.transform.FindChild("Pic_ShopFrame/MainFrame/Scroll View/Bnt_Gift");

        var go = Resources.Load("Prefabs/UI/Item_Shop") as GameObject;
        Items = new Dictionary<int, Transform>();
        foreach (var item in DataManager.GetInstance().read.shopDict.Values)
        {
            // Only gift records, type 3, get a row here.
            if (item.shopType != 3)
            {
                continue;
            }
            // Gifts other than 300012 are skipped once GetIsHaveGif reports them. For 300012, a
            // set IsBuyYiMao returns from the whole method, so no later gift records are added
            // either.
            if (item.shopID != 300012)
            {
                if (GameData.GetInstance().GetIsHaveGif(item.shopID))
                    continue;
            }
            else if (GameData.GetInstance().IsBuyYiMao)
            {
                return;
            }
            Transform child = NGUITools.AddChild(Father.gameObject, go).transform;
            // Dictionary.Add throws if two gift records share a shopID.
            Items.Add(item.shopID, child);
            UILabel labName = child.transform.Find("Btn_ItemFrame/Lab_ItemNum").GetComponent<UILabel>();
            labName.fontSize = 25;
            labName.text = item.name;
            labName.transform.localPosition += new Vector3(0, 8, 0);
            UILabel labPrice = child.transform.Find("Btn_ItemFrame/Lab_Price").GetComponent<UILabel>();
            // Costs below 100 show "0.1". Otherwise the integer division drops the fraction, so
            // 650 shows "6".
            if (item.costCount < 100)
            {
                labPrice.text = "0.1";
            }
            else
            {
                labPrice.text = item.costCount / 100 + "";
            }

            // The row is named by its shopID, which ClickGiftItem parses back from the clicked
            // button's parent.
            child.name = item.shopID.ToString();
            UISprite goodSprite = child.transform.Find("Btn_ItemFrame/Pic_Item").GetComponent<UISprite>();
            ChangeSprite(item.goodAtlasPath, item.goodSpriteName, goodSprite, item.goodSpriteScan);
            // The listener goes on the row's first child, so the clicked object's parent is the
            // row named above.
            EventTriggerListener.Get(child.GetChild(0).gameObject).onClick = this.ClickGiftItem;
        }
    }

    private void ChangeSprite(string path, string spriteName, UISprite mySprite, float scan)
    {
        LoadAtlas(path, mySprite);
        mySprite.spriteName = spriteName;
        mySprite.MakePixelPerfect();

        // The configured scale is multiplied by 0.6, so a goodSpriteScan of 1.5 gives a uniform
        // scale of 0.9.
        scan = 0.6f * scan;
        mySprite.transform.localScale = new Vector3(scan, scan, scan);
    }

    void LoadAtlas(string path, UISprite goodSprite)
    {
        // Backslashes become forward slashes for Resources.Load. If no atlas loads, the sprite
        // keeps the atlas it already had.
        UIAtlas atlas = Resources.Load(path.Replace("\\", "/"), typeof(UIAtlas)) as UIAtlas;

        if (atlas != null)
        {
            goodSprite.atlas = atlas;
        }
    }

    /// <summary>
    /// 点击礼包
    /// </summary>
    /// <param name="button"></param>
    private void ClickGiftItem(GameObject button)
    {
        this.ShopId = int.Parse(button.transform.parent.name);
        GameTools.IsOpenGifByShop = true;
        GameManager.GetInstance().OpenUIGif(ShopId, Success, Fail);
    }

    /// <summary>
    /// SDK返回成功的事件
    /// </summary>
    private void Success()
    {
        // The dictionary indexer throws if ShopId has no record.
        ShopData data = DataManager.GetInstance().read.shopDict[this.ShopId];
        foreach (var item in data.ShopItem)
        {
            // Every item in the gift is granted.
            GameManager.GetInstance().GetGood(item.costID, item.costCount);
        }
        // 销毁礼包
        UnityEngine.Object.Destroy(this.Items[data.shopID].gameObject);
        // Recording 300012 as bought makes AddGifs stop at that record next time.
        if (data.shopID == 300012)
        {
            GameData.GetInstance().IsBuyYiMao = true;
        }
        if (AddGiftEvent != null)
        {
            AddGiftEvent();
        }
        // Finds the panel by its clone name under _panelSecond, so the shop must have been
        // instantiated there.
        UnityEngine.Object.Destroy(GameManager.GetInstance()._panelSecond.transform.FindChild("UI-Shop(Clone)").gameObject);
    }

    /// <summary>
    /// SDK返回失败的事件
    /// </summary>
    private void Fail()
    {
    }

    private void BuyShopItem(GameObject go)
    {
        int shopID = int.Parse(go.GetUserData());

        ShopDataInfo = DataManager.GetInstance().read.GetShopByID(shopID);

        Debug.Log("shopID  " + shopID);
        // SucceEvent or FailEvent runs when the SDK purchase completes.
        zSDKPayParam param = GameManager.GetInstance().GetPayParam(ShopDataInfo.shopID);
        GameManager.GetInstance().BuyByProductId(param, SucceEvent, FailEvent);
    }

    /// <summary>
    /// 完成支付窗口
    /// </summary>
    /// <param name="num"></param>
    private void CompleteDialog(int num)
    {
        // Sets up the shared dialog with CostCount and makes its OK button run BuyComplete, which
        // repeats BuyShopItem's purchase using ShopDataInfo.
        UIDialog dialog = GameManager.GetInstance().uiDialog.GetComponent<UIDialog>();
        bool isGold = false;
        if (BuyType == 2)
        {
            isGold = false;
        }
        else if (BuyType == 1)
        {
            isGold = true;
        }
        isGold = true;
        print(CostCount);
        dialog.SetBuyType(isGold, CostCount);
        dialog.OnClickOKFunc = BuyComplete;
    }

    private void BuyComplete()
    {
        zSDKPayParam param = GameManager.GetInstance().GetPayParam(ShopDataInfo.shopID);
        GameManager.GetInstance().BuyByProductId(param, SucceEvent, FailEvent);
    }

    private  void SucceEvent()
    {
        // Only the first ShopItem is granted here, whereas the gift Success grants all of them.
        GameManager.GetInstance().GetGood(ShopDataInfo.ShopItem[0].costID, ShopDataInfo.ShopItem[0].costCount);
        Destroy(GameManager.GetInstance().uiDialog);
    }

    private  void FailEvent()
    {
        // Both payment outcomes destroy the shared dialog object.
        Destroy(GameManager.GetInstance().uiDialog);
    }
    /// <summary>
    /// 退出按钮
    /// </summary>
    /// <param name="go"></param>
    private void CloseShopUI(GameObject go)
    {
        GameManager.GetInstance().SDKExitStore();
        // Saves only when IsCanSave allows it, before the panel is closed.
        if (GameTools.IsCanSave)
        {
            GameData.GetInstance().SaveAll();
        }
        // 销毁UI
        Close();
    }

    /// <summary>
    /// Does the same steps as the deferred block in Start, but without waiting a frame.
    /// </summary>
    void BringForwardAndReposition()
    {
        this.transform.localPosition = new Vector3(0, 0, -1000);
        dollarGrid.Reposition();
        goldGrid.Reposition();
    }
}
