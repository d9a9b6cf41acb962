/*
 * Drives a shop popup in one of two modes. InitFree shows the current map's reward and confirms
 * without payment. InitGif shows a shop item's text and price and sends a purchase through
 * GameManager when confirm is clicked. Both call InitTransform to find the child widgets, then add
 * the caller's callbacks to the shared SucceEvent and FailEvent delegates, which the click
 * handlers invoke and which end by destroying the popup. Many widgets are set from GameManager
 * personal-setting callbacks keyed by number, and most of those callbacks test for the value 2.
 */
using UnityEngine;

public class UIGif : MonoBehaviour
{
    UILabel TopName;
    UILabel Msc;
    #region 小礼包特殊设置
    GameObject Sure;
    GameObject Close;
	UISprite GoodSprite;
    #endregion

    #region 引导相关
    GameObject Finger;
    #endregion
    #region 超级变身相关
    UILabel SuperChangeNum;//超级变身数量
    #endregion
    int ShopId;

    private VoidDelegate SucceEvent;
    private VoidDelegate FailEvent;

    bool IsGuide = false;

    void Start()
    {
        // CloseFun joins the success handlers, so a successful purchase or free confirm also
        // destroys the popup.
        SucceEvent += CloseFun;
        transform.localPosition = new Vector3(0, 0, -1000);
    }

    void InitTransform()
    {
		TopName = transform.FindChild ("pic_bg/gift/lab_title").GetComponent<UILabel> ();
		Msc = transform.FindChild ("pic_bg/gift/lab_explain").GetComponent<UILabel> ();
		GoodSprite = transform.FindChild ("pic_bg/gift/pic_goods").GetComponent<UISprite> ();
        Sure = transform.FindChild("btn_yes/btn_yes").gameObject;
        Close = transform.FindChild("btn_close").gameObject;
        SuperChangeNum = transform.FindChild("pic_bg/gift/lab_num").GetComponent<UILabel>();

        // With personal setting 21 at value 2, the close button hides its first child and shows
        // its second.
        CInstance<GameManager>.GetInstance().GetPersonal(21, (int id) =>
        {
            if (id == 2)
            {
                Close.transform.GetChild(0).gameObject.SetActive(false);
                Close.transform.GetChild(1).gameObject.SetActive(true);
            }
        });

        EventTriggerListener.Get(Close).onClick = ClickClose;
    }

    public void InitFree(int shopId, VoidDelegate succ, VoidDelegate fail)
    {
        print(shopId);
        //测试代码
        AssetTool.Instance.WaitFrame(()=> { AddFreeGuide(); });
        InitTransform();
        SucceEvent += succ;
        FailEvent += fail;

        // Only the shop entry's name and sprite are used in this mode; the explanation text comes
        // from the current scene's map data.
        ShopData data = CInstance<DataManager>.GetInstance().read.shopDict[shopId];

        //免费奖励修改
        MapData mapData = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);
        // Reward good ids 10001 and 10003 each write the map's reward count into their own text;
        // any other id leaves the label as it was.
        if (mapData.rewardGoodId == 10001)
        {
            Msc.text = "获取" + mapData.rewardGoodNum + "金币";
        }
        if (mapData.rewardGoodId == 10003)
        {
            Msc.text = "获取" + mapData.rewardGoodNum + "钻石";
        }

        TopName.text = data.name;
        ChangeSprite(data.goodAtlasPath, data.goodSpriteName, GoodSprite, data.goodSpriteScan);

        EventTriggerListener.Get(Sure).onClick = ClickFreeSure;
        // Free mode always uses the small click area, while InitGif may widen it through personal
        // setting 4.
        SetButtonClickScan(false);
    }

    /// <summary>
    /// Starts guide 32 in scene 201 or guide 34 in scene 202, and only after a successful level
    /// when that scene's guide flag is set.
    /// </summary>
    void AddFreeGuide()
    {
        if (!GameTools.IsLevelSucc)
            return;
        if (CInstance<DataManager>.GetInstance().SceneID == 201)
        {
            if (GameTools.IsGuideOne)
            {
                GuideManager.GetInstance().BeginGuide(32);
            }
        }
        else if (CInstance<DataManager>.GetInstance().SceneID == 202)
        {
            if (GameTools.IsGuideTwo)
            {
                GuideManager.GetInstance().BeginGuide(34);
            }
        }
    }

    /// <summary>
    /// Uses the same checks as AddFreeGuide, with guides 33 and 35. BeginGuide's result is stored
    /// in IsGuide, which makes ClickBuy close the popup instead of paying.
    /// </summary>
    void AddGuide()
    {
        if (!GameTools.IsLevelSucc)
            return;
        if (CInstance<DataManager>.GetInstance().SceneID == 201)
        {
            
            if (GameTools.IsGuideOne)
            {
                IsGuide = GuideManager.GetInstance().BeginGuide(33);
            }
        }
        else if (CInstance<DataManager>.GetInstance().SceneID == 202)
        {
            if (GameTools.IsGuideTwo)
            {
                IsGuide = GuideManager.GetInstance().BeginGuide(35);
            }
        }
    }

    /// <summary>
    /// 免费试用确定按钮
    /// </summary>
    /// <param name="button"></param>
    public void ClickFreeSure(GameObject button)
    {
        print("ClickFreeSure");
        // Runs every registered success handler in the order they were added.
        if (SucceEvent != null)
        {
            SucceEvent();
        }
    }

    public void InitGif(int shopId, VoidDelegate succeEvent, VoidDelegate failEvent, int superChangeNum = -1)
    {
        print(shopId);
        //测试代码
        InitTransform();
        // ClickBuy builds the payment parameters from the stored ShopId.
        ShopId = shopId;
        SucceEvent += succeEvent;

        // Shop ids 300005 through 300009 also run GameTools.AddBuyWarn on success.
        if (ShopId >= 300005 && ShopId <= 300009)
        {
            SucceEvent += GameTools.AddBuyWarn;
        }
        FailEvent += failEvent;
        // Unlike free mode, a failure here also destroys the popup through CloseFun.
        FailEvent += CloseFun;

        ShopData data = CInstance<DataManager>.GetInstance().read.shopDict[shopId];
        
        TopName.text = data.name;
        Msc.text = data.showmsg;
        ChangeSprite(data.goodAtlasPath, data.goodSpriteName, GoodSprite, data.goodSpriteScan);
        SetByPresonelId(data.costCount, data.name);
        EventTriggerListener.Get(Sure).onClick = ClickBuy;

        // The default -1 blanks the count label; any other value, including 0, is shown.
        if (superChangeNum != -1)
        {
            SuperChangeNum.text = superChangeNum.ToString();
        }
        else
        {
            SuperChangeNum.text = string.Empty;
        }
    }

    void ChangeSprite(string path, string spriteName, UISprite mySprite, float scan)
    {
        // If the atlas fails to load, the sprite keeps its current atlas, but the new name and
        // scale are still applied.
        LoadAtlas(path, mySprite);
        mySprite.spriteName = spriteName;
        mySprite.MakePixelPerfect();
        // The scale is applied after MakePixelPerfect, so scan multiplies the pixel-perfect size
        // on all three axes.
        mySprite.transform.localScale = new Vector3(scan,scan,scan);
    }

    void LoadAtlas(string path, UISprite goodSprite)
    {
        // Backslashes become forward slashes because Resources.Load paths use '/' separators.
        UIAtlas atlas = Resources.Load(path.Replace("\\", "/"), typeof(UIAtlas)) as UIAtlas;
        print(path.Replace("\\", "/"));
        print(atlas);

        if (atlas != null)
        {
            goodSprite.atlas = atlas;
        }
    }

    void SetByPresonelId(int price, string name)
    {
        // Each request gives GetPersonal a setting key and a callback. Together the callbacks set
        // the confirm icon, the price labels, the finger, the explanation and the click area.
        CInstance<GameManager>.GetInstance().GetPersonal(1, (int presonelId) =>
        {
            string newstr = string.Empty;
            // Values 1 to 4 pick the sprites "1" to "4"; any other value gives an empty sprite
            // name.
            switch (presonelId)
            {
                case 1:
                    newstr = "1";
                    break;

                case 2:
                    newstr = "2";
                    break;

                case 3:
                    newstr = "3";
                    break;

                case 4:
                    newstr = "4";
                    break;
            }
            ButtonName(newstr);
        });

        CInstance<GameManager>.GetInstance().GetPersonal(16, (int presonelId) =>
        {
            if (presonelId == 2)
            {
                ButtonPrice(price, true);
            }
            else
            {
                ButtonPrice(price, false);
            }
        });

        CInstance<GameManager>.GetInstance().GetPersonal(11, (int presonelId) =>
        {
            if (presonelId == 2)
            {
                SetFinger(true);
            }
            else
            {
                SetFinger(false);
            }
        });

        CInstance<GameManager>.GetInstance().GetPersonal(12, (int presonelId) =>
        {
            if (presonelId == 2)
            {
                SetFingerMiddle(true);
            }
            else
            {
                SetFingerMiddle(false);
            }
        });

        CInstance<GameManager>.GetInstance().GetPersonal(13, (int presonelId) =>
        {
            if (presonelId == 2)
            {
                SetMsc(true, price);
            }
            else
            {
                SetMsc(false, price);
            }
        });

        CInstance<GameManager>.GetInstance().GetPersonal(14, (int presonelId) =>
        {
            if (presonelId == 2)
            {
                MscPrice(price, true);
            }
            else
            {
                MscPrice(price, false);
            }
        });

        CInstance<GameManager>.GetInstance().GetPersonal(4, (int presonelId) =>
        {
            if (presonelId == 2)
            {
                SetButtonClickScan(true);
            }
            else
            {
                SetButtonClickScan(false);
            }
        });

    }

    void SetButtonName(int presonelId, int price, string name)
    {
        UILabel pic_lab_font = Sure.transform.GetChild(1).GetChild(0).GetComponent<UILabel>();
        Transform presonelTran = Sure.transform.GetChild(0);
        Transform costTran = Sure.transform.GetChild(1);
        string cost = (price / 100).ToString();
    }

    void ButtonName(string name)
    {
        UISprite presonelTran = Sure.transform.GetChild(0).GetComponent<UISprite>();
        presonelTran.spriteName = name;
    }

    void ButtonPrice(int num, bool isActive)
    {
        // Prices are in hundredths. Below 100 the label reads 0.1; otherwise integer division
        // drops the remainder, so 650 shows 6.
        GameObject priceGF = Sure.transform.GetChild(0).FindChild("Lab_num").gameObject;
        priceGF.SetActive(isActive);
        if (isActive)
        {
            if (num < 100)
            {
                priceGF.GetComponent<UILabel>().text = "0.1元";
            }
            else
            {
                priceGF.GetComponent<UILabel>().text = num / 100 + "元";
            }
            // Each time the price is shown, the icon moves 25 units left, and the offset adds up
            // if this runs again on the same popup.
            Sure.transform.GetChild(0).transform.localPosition += new Vector3(-25, 0, 0);
        }
    }

    void SetFinger(bool isActive)
    {
        Sure.transform.GetChild(0).FindChild("pic_finger").gameObject.SetActive(isActive);
    }

    void SetFingerMiddle(bool isMiddle)
    {
        // Only the non-middle case moves the finger, by (40, -30), and each such call adds the
        // offset again.
        if (!isMiddle)
            Sure.transform.GetChild(0).FindChild("pic_finger").transform.localPosition += new Vector3(40, -30, 0);
    }

    void SetMsc(bool isActive, int num)
    {
        // This Lab_explain sits directly under the popup root, separate from the lab_explain under
        // pic_bg/gift, and its text is set even when it is hidden.
        transform.FindChild("Lab_explain").gameObject.SetActive(isActive);
        if (num < 100)
        {
            transform.FindChild("Lab_explain").GetComponent<UILabel>().text = "资费0.1元购买该礼包!";
        }
        else
        {
            transform.FindChild("Lab_explain").GetComponent<UILabel>().text = "资费" + num / 100 + "元购买该礼包!";
        }
    }

    void MscPrice(int num, bool isActive)
    {
        // Uses the same price formatting as ButtonPrice, on the pic_rmb label, without moving any
        // widget.
        GameObject priceGF = transform.FindChild("pic_rmb/Lab_num").gameObject;
        priceGF.SetActive(isActive);
        if (isActive)
        {
            if (num < 100)
            {
                priceGF.GetComponent<UILabel>().text = "0.1元";
            }
            else
            {
                priceGF.GetComponent<UILabel>().text = num / 100 + "元";
            }
        }
    }

    //定额点击区域
    void SetButtonClickScan(bool isBig)
    {
        // Both branches overwrite the collider's center and size, so the last call decides the
        // area.
        if (isBig)
        {
            Sure.GetComponent<BoxCollider>().center = new Vector3(-153, 50, 0);
            Sure.GetComponent<BoxCollider>().size = new Vector3(750, 300, 0);
        }
        else
        {
            Sure.GetComponent<BoxCollider>().center = new Vector3(0, 10, 0);
            Sure.GetComponent<BoxCollider>().size = new Vector3(260, 80, 0);
        }
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    /// <param name="button"></param>
    public void ClickBuy(GameObject button)
    {
        print("======ShopId:" + ShopId);
        // While a guide started by AddGuide is running, a click closes the popup and fires the
        // failure handlers instead of paying.
        if (IsGuide)
        {
            ClickClose(button);
            return;
        }
        zSDKPayParam mdata = CInstance<GameManager>.GetInstance().GetPayParam(ShopId);
		// The current combined delegates are passed. Delegates are immutable, so OnDestroy nulling
		// the fields does not clear what this call received.
		CInstance<GameManager>.GetInstance().BuyByProductId(mdata, SucceEvent, FailEvent);
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    /// <param name="button"></param>
    public void ClickClose(GameObject button)
    {
        print("ClickClose");
        // In InitGif mode FailEvent includes CloseFun, so the popup may already be marked for
        // destruction before the Destroy below. OpenRoldOrCarGifBack is cleared on every close.
        if (FailEvent != null)
        {
            FailEvent();
        }
        CInstance<GameManager>.GetInstance().OpenRoldOrCarGifBack = null;
        GameObject.Destroy(gameObject);
    }

    public void CloseFun()
    {
        // Skips the destroy when Unity's implicit bool reports the object as gone.
        if (gameObject)
        {
            GameObject.Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Drops the handler chains so the popup no longer references the callers' handlers.
        SucceEvent = null;
        FailEvent = null;

    }
}
