/*
 * Runs a daily task panel in which every enable refreshes the login day and daily tasks, lights up
 * to five stars, sets up the extra-reward button, updates the main menu's indicator and fills the
 * task rows. Rows are cloned from the grid's first child the first time and reused in order after
 * that. Clicking a row's button grants that task's reward, marks it finished, redraws the rows and
 * adds a star. Once five stars are lit, ClickSure can claim the extra reward once. All shared
 * state lives in the TaskData of the GameData singleton.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UITask : BaseMonoBehaviour
{
    #region 定义
    /// <summary>
    /// Labels[1] must hold integer text: zero selects endless mode and any other value selects
    /// level mode, and non-numeric text makes int.Parse throw.
    /// </summary>
    public UILabel[] Labels;
    List<string> Days = new List<string>();
    List<string> Succes = new List<string>();
    bool IsFirst = true;                  // 判断是否是第一次打开任务界面
    Dictionary<string, Dictionary<string, string>> TaskTable;            // 当天任务数据

    public GameObject Close;
    public GameObject Sure;              // 领取按钮
    public GameObject Grid;              // 任务格子
    public GameObject Gridsure;          // 连续任务格子
    public UILabel Des;                  // 文字描述
    private UIMainMenu MainMenu;                // 主界面

    /// <summary>
    /// Stays true until the first InitTask call clones the rows; later calls only overwrite the
    /// rows that already exist.
    /// </summary>
    private bool IsFirstTask = true;
    private bool IsGetOther = false;        // 判断是否领取额外的物品  

    #endregion

    #region 点击成功或失败

    private void ClickSucess(GameObject button)
    {
        print("success");
        GameData.GetInstance().TaskData.IsPlayLevel = int.Parse(Labels[1].text) == 0 ? false : true;
        GameData.GetInstance().TaskData.BeginPlay(GameData.GetInstance().TaskData.IsPlayLevel);
        if (GameData.GetInstance().TaskData.IsPlayLevel)
        {
            GameData.GetInstance().TaskData.LevelPlaySucces();
        }
    }

    private void ClickFail(GameObject button)
    {
        print("fail");
        // The mode is chosen as in ClickSucess, but a failure reports to LevelFail or to
        // EndLessFail.
        GameData.GetInstance().TaskData.IsPlayLevel = int.Parse(Labels[1].text) == 0 ? false : true;
        GameData.GetInstance().TaskData.BeginPlay(GameData.GetInstance().TaskData.IsPlayLevel);
        if (GameData.GetInstance().TaskData.IsPlayLevel)
        {
            GameData.GetInstance().TaskData.LevelFail();
        }
        else {
            GameData.GetInstance().TaskData.EndLessFail();
        }
    }

    #endregion

    #region init

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so the child lookups and the cached parent menu
    /// are ready when OnEnable uses Sure, Gridsure and Grid; AddListen must come after
    /// InitGameObject because it binds to the objects found there.
    /// </summary>
    void Awake()
    {
        InitGameObject(transform);
        Init();
        AddListen();
    }

    /// <summary>
    /// RefreshTask is called before the star, reward and row setup so that they all read the
    /// refreshed task data; the 60 fps rate is set back to 30 in ClickClose.
    /// </summary>
    void OnEnable()
    {
        Application.targetFrameRate = 60;
        SetLoginDay();                // 签到相关的
        GameData.GetInstance().TaskData.RefreshTask();
        InitStar();///设置五个小星星
        SetOtherGood();
        CheckHavePoint();
        InitTask();
    }

    private void CheckHavePoint()
    {
        // The main menu's indicator is shown exactly when DayTaskOKNum is nonzero.
        transform.parent.GetComponent<UIMainMenu>().HaveDayTaskOk(GameData.GetInstance().DayTaskOKNum == 0 ? false : true);
    }

    private void SetLoginDay()
    {
        GameData.GetInstance().LoginDayIsChange();
    }

    private void Init()
    {
        MainMenu = transform.parent.GetComponent<UIMainMenu>();
        TaskManager.ClickBegin = MainMenu.ClickBegin;
        // The handler is detached in OnDestroy, which keeps the static event from calling a
        // destroyed panel.
        GameTools.MoneyChangEvent += ShowMoney;
    }

    private void InitTask()
    {
        Debug.Log("DataTaskOkNum :" + GameData.GetInstance().DayTaskOKNum);
        TaskManager.GetInstance().SortDataTask();        // 重新排序数据任务，需要的放到最上面
        // After the first call, SetTask expects the grid to already hold one child per entry in
        // DayTasks.
        if (IsFirstTask)
        {
            IsFirstTask = false;
            AddAndSetTask(Grid.transform, GameData.GetInstance().TaskData.DayTasks);
        }
        else
        {
            SetTask(Grid.transform, GameData.GetInstance().TaskData.DayTasks);
        }
    }

    /// <summary>
    /// 实例化物体
    /// </summary>
    /// <param name="datas"></param>
    private void AddAndSetTask(Transform father, Dictionary<int, BaseTask> datas)
    {
        // The grid's existing child acts as the template. The first dictionary entry is held back
        // in tempKey and written into the template after the loop, and each later entry fills a
        // new AddItem copy. Example: keys 7, 3, 9 give two copies filled with 3 and 9, then the
        // template filled with 7. If the dictionary is empty, tempKey stays -1 and the lookup at
        // the end throws.
        GameObject o = father.GetChild(0).gameObject;
        print(datas.Count);

        bool isFirst = true;     // 是否为第一个
        int tempKey = -1;
        foreach (var item in datas)
        {
            if (isFirst)
            {
                tempKey = item.Key;
                isFirst = false;
            }
            else
            {
                var go = AddItem(father, o);
                GameData.GetInstance().TaskData.SetTaskItem(go.transform, item.Value);
                // ClickTaskOK parses this button's name as a DayTasks key, so the row setup must
                // leave the button named with its task id.
                var ok = go.transform.FindChild("item").GetChild(1).gameObject;
                EventTriggerListener.Get(ok).onClick = ClickTaskOK;

            }
        }
        GameData.GetInstance().TaskData.SetTaskItem(o.transform, datas[tempKey]);
        var myOK = o.transform.FindChild("item").GetChild(1).gameObject;
        EventTriggerListener.Get(myOK).onClick = ClickTaskOK;
    }

    private void SetTask(Transform father, Dictionary<int, BaseTask> datas)
    {
        int i = 0;
        foreach (var item in datas)
        {
            // The i-th child receives the i-th entry in the dictionary's enumeration order.
            GameObject go = father.GetChild(i++).gameObject;
            GameData.GetInstance().TaskData.SetTaskItem(go.transform, item.Value);
        }
    }




    private void InitGameObject(Transform myTran)
    {
        // Transform.FindChild returns null for a path that does not exist, so a renamed child
        // makes .gameObject throw here.
        Close = myTran.FindChild("pic_bg/top/close").gameObject;
        Sure = myTran.FindChild("pic_bg/task/sure/pic_gold").gameObject;
        Grid = myTran.FindChild("pic_bg/task/ScrollView/grid").gameObject;
        Gridsure = myTran.FindChild("pic_bg/task/sure/gridsure").gameObject;
        Des = myTran.FindChild("pic_bg/task/des").GetComponent<UILabel>();
    }

    private void AddListen()
    {
        EventTriggerListener.Get(Close).onClick = ClickClose;
        EventTriggerListener.Get(Sure).onClick = ClickSure;
    }


    #endregion

    #region  点击事件执行

    /// <summary>
    /// 相关点击处理，关闭
    /// </summary>
    /// <param name="button"></param>
    public void ClickClose(GameObject button)
    {
        // The save happens only when GameTools.IsCanSave allows it.
        if (GameTools.IsCanSave)
        {
            GameData.GetInstance().SaveAll();
        }
        GameLog.Log("ClickClose");
        Application.targetFrameRate = 30;
        GameTools.IsMainVeiw = true;
        UIMainMenu.OpenMode();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击领取额外的物品
    /// </summary>
    /// <param name="button"></param>
    public void ClickSure(GameObject button)
    {
        GameLog.Log("ClickSure");
        // The first guard blocks a second claim. The second blocks a claim before AddStar has set
        // IsCanGetOther at five stars. IsGetOther is set before the reward is granted, so repeated
        // clicks return early.
        if (GameData.GetInstance().TaskData.IsGetOther == 1)
        {
            return;
        }
        if (GameData.GetInstance().TaskData.IsCanGetOther == 0)
        {
            return;
        }
        GameData.GetInstance().TaskData.IsGetOther = 1;

        Sure.SetActive(false);
        Sure.transform.parent.FindChild("over").gameObject.SetActive(true);

        // This is the same reward row of the Task table that SetOtherGood displays on the button.
        int tempGoodId = int.Parse((LocalData.GetValue("Task", "100", "goodID")));
        int tempMoneyCount = int.Parse((LocalData.GetValue("Task", "100", "moneyCount")));

        GameData.GetInstance().TaskData.GetTaskGood(tempGoodId, tempMoneyCount, "任务完成");
    }

    /// <summary>
    /// 点击任务完成按钮
    /// </summary>
    /// <param name="go"></param>
    public void ClickTaskOK(GameObject go)
    {
        // go.name must parse as an int and be a key of DayTasks, or this throws.
        int taskId = int.Parse(go.name);
        BaseTask task = GameData.GetInstance().TaskData.DayTasks[taskId];
        task.isOver = 1;
        GameData.GetInstance().TaskData.OverTasks[task.taskId] = 1;          // 记录完成的任务，避免在不刷新完成的任务中出现该任务

        GameData.GetInstance().TaskData.GetTaskGood(task.goodId, task.goodNum, "任务完成");
        //feedback to player
        Transform father = go.transform.parent;
        // The pressed button is hidden and its sibling "over" marker is shown in its place.
        go.SetActive(false);
        father.FindChild("over").gameObject.SetActive(true);
        GameData.GetInstance().TaskData.CutDayTaskOKNum();
        CheckHavePoint();
        // IsFirstTask is already false here, so InitTask re-sorts the data and rewrites the
        // existing rows through SetTask.
        InitTask();
        AddStar();
    }

    private void GetGood(int id)
    {

    }

    private void InitStar()
    {
        int tempSum = GameData.GetInstance().TaskData.SumOverDayTask;
        // With SumOverDayTask at 3, stars 0 to 2 are lit and stars 3 and 4 are cleared; any value
        // of 5 or more lights all five.
        for (int i = 0; i < 5; i++)
        {
            if (i < tempSum)
            {
                Gridsure.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                Gridsure.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    private void SetOtherGood()
    {
        int tempGoodId = int.Parse((LocalData.GetValue("Task", "100", "goodID")));
        int tempMoneyCount = int.Parse((LocalData.GetValue("Task", "100", "moneyCount")));
        // The item id picks the table, and that table's "img" column gives the sprite name shown
        // on the button.
        string tableName = GameData.GetInstance().TaskData.GetTableNameById(tempGoodId);
        string tempImg = LocalData.GetValue(tableName, tempGoodId.ToString(), "img");
        Sure.GetComponent<UISprite>().spriteName = tempImg;
        Sure.transform.FindChild("num").GetComponent<UILabel>().text = tempMoneyCount.ToString();

        // Once the reward is claimed, the button stays hidden and "over" is shown, matching the
        // state ClickSure leaves.
        Sure.SetActive(GameData.GetInstance().TaskData.IsGetOther == 1 ? false : true);
        Sure.transform.parent.FindChild("over").gameObject.SetActive(GameData.GetInstance().TaskData.IsGetOther == 1 ? true : false);
    }

    /// <summary>
    /// 加一个星
    /// </summary>
    private void AddStar()
    {
        print(GameData.GetInstance().TaskData.SumOverDayTask);
        // The star at the current count is lit, then the count is incremented. For example, a
        // count of 4 lights child 4 and becomes 5, and that value enables the extra reward.
        Gridsure.transform.GetChild(GameData.GetInstance().TaskData.SumOverDayTask++).GetChild(0).gameObject.SetActive(true);
        if (GameData.GetInstance().TaskData.SumOverDayTask == 5)
        {
            GameData.GetInstance().TaskData.IsCanGetOther = 1;
        }
    }



    void ShowMoney()
    {
        // The counters live on the main menu instance that sits beside this panel under the same
        // parent.
        transform.parent.FindChild("UI-Main_new(Clone)/top/pic_gold/Lab_number").GetComponent<UILabel>().text = GameData.GetInstance().GetMoney().ToString();
        transform.parent.FindChild("UI-Main_new(Clone)/top/pic_gem/Lab_number").GetComponent<UILabel>().text = GameData.GetInstance().GetGold().ToString();
    }


    #endregion

    void OnDestroy()
    {
        GameTools.MoneyChangEvent -= ShowMoney;
    }

}
