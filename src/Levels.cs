/*
 * Runs the level-select screen. Start wires the buttons, shows the player's money and gold, and
 * marks each map card as locked or unlocked from DataManager.mapList. It also lays out the
 * scrolling map so that cards nearer the screen centre sit lower and larger. scenelockID holds the
 * current selection and is set in three places: when a card is clicked, when a card passes within
 * 200 pixels of the centre during layout, and before the unlock and enter steps run. A locked card
 * opens the unlock frame, whose confirm button calls receiveUnLock to pay for or check the
 * condition, then saves the new state and refreshes the cards.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;

public class Levels : UIBase
{
    private GameObject lockFrame;
    private UIMainMenu menu;
    private UILabel money;
    private UILabel gold;
    /// <summary>
    /// Set by a drag on any map card and cleared when UICenterOnChild finishes centring; while it
    /// is true, Update re-runs the layout every frame.
    /// </summary>
    private bool _isButtonOnClick = false;
    private UIScrollView mapView;
    private UIGrid mapGrid;
    private UICenterOnChild mapCenterOnChild;
    private GameObject clickBnt;
    /// <summary>
    /// The levelDict JSON array, indexed by map id minus 101 (id 103 is entry 2), so its order has
    /// to match the map ids.
    /// </summary>
    private JsonData Data;
    private static VoidDelegateInt intCallback;
    /// <summary>
    /// Map id of the current selection; it starts at the first map id and is overwritten by clicks
    /// and by the centring layout.
    /// </summary>
    private int scenelockID = 101;

    void Start()
    {
        // Guide step 31 starts only once step 30 is recorded as finished.
        if(GameData.GetInstance().GetGuideIsOver(30))
            GuideManager.GetInstance().BeginGuide(31);

        Data =  DataManager.GetInstance().levelData["levelDict"]; 

        // The endless flag is read once for the gift roll (personal id 2 opens a random gift) and
        // then cleared, so the roll does not repeat on the next visit.
        if (GameTools.IsChooseEndLess)
        {
            GameManager.GetInstance().GetPersonal(15, (int personalId) =>
              {
                  if (personalId == 2)
                      GameManager.GetInstance().OpenRoleOrCarGifByRandom(null);
              });
        }
        GameTools.IsChooseEndLess = false;

        menu = GameManager.GetInstance().uiMain.GetComponentInChildren<UIMainMenu>(true);

        var clickBnt = transform.Find("Btn_Race/Btn_Race").gameObject;
        EventTriggerListener.Get(clickBnt).onClick = SendLevelData;

        var returnBnt = transform.Find("TOP/Btn_Return").gameObject;
        EventTriggerListener.Get(returnBnt).onClick = Return_Button;

        lockFrame = transform.Find("UnLockCopy").gameObject;
        var lockFrameCancle = lockFrame.transform.Find("Btn_Cancel").gameObject;
        EventTriggerListener.Get(lockFrameCancle).onClick = closeLockFrame;

        var lockFrameConfirm = lockFrame.transform.Find("Btn_Confirm").gameObject;
        EventTriggerListener.Get(lockFrameConfirm).onClick = openLockFrame;

        money = transform.Find("TOP/Pic_DollarFrame/Lab_Dollar").GetComponent<UILabel>();
        money.text = DataManager.GetInstance().playerData.money.ToString();

        gold = transform.Find("TOP/Pic_GoldBarFrame/Lab_GoldBar").GetComponent<UILabel>();
        gold.text = DataManager.GetInstance().playerData.gold.ToString();

        // The card states must be set before the first layout, because that layout reads Data and
        // user data to decide which shadows to hide.
        setMapData();

        mapView = transform.Find("World Map/Scroll View_Map").GetComponent<UIScrollView>();
        // During guidance steps 2 to 5 inclusive, scrolling is disabled and the talk state is
        // pushed.
        if (DataManager.GetInstance().playerData.guidance >= 2
            && DataManager.GetInstance().playerData.guidance <= 5)
        {
            GameManager.GetInstance().AddGameState(GameState.EGameTalk);
            mapView.enabled = false;
        }
        mapGrid = mapView.transform.Find("UI Grid").GetComponent<UIGrid>();
        mapCenterOnChild = mapGrid.GetComponent<UICenterOnChild>();
        mapCenterOnChild.onFinished = onMoveChildEnd;
        for (int i = 0; i < mapGrid.GetChildList().Count; i++)
        {
            var child = mapGrid.GetChild(i).gameObject;
            UIEventListener.Get(child).onDrag = SetDragTrue;
        }
        // Applies the position and scale layout once before any drag happens, so the cards start
        // in their arranged places.
        onMomentumMoveView();
    }

    void setMapData()
    {
        var map = DataManager.GetInstance().mapList;
        for (int i = 0; i < map.Count; i++)
        {
            // Only ids up to 200 have a card; id 103 maps to the object "Btn_Mini Map3".
            if (map[i].id > 200)
                continue;
            var btn = transform.Find("World Map/Scroll View_Map/UI Grid/Btn_Mini Map" + (map[i].id - 100)).GetComponent<UIButton>();
            // The map id is stored on the card so that SendLock and the layout can read the
            // selection back from the GameObject.
            btn.gameObject.SetUserData(map[i].id);
            UIEventListener.Get(btn.gameObject).onClick = SendLock;

            var best = transform.Find("World Map/Scroll View_Map/UI Grid/Btn_Mini Map" + (map[i].id - 100) + "/BestFrame").gameObject;
            var lockButton = transform.Find("World Map/Scroll View_Map/UI Grid/Btn_Mini Map" + (map[i].id - 100) + "/Pic_Map1").GetComponent<UISprite>();
            if (map[i].state == 1)
            {
                btn.defaultColor = new Color(1, 1, 1, 1);
                btn.enabled = true;
                best.SetActive(true);
                best.transform.Find("Lab_Best").GetComponent<UILabel>().text = map[i].score.ToString();
                transform.Find("World Map/Scroll View_Map/UI Grid/Btn_Mini Map" + (map[i].id - 100) + "/Pic_Lock").gameObject.SetActive(false);
            }
            else
            {
                // Locked cards are tinted grey (133/255, about 0.52 per channel), have their
                // button disabled, and show the lock icon instead of the best score.
                btn.defaultColor = new Color(133f / 255, 133f / 255, 133f / 255, 1);
                btn.enabled = false;
                best.SetActive(false);
                transform.Find("World Map/Scroll View_Map/UI Grid/Btn_Mini Map" + (map[i].id - 100) + "/Pic_Lock").gameObject.SetActive(true);
            }
        }
    }

    void SendLock(GameObject go)
    {
        scenelockID = int.Parse(go.GetUserData());
        var map = DataManager.GetInstance().read.GetMapDataById(scenelockID);

        // An active lock icon, as set by setMapData, is the sign that the card is locked.
        if (go.transform.Find("Pic_Lock").gameObject.activeSelf)
        {
            lockFrame.SetActive(true);
            var needText = lockFrame.transform.Find("Lab_UnLock/Lab_UnLockNeed").GetComponent<UILabel>();
            needText.text = map.unlock.ToString();
            var nameText = lockFrame.transform.Find("Lab_Remind/Lab_MapName").GetComponent<UILabel>();
            nameText.text = map.name;
            var spirit = lockFrame.transform.Find("Lab_UnLock/Pic_UnLockNeed").GetComponent<UISprite>();
            // Type 2 costs money and type 3 costs gold, and both show the currency sprite. Type 5
            // needs a score and type 6 needs a car, so they hide it.
            if (map.type == 2)
            {
                spirit.gameObject.SetActive(true);
                needText.text = "需要" + map.unlock + "金币解锁";
            }
            else if (map.type == 3)
            {
                spirit.gameObject.SetActive(true);
                needText.text = "需要" + map.unlock + "钻石解锁";
            }
            else if (map.type == 5)
            {
                spirit.gameObject.SetActive(false);
                needText.text = "炼狱火山达到" + map.unlock + "分解锁";
            }
            else if (map.type == 6)
            {
                spirit.gameObject.SetActive(false);
                needText.text = "拥有" + DataManager.GetInstance().read.GetCarSeverDataByID(map.unlock).naem + "解锁";
            }
        }
        else
            reveiveRank(null);
    }



    void reveiveRank(JsonData data)
    {
    }

    void openLockFrame(GameObject go)
    {
        receiveUnLock(null);
    }

    void closeLockFrame(GameObject go)
    {
        // Closing the frame also sets the application frame rate to 30.
        Application.targetFrameRate = 30;
        lockFrame.SetActive(false);

    }

    void Update()
    {
        if (_isButtonOnClick)
        {
            onMomentumMoveView();
        }

    }

    void SetDragTrue(GameObject go, Vector2 point)
    {
        _isButtonOnClick = true;
    }

    void onMoveChildEnd()
    {
        _isButtonOnClick = false;
        onMomentumMoveView();
    }

    /// <summary>
    /// Each card is placed according to its horizontal screen distance d from the screen centre.
    /// Its y is -(638 - d) * 0.05, so d = 0 gives -31.9 and d = 638 gives 0. Its scale is |1 - d *
    /// 0.15 / (Screen.width / 2)|, using integer halving. With a width of 1280, d = 0 gives 1 and d
    /// = 640 gives 0.85.
    /// </summary>
    void onMomentumMoveView()
    {
        for (int i = 0; i < mapGrid.GetChildList().Count; i++)
        {
            var child = mapGrid.GetChild(i).gameObject;
            var tmpPosX = Mathf.Abs((Screen.width / 2) - GameManager.GetInstance()._uiCamera.WorldToScreenPoint(child.transform.position).x);
            var newY = -(638 - tmpPosX) * 0.05f;
            child.transform.localPosition = new Vector3(child.transform.localPosition.x, newY, 0);
            child.transform.FindChild("pic_shadow").gameObject.SetActive(true);
            // A card within 200 pixels of the centre becomes the selection, and its shadow is
            // hidden only if levelDict marks it as unlocked.
            if (tmpPosX < 200)
            {
                scenelockID = int.Parse(child.GetUserData());
                if (Data[scenelockID - 101]["state"].ToString() == "1")
                {
                    child.transform.FindChild("pic_shadow").gameObject.SetActive(false);
                }
            }
            var tmpByX = 0.15f / (Screen.width / 2);
            var newS = Mathf.Abs(1 - (tmpPosX * tmpByX));
            // A computed scale above 1 is replaced by 0, which hides the card.
            if (newS > 1)
            {
                newS = 0;
            }
            child.transform.localScale = new Vector2(newS, newS);
        }
    }

    void receiveUnLock(JsonData data)
    {
        // The frame closes before any check, so a failed payment or an unmet condition just
        // returns with nothing unlocked.
        lockFrame.SetActive(false);
        var map = DataManager.GetInstance().read.GetMapDataById(scenelockID);
        if (map.type == 2)
        {
            if (!GameData.GetInstance().UseMoney(map.unlock))
            {
                return;
            }
        }
        else if (map.type == 3)
        {
            if (!GameData.GetInstance().UseGold(map.unlock))
            {
                return;
            }
        }
        else if (map.type == 5)
        {
            // For type 5 the requirement is the best score on the map whose id is one lower.
            var mapBefore = DataManager.GetInstance().GetMapDataByID(scenelockID - 1);
            if (mapBefore.score < map.unlock)
                return;
        }
        else if (map.type == 6)
        {
            var car = DataManager.GetInstance().GetCarByID(map.unlock);
            if (car == null)
                return;
        }
        // Once a check passes, or when the type has no check, the unlock is written to both
        // mapList and levelData and saved. setMapData then redraws the card states.
        var tmpMapDatas = DataManager.GetInstance().mapList;
        for (int i = 0; i < tmpMapDatas.Count; i++)
        {
            if (tmpMapDatas[i].id == scenelockID)
            {
                tmpMapDatas[i].id = scenelockID;
                tmpMapDatas[i].state = 1;
            }
        }
        DataManager.GetInstance().levelData["levelDict"][scenelockID - 101]["state"] = 1;
        DataManager.GetInstance().SaveLevelDict();
        setMapData();
    }

    //返回Menu界面
    void Return_Button(GameObject go)
    {
        // Returns to the main menu view, shows the menu, closes this screen and may open a random
        // gift.
        GameManager.GetInstance().SDKToMainView();
        menu.gameObject.SetActive(true);
        Close();
        GameTools.OpenRandomGif();
    }

    //选择关卡
    void SendLevelData(GameObject go)
    {
        Debug.Log("ClickSure");
        var map = DataManager.GetInstance().read.GetMapDataById(scenelockID);
        var isUnLock = false;
        // Stops at the first mapList entry with the selected id. If no entry matches, the map
        // counts as locked.
        for(int i= 0;i< DataManager.GetInstance().mapList.Count;i++)
        {
            if (DataManager.GetInstance().mapList[i].id == scenelockID)
            {
                if(DataManager.GetInstance().mapList[i].state == 1)
                {
                    isUnLock = true;
                    break;
                }
                break;
            }
        }
        if (isUnLock)
        {
            EnterLevel(null);
        }
        else
        {
            lockFrame.SetActive(true);
            var needText = lockFrame.transform.Find("Lab_UnLock/Lab_UnLockNeed").GetComponent<UILabel>();
            var spirit = lockFrame.transform.Find("Lab_UnLock/Pic_UnLockNeed").GetComponent<UISprite>();
            var nameText = lockFrame.transform.Find("Lab_Remind/Lab_MapName").GetComponent<UILabel>();
            if (map.type == 2)
            {
                spirit.gameObject.SetActive(true);
                needText.text = "需要" + map.unlock + "金币解锁";
            }
            else if (map.type == 3)
            {
                spirit.gameObject.SetActive(true);
                needText.text = "需要" + map.unlock + "钻石解锁";
            }
            else if (map.type == 5)
            {
                spirit.gameObject.SetActive(false);
                needText.text = "炼狱火山达到" + map.unlock + "分解锁";
            }
            else if (map.type == 6)
            {
                spirit.gameObject.SetActive(false);
                needText.text = "拥有" + DataManager.GetInstance().read.GetCarSeverDataByID(map.unlock).naem + "解锁";
            }
            nameText.text = map.name;
        }
    }

    void EnterLevel(JsonData data)
    {
        print(scenelockID);
        // SceneID has to be set before the battle state is added, so that the battle knows which
        // map to load.
        DataManager.GetInstance().SceneID = scenelockID;
        GameManager.GetInstance().SDKToLevel();
        GameManager.GetInstance().AddGameState(GameState.EGameStateBattle, data);
    }
}
