/*
 * Runs the level-clear results panel. On Start it moves itself under the sibling Panel_Second1,
 * finds its star rows, labels and buttons, and checks the map's three star requirements against
 * the battle's clearing data. It then records the earned stars and level progress in GameData and
 * writes the requirement hints. When OnAnimationOver is called, the passed stars scale in one
 * after another and the score and gold labels count up. Each of the two buttons hides the panel,
 * then runs a chain of GetPersonal callbacks and optional gif popups before it destroys the panel
 * and queues either the exit-fight state or the battle state.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 过关结算界面 .
/// </summary>
public class UIPassFinish : MonoBehaviour
{
    /** 星星按钮 **/
    Transform Star1;
    Transform Star2;
    Transform Star3;

    /** 界面label **/
    UILabel Lab_Num; //分数
    /// <summary>
    /// Public, but InitGameObject overwrites it with the label found under FinishFrame/Fraction, so
    /// a value set in the Inspector is replaced on Start.
    /// </summary>
    public UILabel Lab_goldNum; //金币

    /** 界面按钮 **/
    public GameObject Btn_Back; //返回按钮
    /// <summary>
    /// Like Btn_Back, this is reassigned in InitGameObject. Init then hooks it to ClickAgain.
    /// </summary>
    public GameObject Again; //继续按钮

    /** 飘字 **/
    Transform Light; //提示

    /** 飞机左右部件 **/
    Transform WinL;
    Transform WinR;

    /** 飞机移动指数 **/
    private float SpeedL = 2f;
    private float SpeedR = -2f;
    private float MaxIndex = 50f;
    private float MoveIndexL;
    private float MoveIndexR;

    /** 飞机是否移动 **/
    private bool IsCanMove = false;

    public float RotateSpeed = 0.2f;

    public UISprite Role;
    public SpriteRenderer CarRender;

    /// <summary>
    /// 设置车和人显示.
    /// </summary>
    private void SetCarAndRole()
    {
        // The car and role shown are the ones in the current battle config. The car picture is
        // loaded from "Image/" plus the car row's mainImg, and the role sprite name comes from the
        // role row's cbRoleImg.
        BattleConfig battleConfig = CInstance<BattleFieldManager>.GetInstance().battleConfig;
        int CarId = battleConfig.PlayerConfig.CarID;
        int RoleId = battleConfig.PlayerConfig.RoleID;
        //转场胜利人物展示/
        string rolePic = LocalData.GetValue("role", RoleId.ToString(), "cbRoleImg");
        Role.spriteName = rolePic;
        //转场胜利飞机展示/
        string pngPath = "Image/" + LocalData.GetValue("car", CarId.ToString(), "mainImg");
        Texture2D TempResult = AssetTool.LoadByPath(pngPath) as Texture2D;
        CarRender.sprite = GameTools.GetSprite(TempResult);
    }

    /// <summary>
    /// One flag per star row, all starting at true. CheckByBattle overwrites a flag only for
    /// requirement types 0 to 6. With any other type the flag stays true but the star is not
    /// counted in the sum. StarEffect reads these flags to decide which stars to animate.
    /// </summary>
    private bool IsOkOne = true;
    private bool IsOkTwo = true;
    private bool IsOkThree = true;

    void Start()
    {
        // Both guide flags are cleared first, because the end of Start sets them again from the
        // guides that actually begin.
        GameTools.IsGuideOne = false;
        GameTools.IsGuideTwo = false;
        GameTools.IsLevelSucc = true;

        SetCarAndRole();

        // Reparents the panel to the Panel_Second1 child of its grandparent. OnAnimationOver also
        // depends on this, because it goes up two levels from the new parent to reach Panel_Main.
        print(transform.parent.name);
        transform.parent = transform.parent.parent.FindChild("Panel_Second1");
        // Must run before Init. Init reads the star transforms and button objects that this call
        // assigns.
        InitGameObject(transform);
        // Reports leaving the level and entering settlement before the stars are evaluated. Back
        // and Again1 report the exit from settlement later.
        CInstance<GameManager>.GetInstance().SDKExitLevel();
        CInstance<GameManager>.GetInstance().SDKToSetlement();
        Init();
        // The assignment stores the result of guide 6 in IsGuideOne. Guide 20 is tried only when
        // guide 6 does not begin.
        if ((GameTools.IsGuideOne = GuideManager.GetInstance().BeginGuide(6)) == false)
        {
            GameTools.IsGuideTwo = GuideManager.GetInstance().BeginGuide(20);
        }
    }

    /// <summary>
    /// Starts the star animation at row index 0 and starts both number count-ups. It sets
    /// IsCanMove, then hides the first child of Panel_Main, found two levels above this panel's
    /// parent.
    /// </summary>
    public void OnAnimationOver()
    {
        print("animationOver");
        StartCoroutine(StarEffect(0));
        Show();
        IsCanMove = true;
        transform.parent.parent.FindChild("Panel_Main").GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// 赋值所有物体.
    /// </summary>
    /// <param name="myTran">My tran.</param>
    private void InitGameObject(Transform myTran)
    {
        // The paths are fixed prefab paths. A renamed child makes FindChild return null, and the
        // later GetComponent or gameObject access then throws.
        Star1 = myTran.FindChild("FinishFrame/Goal/star1");
        Star2 = myTran.FindChild("FinishFrame/Goal/star2");
        Star3 = myTran.FindChild("FinishFrame/Goal/star3");

        Lab_Num = myTran.FindChild("FinishFrame/Fraction/Lab_Num").GetComponent<UILabel>();
        Lab_goldNum = myTran.FindChild("FinishFrame/Fraction/Lab_goldNum").GetComponent<UILabel>();

        Btn_Back = myTran.FindChild("FinishFrame/BOT/Btn_Back/Btn_Back").gameObject;
        Again = myTran.FindChild("FinishFrame/BOT/Btn_Next").gameObject;
    }

    /// <summary>
    /// 初始化.
    /// </summary>
    private void Init()
    {
        // InitStarData must run first. It fills the IsOk flags and the GameData progress that the
        // rest of the panel shows.
        InitStarData();
        InitStar();
        EventTriggerListener.Get(Btn_Back).onClick = ClickBack;
        EventTriggerListener.Get(Again).onClick = ClickAgain;
    }
    /// <summary>
    /// 初始化关卡数据.
    /// </summary>
    private void InitStarData()
    {
        // Fires any listeners on the battle field manager's star event before the requirements are
        // checked.
        if (CInstance<BattleFieldManager>.GetInstance().ChangeStarStateEvent != null)
        {
            CInstance<BattleFieldManager>.GetInstance().ChangeStarStateEvent();
        }
        int gradeNum = CInstance<DataManager>.GetInstance().SceneID - 201;
        MapData mapData = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);
        //本地数据 当前关卡获得的星星
        int level = GameData.GetInstance().GetChooseLevelHaveStarNum();

        // Each of the three requirements is a pair: a type id that picks a check in CheckByBattle,
        // and a threshold number for that check.
        int type1 = mapData.requireType1;
        int typeNum1 = mapData.requireTypeNum1;
        int type2 = mapData.requireType2;
        int typeNum2 = mapData.requireTypeNum2;
        int type3 = mapData.requireType3;
        int typeNum3 = mapData.requireTypeNum3;

        int sum = 0;

        // Each Check call sets one row's flag and adds 1 to sum when that row passes, so sum ends
        // between 0 and 3.
        Check(0, type1, ref sum, typeNum1);
        Check(1, type2, ref sum, typeNum2);
        Check(2, type3, ref sum, typeNum3);

        print(level);
        // The level counts as full-star only when all three requirements pass in this run.
        if (sum == 3)
        {
            GameData.GetInstance().IsFullStarOver = true;
        }
        else
        {
            GameData.GetInstance().IsFullStarOver = false;

        }

        // Only the improvement over the stars already saved for this level is added to the title
        // total. For example, 1 saved star and 3 earned now gives AddTitleStar(2). Earning 1 when
        // 3 are saved adds nothing.
        if (sum > level)
        {
            GameData.GetInstance().AddTitleStar((sum - level));
            print((sum - level));
        }

        // Level completion depends only on the first requirement. When ChooseLevelId + 1 equals
        // the number of levels in the grade, this is the last level, so it returns before opening
        // a next level.
        if (IsOkOne)
        {
            GameData.GetInstance().SetLevelOver();
            if (GameData.GetInstance().ChooseLevelId + 1 == GameData.GetInstance().GetGradeHaveLevels())
            {
                return;
            }
            GameData.GetInstance().SetLevelIsOpen();
            


        }
    }
    /// <summary>
    /// 设置五大星星特效.
    /// </summary>
    /// <param name="starId">Star identifier.</param>
    /// <param name="checkId">Check identifier.</param>
    /// <param name="okNum">Ok number.</param>
    /// <param name="maxNum">Max number.</param>
    void Check(int starId, int checkId, ref int okNum, int maxNum)
    {
        // Maps star row 0, 1 and 2 to IsOkOne, IsOkTwo and IsOkThree. Any other starId changes
        // nothing.
        switch (starId)
        {
            case 0:
                CheckByBattle(checkId, ref IsOkOne, ref okNum, maxNum);
                break;
            case 1:
                CheckByBattle(checkId, ref IsOkTwo, ref okNum, maxNum);
                break;
            case 2:
                CheckByBattle(checkId, ref IsOkThree, ref okNum, maxNum);
                break;
        }
    }

    /// <summary>
    /// 初始化星星显示文本.
    /// </summary>
    void InitStar()
    {
        // Hides the in-battle star panel before the result rows are filled.
        UIBattleFieldMain.StarMsc.SetActive(false);
        int gradeId = CInstance<DataManager>.GetInstance().SceneID - 201;
        MapData mapData = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);

        Dictionary<string, Dictionary<string, string>> unlock = LocalData.GetTable("unlock");

        int type1 = mapData.requireType1;
        int typeNum1 = mapData.requireTypeNum1;
        int type2 = mapData.requireType2;
        int typeNum2 = mapData.requireTypeNum2;
        int type3 = mapData.requireType3;
        int typeNum3 = mapData.requireTypeNum3;

        // The unlock table is keyed by the requirement type as a string. Each "X" in its
        // conditionHint is replaced by the threshold: a hint containing "X" with typeNum1 = 3
        // shows "3" in that place. A type missing from the table makes the dictionary indexer
        // throw KeyNotFoundException.
        string result1 = unlock[type1.ToString()]["conditionHint"].Replace("X", typeNum1.ToString());
        string result2 = unlock[type2.ToString()]["conditionHint"].Replace("X", typeNum2.ToString());
        string result3 = unlock[type3.ToString()]["conditionHint"].Replace("X", typeNum3.ToString());

        string temp1 = unlock[type1.ToString()]["showNum"];
        string temp2 = unlock[type2.ToString()]["showNum"];
        string temp3 = unlock[type3.ToString()]["showNum"];

        // The hint text goes into the second child of each star row. StarEffect animates the first
        // child.
        Star1.GetChild(1).GetComponent<UILabel>().text = result1;
        Star2.GetChild(1).GetComponent<UILabel>().text = result2;
        Star3.GetChild(1).GetComponent<UILabel>().text = result3;
    }

    /// <summary>
    /// 设置UI星星状态.
    /// </summary>
    /// <param name="isOk">If set to <c>true</c> is ok.</param>
    void SetStar1(bool isOk)
    {
        SetStar(Star1, isOk);
    }

    void SetStar2(bool isOk)
    {
        SetStar(Star2, isOk);
    }

    void SetStar3(bool isOk)
    {
        SetStar(Star3, isOk);
    }

    void SetStar(Transform star, bool isOk)
    {
        print("isOk :" + isOk);
        if (isOk)
        {
        }
    }

    /// <summary>
    /// 检查通过的星数.
    /// </summary>
    /// <param name="checkId">Check identifier.</param>
    /// <param name="isOk">If set to <c>true</c> is ok.</param>
    void CheckByBattle(int checkId, ref bool isOk, ref int sumOk, int maxNum)
    {
        // Types 0 and 2 are plain yes-or-no checks. Types 1 and 3 add a time limit in minutes.
        // Types 4 to 6 compare a count with the threshold. On failure the method returns early
        // without touching sumOk.
        switch (checkId)
        {
            case 0:
                // Type 0 passes when the boss was killed, with no time condition.
                isOk = CInstance<BattleFieldManager>.GetInstance().GetClearingData().KillTheBoss;
                if (isOk)
                {
                    sumOk++;
                }
                print(sumOk);
                break;
            case 1:
                print((int)(CInstance<BattleFieldManager>.GetInstance().GetClearingData().KillTheBossTime));
                // The threshold is in minutes, and the boss time is truncated to whole seconds.
                // For example, maxNum = 2 allows up to 120 seconds, so 120.9 passes as 120. The
                // boss must also have been killed, so a time alone does not pass.
                if ((int)(CInstance<BattleFieldManager>.GetInstance().GetClearingData().KillTheBossTime) <= maxNum * 60 && CInstance<BattleFieldManager>.GetInstance().GetClearingData().KillTheBoss == true)
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                    return;
                }
                if (isOk)
                {
                    sumOk++;
                }
                print(sumOk);
                break;
            case 2:
                // Type 2 passes when the arrive flag is set in the clearing data.
                isOk = CInstance<BattleFieldManager>.GetInstance().GetClearingData().isArrive;
                if (isOk)
                {
                    sumOk++;
                }
                print(sumOk);
                break;
            case 3:
                print((int)(CInstance<BattleFieldManager>.GetInstance().GetClearingData().ArriveTime));
                // The same minute limit as type 1, applied to ArriveTime, and it requires isArrive
                // as well.
                if (((int)CInstance<BattleFieldManager>.GetInstance().GetClearingData().ArriveTime) <= maxNum * 60 && CInstance<BattleFieldManager>.GetInstance().GetClearingData().isArrive == true)
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                    return;
                }
                if (isOk)
                {
                    sumOk++;
                }
                print(sumOk);
                break;
            case 4:
                // Type 4 passes when the monster kill count reaches the threshold. Types 5 and 6
                // do the same for score and ruby count.
                if (CInstance<BattleFieldManager>.GetInstance().GetClearingData().KillMonsterCount >= maxNum)
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                    return;
                }
                if (isOk)
                {
                    sumOk++;
                }
                print(sumOk);
                break;
            case 5:
                if (CInstance<BattleFieldManager>.GetInstance().GetClearingData().Score >= maxNum)
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                    return;
                }
                if (isOk)
                {
                    sumOk++;
                }
                print(sumOk);
                break;
            case 6:
                if (CInstance<BattleFieldManager>.GetInstance().GetClearingData().RubyCount >= maxNum)
                {
                    isOk = true;
                }
                else
                {
                    isOk = false;
                    return;
                }
                if (isOk)
                {
                    sumOk++;
                }
                print(sumOk);
                break;
        }
    }
    /// <summary>
    /// 战斗结果 分数 金币显示.
    /// </summary>
    void Show()
    {
        // The third argument of NumRotate sets how fast the count speeds up. Score multiplies its
        // step by 10 at each power of ten, and gold multiplies it by 5.
        StartCoroutine(NumRotate(CInstance<BattleFieldManager>.GetInstance().ClearingData.Score, Lab_Num, 10));
        StartCoroutine(NumRotate(CInstance<BattleFieldManager>.GetInstance().ClearingData.RewardGold, Lab_goldNum, 5));
    }

    /// <summary>
    /// 点击返回地图.
    /// </summary>
    /// <param name="button">Button.</param>
    public void ClickBack(GameObject button)
    {
        GameLog.Log("ClickBtn_Back");
        // The panel is only hidden here. It is destroyed later in Back, after the callback chain
        // has finished.
        gameObject.SetActive(false);
        // Only a GetPersonal(7) result of 2 can lead to the 300013 gif offer. The offer's first
        // callback grants the map reward and then continues, and its second callback continues
        // with no reward. Any other result goes straight to GuideBack.
        CInstance<GameManager>.GetInstance().GetPersonal(7, new VoidDelegateInt((presonelId) =>
        {
            if (presonelId == 2)
            {
                if (GameData.GetInstance().IsGuide == true)
                {
                    // While the guide is active, a GetPersonal(19) result of 1 skips the gif
                    // offer. Any other result shows the same offer as outside the guide.
                    CInstance<GameManager>.GetInstance().GetPersonal(19, new VoidDelegateInt((id) =>
                    {
                        if (id == 1)
                        {
                            GuideBack();
                        }
                        else
                        {
                            CInstance<GameManager>.GetInstance().OpenFreeUIGif(300013, () =>
                            {
                                GetReward();
                                GuideBack();
                            },
                            () =>
                            {
                                GuideBack();
                            }, null);
                        }
                    }));
                }
                else
                {
                    CInstance<GameManager>.GetInstance().OpenFreeUIGif(300013, () =>
                    {
                        GetReward();
                        GuideBack();
                    },
                    () =>
                    {
                        GuideBack();
                    }, null);
                }
            }
            else
            {
                GuideBack();
            }
        }
                ));
    }

    private void GuideBack()
    {
        // A GetPersonal(6) result of 3 returns at once. Any other result first shows the role or
        // car gif, and Back runs from its callback.
        CInstance<GameManager>.GetInstance().GetPersonal(6, new VoidDelegateInt((id) =>
        {
            if (id == 3)
            {
                Back();
            }
            else
            {
                CInstance<GameManager>.GetInstance().OpenRoldOrCarGif(() =>
                {
                    Back();

                }, false);
            }
        }));
    }


    private void Back()
    {
        GameLog.Log("ClickBtn_Back");
        Destroy(gameObject);
        // The exit-fight state is queued with a JSON payload whose name field is "None".
        JsonData j = new JsonData();
        j["name"] = "None";
        CInstance<GameManager>.GetInstance().SDKExitSetlement();
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateExitFight, j);
    }

    /// <summary>
    /// 点击继续挑战此关卡.
    /// </summary>
    /// <param name="button">Button.</param>
    public void ClickAgain(GameObject button)
    {
        GameLog.Log("ClickAgain");
        gameObject.SetActive(false);
        // Same gating as ClickBack, except that while the guide is active the gif offer is skipped
        // completely, not checked with GetPersonal(19).
        CInstance<GameManager>.GetInstance().GetPersonal(7, new VoidDelegateInt((presonelId) =>
        {
            if (presonelId == 2)
            {
                if (GameData.GetInstance().IsGuide == true)
                {
                    GuideAgain();
                }
                else
                {
                    CInstance<GameManager>.GetInstance().OpenFreeUIGif(300013, () =>
                    {
                        GetReward();
                        GuideAgain();
                    },
                    () =>
                    {

                        GuideAgain();
                    }, null);
                }
            }
            else
            {
                GuideAgain();
            }
        }
                ));
    }

    private void GuideAgain()
    {
        // Same branching as GuideBack. A result of 3 replays at once, and any other result runs
        // Again1 only after the role or car gif's callback.
        CInstance<GameManager>.GetInstance().GetPersonal(6, new VoidDelegateInt((id) =>
        {
            if (id == 3)
            {
                Again1();
            }
            else
            {
                CInstance<GameManager>.GetInstance().OpenRoldOrCarGif(() =>
                {
                    Again1();

                }, false);

            }
        }));


    }

    private void Again1()
    {
        GameLog.Log("ClickAgain");
        Destroy(gameObject);
        CInstance<GameManager>.GetInstance().SDKExitSetlement();
        // Queues the battle state with no payload, which replays from this results panel.
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateBattle);
    }

    private void GetReward()
    {
        MapData map = CInstance<DataManager>.GetInstance().read.GetMapDataById(CInstance<DataManager>.GetInstance().SceneID);

        // Reward good id 10001 goes to AddMoney. Every other id is added with AddGold.
        if (map.rewardGoodId == 10001)
        {
            GameData.GetInstance().AddMoney(map.rewardGoodNum);
        }
        else
        {
            GameData.GetInstance().AddGold(map.rewardGoodNum);

        }
    }



    /// <summary>
    /// 星星出场的动画.
    /// </summary>
    /// <returns>The effect.</returns>
    /// <param name="num">Number.</param>
    IEnumerator StarEffect(int num)
    {
        // Handles one star row per coroutine. A row whose flag is false is skipped by starting a
        // new coroutine for the next index. When index 3 is reached the chain stops.
        Transform star = null;
        if (num == 0)
        {
            if (!IsOkOne)
            {
                num++;
                StartCoroutine(StarEffect(num));
                yield break;
            }
            star = Star1.GetChild(0);
        }

        if (num == 1)
        {
            if (!IsOkTwo)
            {
                num++;
                StartCoroutine(StarEffect(num));
                yield break;
            }
            star = Star2.GetChild(0);
        }

        if (num == 2)
        {
            if (!IsOkThree)
            {
                num++;
                StartCoroutine(StarEffect(num));
                yield break;
            }
            star = Star3.GetChild(0);
        }

        if (num == 3)
        {
            yield break;
        }
        // Waits a short delay before each passed star appears, so the stars enter one after
        // another.
        yield return new WaitForSeconds(0.2f);
        float speed = 3f;
        star.gameObject.SetActive(true);
        // The star starts at 16 times its size and shrinks by a fixed 3 on each axis every frame:
        // 16, 13, 10, 7, 4, 1. It is clamped to 1 on the fifth frame.
        star.localScale = Vector3.one * 16;
        Vector3 cut = new Vector3(speed, speed, speed);

        while (true)
        {
            speed += 0.4f;
            star.localScale -= cut;

            // After the star is clamped to normal size, the coroutine starts the next index and
            // ends itself.
            if (star.localScale.x <= 1)
            {
                star.localScale = Vector3.one;
                num++;
                StartCoroutine(StarEffect(num));
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// 数字渐变动画.
    /// </summary>
    /// <returns>The rotate.</returns>
    /// <param name="num">Number.</param>
    /// <param name="label">Label.</param>
    /// <param name="speed">Speed.</param>
    IEnumerator NumRotate(int num, UILabel label, int speed)
    {

        // Keeps the target value, because num is divided down in the digit-counting loop below.
        int last = num;

        int len = 0;
        while ((num / 10f) > 1)
        {
            num /= 10;
            len++;
        }

        // The count starts at 1 per frame and the step is multiplied by speed each time cache
        // reaches the next power of ten. With a target of 250 and speed 10: steps of 1 up to 10,
        // steps of 10 up to 100, then steps of 100 to 300. It then stops and shows exactly 250.
        int tag = 10;
        int cache = 0;
        int speedSum = 1;
        while (true)
        {

            cache += speedSum;
            label.text = cache.ToString();

            if (cache / tag >= 1)
            {
                len--;
                tag *= 10;
                speedSum *= speed;
            }

            // The last step can overshoot, so the label is set to the exact target before the loop
            // ends.
            if (cache >= last)
            {
                label.text = last.ToString();
                break;
            }
            yield return null;
        }
    }
}
