/*
 * Shows the map screen for one chapter. Ten reusable level slots sit in two groups of five, and
 * each page fills one group from GameData. The player can pick an unlocked level, read its three
 * star goals in the Tip panel and start a battle. Start loads the star reward table and sets the
 * scroll's page count, then Init finds the child objects, works out the page and selected slot
 * from the highest opened level, fills that page, springs the scroll to it and updates the star
 * bar. ChooseItem and ChooseItemID keep the selection across page refills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class UIMap : BaseMonoBehaviour {
    #region Variable
    /// <summary>
    /// Current page number, starting at 1; Init derives it from the highest opened level.
    /// </summary>
    private int Index = 1;
    /// <summary>
    /// Slot position 0 to 9 in Items, taken as the highest opened level modulo ten.
    /// </summary>
    private int ChooseID;
    /// <summary>
    /// Levels per page; Items holds twice this many slots.
    /// </summary>
    private int OneHaveNum = 5;
    private bool IsFirstIndex = true;
    /// <summary>
    /// Slots 0 to 4 come from Scroll/one and 5 to 9 from Scroll/two; odd pages use the first group
    /// and even pages the second.
    /// </summary>
    private Transform[] Items;
    private int MaxStar;
    public GameObject Slider;
    public GameObject Tip;
    public UISprite[] Sprites;
    public UILabel Star1Label;
    public UILabel Star2Label;
    public UILabel Star3Label;
    public UILabel TipLevel;
    public GameObject Effect;
    private Transform Scroll;
    private int MaxLevel;
    /// <summary>
    /// Keyed by chapter id plus one as a string, then by columns such as "NeedStars0" and "Goods0".
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> RewardTabel;
    private Transform FingerEffect;
    /// <summary>
    /// These three gift fields are reassigned for each chest SetGift or CloseEffect touches, so
    /// they only hold the last one handled.
    /// </summary>
    private GameObject GiftEffect;
    private GameObject GiftOpen;
    private GameObject GiftClose;
    /// <summary>
    /// Chest index parsed from the clicked object's name in OpenGift and read back by CloseEffect.
    /// </summary>
    public int RewardIndex;
    private Transform ChooseItem;
    /// <summary>
    /// Name of the selected slot, which is its level index as a string, so SetItems can
    /// re-highlight the same level after the slot objects are refilled.
    /// </summary>
    private string ChooseItemID;
    /// <summary>
    /// Keyed by requirement type; each row's "conditionHint" contains an X that SetTip replaces
    /// with the required amount.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> MscTable;
    #endregion
    #region UnityEvent
    private void Start() {
        RewardTabel = LocalData.GetTable("StarsReward");
        Scroll = transform.FindChild("Scroll");
        // Integer division of the chapter's level count by five, so 23 levels passes 4.
        Scroll.GetComponent<LoopScroll>().SetMaxIndex(GameData.GetInstance().GetGradeHaveLevels() / OneHaveNum);
        // RewardTabel must already be loaded here, because Init reaches SetGift through SetItems.
        Init();
        AddGuide();
    }
    private void OnEnable()
    {
        // The frame rate is raised to 60 while this screen is enabled; ClickBack sets it back to
        // 30.
        Application.targetFrameRate = 60;
    }
    #endregion
    #region AddGuide

    /// <summary>
    /// Does nothing until guide 6 is over. One frame later it tries guide 7; if that does not
    /// begin, it tries guide 16 a frame after that, and if 16 also does not begin and guide 20 is
    /// over, it begins guide 21.
    /// </summary>
    private void AddGuide() {
        if (!GameData.GetInstance().GetGuideIsOver(6)) {
            return;
        }
        AssetTool.Instance.WaitFrame(delegate {
            if (!GuideManager.GetInstance().BeginGuide(7)) {
                AssetTool.Instance.WaitFrame(delegate { 
                    if (!GuideManager.GetInstance().BeginGuide(16) && GameData.GetInstance().GetGuideIsOver(20)) {
                        GuideManager.GetInstance().BeginGuide(21);
                    }
                });
            }
        });
    }
    #endregion
    #region InitUI
    private void Init() {
        MscTable = LocalData.GetTable("unlock");
        // Must run before the lines below, since it assigns Tip, and Effect, which SetLock uses
        // during SetItems.
        InitGameObject();
        GameObject Btn_back = transform.FindChild("Top/Btn_back/Btn_back").gameObject;
        EventTriggerListener.Get(Btn_back).onClick = ClickBack;
        GameObject Btn_challenge = Tip.transform.FindChild("btn/btn").gameObject;
        EventTriggerListener.Get(Btn_challenge).onClick = ClickChallenge;

        Slider = transform.FindChild("Top/Slider").gameObject;
        // Example: highest open level 7 gives page floor(7/5)+1 = 2 and ChooseID 7 % 10 = 7, which
        // is slot 2 of the second group; SetItems fills that slot with level index 5+2 = 7 on page
        // 2.
        Index = Mathf.FloorToInt((float)GameData.GetInstance().GetGradeMaxOpenLevel() / OneHaveNum) + 1;
        ChooseID = GameData.GetInstance().GetGradeMaxOpenLevel() % (OneHaveNum * 2);
        SetMaxStar();
        AddItemGameObject();
        SetItems(Index);
        SpringPanel.Begin(Scroll.gameObject, new Vector3(GetX(), 0, 0), 35f);
        // ChooseItem is still empty on the first Init, so the slot at ChooseID becomes the
        // selection.
        if (!ChooseItem) {
            SetChoose(Items[ChooseID]);
        }
        SetStarSlider(GameData.GetInstance().GetChooseGradeHaveStarNum(), MaxStar);
        SetGradeNum();
    }

    private void SetGradeNum()
    {
        transform.FindChild("Top/lab_section").GetComponent<UILabel>().text =
            "第" + GameTools.StrNum[GameData.GetInstance().ChooseGradeId] + "章";
    }

    /// <summary>
    /// Each page sits 1023 units further left, clamped at -9138. Page 3 gives -2046 and page 9
    /// gives -8184, while page 10 would be -9207, so it returns -9138.
    /// </summary>
    private int GetX() {
        if (-1023 * (Index -1) >= -9138) {
            return -1023 * (Index - 1);
        }
        return -9138;
    }
    /// <summary>
    /// Speed is multiplied by Time.deltaTime on every pass and the product is used as the step. The
    /// loop snaps Scroll onto targePos and ends once the remaining distance is at most that step
    /// plus one unit.
    /// </summary>
    private IEnumerator MoveToward(float speed, Vector3 targePos) {
        while (true) {
            print("--------");
            speed *= Time.deltaTime;
            Scroll.localPosition = Vector3.MoveTowards(Scroll.localPosition, targePos, speed);
            if (Mathf.Abs(Vector3.Distance(Scroll.localPosition,targePos))  <= speed + 1) {
                Scroll.localPosition = targePos;
                break;
            }
            yield return null;
        }
    }
    private void InitGameObject()
    {
        // Both the close button and the shadow behind the tip panel hide it through ClickTipBack.
        Tip = transform.FindChild("challenge").gameObject;
        Sprites = new UISprite[3];
        Sprites[0] = transform.FindChild("challenge/top/star1/Sprite").GetComponent<UISprite>();
        Sprites[1] = transform.FindChild("challenge/top/star2/Sprite").GetComponent<UISprite>();
        Sprites[2] = transform.FindChild("challenge/top/star3/Sprite").GetComponent<UISprite>();
        Star1Label = transform.FindChild("challenge/mid/goal1/Label").GetComponent<UILabel>();
        Star2Label = transform.FindChild("challenge/mid/goal2/Label").GetComponent<UILabel>();
        Star3Label = transform.FindChild("challenge/mid/goal3/Label").GetComponent<UILabel>();
        TipLevel = transform.FindChild("challenge/top/pic_di/Label").GetComponent<UILabel>();
        GameObject Tip_back = transform.FindChild("challenge/close").gameObject;
        EventTriggerListener.Get(Tip_back).onClick = ClickTipBack;
        GameObject Shadow = transform.FindChild("challenge/pic_shadow").gameObject;
        EventTriggerListener.Get(Shadow).onClick = ClickTipBack;

        Effect = transform.FindChild("effect").gameObject;
        FingerEffect = transform.FindChild("fingerEffect");
    }
    /// <summary>
    /// Takes the children by position, so each group needs at least OneHaveNum children in slot
    /// order.
    /// </summary>
    private void AddItemGameObject() {
        Transform one = transform.FindChild("Scroll/one");
        Transform two = transform.FindChild("Scroll/two");
        Items = new Transform[OneHaveNum * 2];
        for (int i = 0; i < OneHaveNum*2; i ++) {
            if (i < OneHaveNum) {
                Items[i] = one.GetChild(i);
            } else {
                Items[i] = two.GetChild(i - OneHaveNum);
            }
        }
    }

    private void SetMaxStar()
    {
        // Each level can earn three stars, so 20 levels gives 60.
        MaxStar = GameData.GetInstance().GetGradeHaveLevels()*3;
    }
    /// <summary>
    /// 设置item的信息
    /// </summary>
    /// <param name="index">当前页码</param>
    public void SetItems(int index) {
        Debug.Log("SetItems :"+index);
        // Level index of the first slot on this page; page 2 starts at 5.
        int count = (index - 1)*OneHaveNum;
      
        for (int i = 0; i < OneHaveNum; i ++) {
            Transform item;
            // Odd pages fill slots 0 to 4 and even pages fill slots 5 to 9, so the two groups
            // alternate from page to page.
            if (index % 2 == 1) {
                item = Items[i];
            } else {
                item = Items[i + OneHaveNum];
            }
            int levelIndex = i + count;
            // The slot's name becomes its 0-based level index, which SetFinger, SetChoose and
            // ClickItems read back.
            item.name = (levelIndex).ToString();
            int okStarNum = GameData.GetInstance().GetLevelHaveStarNum(levelIndex);
            SetStar(item, okStarNum);
            // The label shows the level 1-based, one more than the index.
            SetLevel(item,levelIndex + 1);
            SetLock(item, GameData.GetInstance().GetIsOpen(levelIndex), GameData.GetInstance().GetIsOver(levelIndex), levelIndex);
            // Only the slot now holding the selected level keeps the highlight, even if the page
            // changed.
            SetItemActive(item, item.name == ChooseItemID);
            SetFinger(item);
            EventTriggerListener.Get(item.gameObject).onClick = ClickItems;
        }
        // Cleared only after SetLock has read it for every slot on this page.
        GameTools.IsChooseLevel = false;
        SetGift();
    }

    public void SetGift()
    {
        // Updates the three chests on the star bar. Chest 0 lives at Slider/0/0 and the others at
        // Slider/1 and Slider/2. Each chest and its reward label are moved to x = -170 + NeedStars
        // × 4.5, so a 20-star chest sits at x = -80.
        for (int i = 0; i < 3; i ++)
        {
            GameObject GiftGrayReward = null;
            if (i == 0)
            {
                GiftGrayReward = transform.FindChild("Top/Slider/0/" + i).gameObject;
            }
            else
            {
                GiftGrayReward = transform.FindChild("Top/Slider/" + i).gameObject;
            }
             GiftClose = GiftGrayReward.transform.FindChild("btn_treasure").gameObject;
             GiftOpen = GiftGrayReward.transform.FindChild("btn_open").gameObject;
             GiftEffect = GiftGrayReward.transform.FindChild("effect_UI_bxtx").gameObject;
            int NeedStarNum = int.Parse(RewardTabel[(GameData.GetInstance().ChooseGradeId + 1).ToString()]["NeedStars" + i]);
            GiftGrayReward.transform.localPosition = new Vector3(-170 + NeedStarNum * 4.5f,
                                                                 GiftGrayReward.transform.localPosition.y,
                                                                 GiftGrayReward.transform.localPosition.z);

            Transform t = transform.FindChild("Top/Slider/reward" + i);
            t.transform.localPosition = new Vector3(GiftGrayReward.transform.localPosition.x,
                                                    t.transform.localPosition.y,
                                                    t.transform.localPosition.z);
            t.GetComponent<UILabel>().text = NeedStarNum.ToString();
            // Three looks: already claimed shows the open chest. Enough stars shows the closed
            // chest with its effect. Otherwise it shows the closed chest without the effect. The
            // last two stay clickable, and OpenGift tells the popup whether the star goal is met.
            if (GameData.GetInstance().GetChooseGrade().isGetGifts[i])
            {
                
                GiftOpen.SetActive(true);
                GiftClose.SetActive(false);
                GiftEffect.SetActive(false);
            }
            else if (GameData.GetInstance().GetChooseGradeHaveStarNum() >= NeedStarNum)
            {
                GiftOpen.SetActive(false);
                GiftClose.SetActive(true);
                GiftEffect.SetActive(true);
                EventTriggerListener.Get(GiftGrayReward).onClick = OpenGift;
            }
            else
            {
                GiftOpen.SetActive(false);
                GiftClose.SetActive(true);
                GiftEffect.SetActive(false);
                EventTriggerListener.Get(GiftGrayReward).onClick = OpenGift;
            }
        }
    }

    public void OpenGift(GameObject button)
    {
        // The clicked chest object's name must be its index, "0", "1" or "2".
        RewardIndex = int.Parse(button.name);
        string goods = RewardTabel[(GameData.GetInstance().ChooseGradeId + 1).ToString()]["Goods" + RewardIndex];
        string NeedStarNum = RewardTabel[(GameData.GetInstance().ChooseGradeId + 1).ToString()]["NeedStars" + RewardIndex];
        // The Goods entry must hold two integers separated by a colon; both are parsed and passed
        // to the popup.
        string[] skinGoods = goods.Split(':');
        GameObject ObjectReward = Resources.Load("Prefabs/UI/UI-reward") as GameObject;
        ObjectReward = NGUITools.AddChild(CInstance<GameManager>.GetInstance()._panelSecond, ObjectReward);
        // Passes whether the chapter's stars reach this chest's requirement, and hands CloseEffect
        // to the popup as its finish callback.
        ObjectReward.GetComponent<UIReward>().InitGrade(int.Parse(skinGoods[0]), int.Parse(skinGoods[1]),
                                                        GameData.GetInstance().GetChooseGradeHaveStarNum() >=
                                                        int.Parse(NeedStarNum), CloseEffect, RewardIndex);
    }

    /// <summary>
    /// Finds the chest at RewardIndex by the same paths SetGift uses and switches it to the opened
    /// look with no effect.
    /// </summary>
    void CloseEffect()
    {
        GameObject GiftGrayReward = null;
        if (RewardIndex == 0)
        {
            GiftGrayReward = transform.FindChild("Top/Slider/0/" + RewardIndex).gameObject;
        }
        else
        {
            GiftGrayReward = transform.FindChild("Top/Slider/" + RewardIndex).gameObject;
        }
        GiftClose = GiftGrayReward.transform.FindChild("btn_treasure").gameObject;
        GiftOpen = GiftGrayReward.transform.FindChild("btn_open").gameObject;
        GiftEffect = GiftGrayReward.transform.FindChild("effect_UI_bxtx").gameObject;
        GiftEffect.SetActive(false);
        GiftOpen.SetActive(true);
        GiftClose.SetActive(false);
    }
    /// <summary>
    /// 设置item的星星个数
    /// </summary>
    /// <param name="item">指定的item</param>
    /// <param name="okNum">当前关卡拥有的分数</param>
    private void SetStar(Transform item, int okNum) {
        // With zero stars, all three star holders are hidden. Otherwise all holders are shown and
        // the first okNum have their lit child on; for example 2 lights star1 and star2 and leaves
        // star3 shown but unlit.
        if (okNum == 0) {
            for (int i = 0; i < 3; i++) {
                item.FindChild("star" + (i + 1)).gameObject.SetActive(false);
            }
        } else {
            for (int i = 0; i < 3; i++) {
                item.FindChild("star" + (i + 1)).gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < 3; i ++) {
            if (i < okNum) {
                item.FindChild("star" + (i + 1)).GetChild(0).gameObject.SetActive(true);
            } else {
                item.FindChild("star" + (i + 1)).GetChild(0).gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// The finger hint is hidden on every slot during a guide. Otherwise it shows only on the slot
    /// whose level index equals the highest opened level.
    /// </summary>
    private void SetFinger(Transform item)
    {
        if (GameData.GetInstance().IsGuide)
        {
            item.FindChild("fingerEffect").gameObject.SetActive(false);
            return;
        }
        if (int.Parse(item.name) == GameData.GetInstance().GetGradeMaxOpenLevel())
        {
            item.FindChild("fingerEffect").gameObject.SetActive(true);
            return;
        }
        item.FindChild("fingerEffect").gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置item的等级
    /// </summary>
    /// <param name="item">指定的item</param>
    /// <param name="level">具体的等级</param>
    private void SetLevel(Transform item, int level) {
        item.FindChild("Lab_pass").GetComponent<UILabel>().text = level.ToString();
    }

    /// <summary>
    /// 设置Lock
    /// </summary>
    /// <param name="item"></param>
    /// <param name="isOpen"></param>
    /// <param name="isOver"></param>
    private void SetLock(Transform item, bool isOpen, bool isOver , int level)
    {
        // Here level is the 0-based index. An open level shows its role and hides the lock. When
        // the level matches OpenLevel, Effect moves onto the slot and restarts by being turned off
        // and on. If IsChooseLevel is set, that restart happens after five seconds through Wait.
        var Lock = item.FindChild("lock").gameObject;
        var role = item.FindChild("pic_role").gameObject;
        if (isOpen)
        {
            Lock.SetActive(false);
            role.SetActive(true);
            if (GameData.GetInstance().OpenLevel == level)
            {
                print("-------");
                Effect.transform.position = item.position;
                if (GameTools.IsChooseLevel)
                {
                    StartCoroutine(Wait(5f, delegate
                        {
                            Effect.SetActive(false);
                            Effect.SetActive(true);
                        }));
                }
                else
                {
                    Effect.SetActive(false);
                    Effect.SetActive(true);
                }
            }
        }
        else
        {
            role.SetActive(false);
            Lock.SetActive(true);
        }
    }

    /// <summary>
    /// Calls finish once after the given number of seconds, driven by StartCoroutine.
    /// </summary>
    private IEnumerator Wait(float time, GameTools.Finish finish)
    {
        yield return new WaitForSeconds(time);
        finish();
    }
    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="item">具体的item</param>
    private void SetChoose(Transform item) {
        // Removes the highlight from the previous selection before moving it.
        if (ChooseItem) {
            SetItemActive(ChooseItem,false);
        }
        SetItemActive(item,true);
        ChooseItem = item;
        ChooseItemID = item.name;
    }

    private void SetItemActive(Transform target, bool isActive)
    {
        target.transform.FindChild("choose").gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The bar fills as star divided by maxStar, so 45 of 60 gives 0.75 with the label "45/60".
    /// </summary>
    private void SetStarSlider(int star, int maxStar) {
        UILabel Label =Slider.transform.FindChild("label").GetComponent<UILabel>();
        float starValue = (float)star/(float)maxStar;
        string msc = star + "/" + maxStar;
        Slider.transform.FindChild("pic_di").GetComponent<UISlider>().value = starValue;
        Label.text = msc;
    }
    /// <summary>
    /// 单击Back：返回大关卡界面
    /// </summary>
    /// <param name="button"></param>
    public void ClickBack(GameObject button) {
        // Restores 30 fps, hides the first child of Panel_Main under the grandparent, destroys
        // this screen and opens the section screen.
        Application.targetFrameRate = 30;
        transform.parent.parent.FindChild("Panel_Main").GetChild(0).gameObject.SetActive(false);
        Destroy(gameObject);
        GameTools.OpenUI("Prefabs/UI/UISection");
    }
    public void ClickItems(GameObject item) {
        print ("click") ;
        // Scene id is chapter × 100 + 201 + level index, so chapter 1, level index 3 gives 304. It
        // is set before the lock check because both the warning and SetTip read MapData for this
        // id.
        int baseId = GameData.GetInstance().ChooseGradeId*100 + 201;
        CInstance<DataManager>.GetInstance().SceneID = int.Parse(item.name) + baseId;
        int levelId = int.Parse(item.name);
        GameData.GetInstance().ChooseLevelId = levelId;
        // A locked level is refused unless OPENALLLEVEL is on. The warning names the previous
        // level and, when lockStarNum is positive, the star total needed.
        if (!GameSetting.Instance.OPENALLLEVEL&&!GameData.GetInstance().GetIsOpen(levelId))
        {
            MapData map = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);
            string msc = string.Empty;
            if (map.lockStarNum <= 0) {
                msc = "通关上一关解锁!";
            } else {
                msc = "通关上一关且星星总数达到" + map.lockStarNum + "时解锁!";
            }
            GameTools.AddWarn(msc);
            return;
        }
        // Selection and tip text are set only for unlocked levels, and the tip opens afterwards.
        SetChoose(item.transform);
        SetTip(levelId);
        Tip.SetActive(true);
        
    }
    public void ClickChallenge(GameObject btn)
    {
        print("click");
        // When the callback gets 1 the battle opens straight away. Any other id first runs
        // OpenRoleOrCarGifByRandom and opens the battle from its callback.
        CInstance<GameManager>.GetInstance().GetPersonal(20, (int id) =>
                                                                              {
                                                                                  if (id == 1)
                                                                                  {
                                                                                      OpenBattle();
                                                                                  }
                                                                                  else
                                                                                  {
                                                                                      CInstance<GameManager>.GetInstance().OpenRoleOrCarGifByRandom(() => 
                                                                                      {
                                                                                          OpenBattle();
                                                                                      });
                                                                                  }
                                                                              });
    }

    private void OpenBattle()
    {
        // Hands over to the battle state and then destroys this screen.
        CInstance<GameManager>.GetInstance().SDKToLevel();
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateBattle, null);
        Destroy(gameObject);
    }

    public void ClickTipBack(GameObject button)
    {
        Tip.SetActive(false);
    }


    /// <summary>
    /// Reads MapData for the current SceneID rather than the level argument; level only picks the
    /// shown number and earned stars. Each of the three goals takes its type's hint with X replaced
    /// by the amount, so an amount of 3 turns X into 3.
    /// </summary>
    public void SetTip(int level) {
        MapData map = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);
        int requireType1 = map.requireType1;
        int requireType1Num = map.requireTypeNum1;

        int requireType2 = map.requireType2;
        int requireType2Num = map.requireTypeNum2;

        int requireType3 = map.requireType3;
        int requireType3Num = map.requireTypeNum3;
        string msc1 = MscTable[requireType1.ToString()]["conditionHint"].Replace("X",requireType1Num.ToString());
        string msc2 = MscTable[requireType2.ToString()]["conditionHint"].Replace("X",requireType2Num.ToString());
        string msc3 = MscTable[requireType3.ToString()]["conditionHint"].Replace("X",requireType3Num.ToString());
        int id = level;
        int star = GameData.GetInstance().GetLevelHaveStarNum(level);
        SetTipLevel(id + 1);
        SetStarNum(star);
        SetStar1Msc(msc1);
        SetStar2Msc(msc2);
        SetStar3Msc(msc3);

    }

    private void SetTipLevel(int level) {
        TipLevel.text = level.ToString();
    }

    /// <summary>
    /// Enables the first starNum star sprites and disables the rest; 0 leaves all three off.
    /// </summary>
    private void SetStarNum(int starNum) {
        for (int i = 0; i < 3; i ++) {
            if (i < starNum) {
                Sprites[i].enabled = true;
            } else {
                Sprites[i].enabled = false;
            }
        }
    }

    private void SetStar1Msc(string msc) {
        Star1Label.text = msc;
    }
    private void SetStar2Msc(string msc) {
        Star2Label.text = msc;
    }
    private void SetStar3Msc(string msc) {
        Star3Label.text = msc;
    }
    #endregion
}
