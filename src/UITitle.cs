/*
 * Shows the career title levels from the local titleLV table. Start finds the grid and close
 * button and builds one row per table entry by reusing the first grid child and cloning it for the
 * rest. It marks the player's current title level with a choose frame. The grid is repositioned
 * once through EndFrame and then disabled. Closing only deactivates the menu, so Start does not
 * run again, while OnEnable does run on each reopen.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 生涯系统菜单 .
/// </summary>
public class UITitle : BaseMonoBehaviour
{
    /** 生涯列表 **/
    public GameObject Grid;

    /** 生涯等级 **/
    public GameObject Choose;

    /** 关闭按钮 **/
    public GameObject Btn_close;

    // Use this for initialization
    void Start()
    {
        Grid = transform.FindChild("pic_bg/Achievebar/ScrollView/grid").gameObject;

        Btn_close = transform.FindChild("pic_bg/top/btn_close").gameObject;

        EventTriggerListener.Get(Btn_close).onClick = ClickBack;

        AddItems();
    }

    void OnEnable()
    {
        // Sets the frame rate to 60 every time the menu becomes active.
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// 初始化显示内容
    /// </summary>
    public void InitTitle()
    {
        int starIndex = GameData.GetInstance().GetTitleStarNum; //获得星星数量

        int levelIndex = GameData.GetInstance().GetTitleLevel(); //获得称号等级

        Dictionary<string, string> level = LocalData.GetTableLine("titleLV", levelIndex.ToString());

        string img = level["img"];  //获取图片

        string name = level["name"]; //获取名字

        int levleStar = int.Parse(level["needStarNum"]); //需要获得的星星数量

        // Progress is the title stars divided by the current level's requirement. For example, 30
        // of 60 gives 0.5.
        float sliderNum = (float)starIndex / (float)levleStar;  //程度

        string starNum = starIndex + "/" + levleStar;  //分子 分母

        string scoreAdd = level["scoreAdd"] + "%"; //分数加成

        string goldAdd = level["goldAdd"] + "%"; //金币加成

    }

    /// <summary>
    /// 添加生涯等级列表 .
    /// </summary>
    void AddItems()
    {
        Dictionary<string, Dictionary<string, string>> table = LocalData.GetTable("titleLV");

        GameObject mouduleItem = Grid.transform.GetChild(0).gameObject;

        int level = GameData.GetInstance().GetTitleLevel();
        for (int i = 0; i < table.Count; i++)
        {
            // Rows are keyed "1" to "N", so i = 0 reads row "1".
            string key = (i + 1).ToString();
            string img = table[key]["img"];

            string name = table[key]["name"];
            string needStar = "0";
            // Each row shows the needStarNum of the previous row (row "2" shows row "1"'s value),
            // and the first row shows "0".
            if (key != "1")
            {
                needStar = table[i.ToString()]["needStarNum"];
            }
            string scoreAdd = table[key]["scoreAdd"] + "%";

            string goldAdd = table[key]["goldAdd"] + "%";

            GameObject item;
            if (i == 0)
            {
                // The first row reuses the template itself. Later rows are clones added under
                // Grid.
                item = mouduleItem;
            }
            else
            {
                item = NGUITools.AddChild(Grid, mouduleItem);
            }
            SetItemSprite(item, img);
            SetItemName(item, name);
            SetStarNum(item, needStar);
            SetScoreAdd(item, scoreAdd);
            SetGoldAdd(item, goldAdd);
        }

        // Title level L highlights grid child L - 1. Level 0 highlights nothing.
        if (level >= 1)
        {
            SetChoose(Grid.transform.GetChild(level - 1).gameObject);
        }

        StartCoroutine(EndFrame(() =>
        {
            UIGrid g = Grid.GetComponent<UIGrid>();
            g.Reposition();
            // The grid is disabled after its one reposition, so it is not laid out again later.
            g.enabled = false;
        }));
    }

    /// <summary>
    /// 设置生涯三阶图片 .
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="itemSpriteName">Item sprite name.</param>
    void SetItemSprite(GameObject item, string itemSpriteName)
    {
        item.transform.FindChild("icon").GetComponent<UISprite>().spriteName = itemSpriteName;
    }

    /// <summary>
    /// 设置生涯名称 .
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="itemName">Item name.</param>
    void SetItemName(GameObject item, string itemName)
    {
        item.transform.FindChild("name").GetComponent<UILabel>().text = itemName;
    }

    /// <summary>
    /// 设置星星数量 分子 分母 .
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="num">Number.</param>
    void SetStarNum(GameObject item, string num)
    {
        item.transform.FindChild("starnum").GetComponent<UILabel>().text = num;
    }

    /// <summary>
    /// 设置常规图标集成率.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="value">Value.</param>
    void SetSlider(GameObject item, float value)
    {
        item.transform.FindChild("slider").GetComponent<UISlider>().value = value;
    }

    /// <summary>
    /// 设置分数加成
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="scoreAdd">Score add.</param>
    public void SetScoreAdd(GameObject item, string scoreAdd)
    {
         item.transform.FindChild("scoreadd").GetComponent<UILabel>().text = "分数加成: " + scoreAdd;
    }

    /// <summary>
    /// 设置金币加成.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="goldAdd">Gold add.</param>
    public void SetGoldAdd(GameObject item, string goldAdd)
    {
        item.transform.FindChild("goldadd").GetComponent<UILabel>().text = "金币加成: " + goldAdd;

    }

    /// <summary>
    /// 设置当前等级外框标志.
    /// </summary>
    /// <param name="item">Item.</param>
    public void SetChoose(GameObject item)
    {
        // Only one frame shows at a time. The previous item's choose child is hidden before the
        // new one is shown and stored.
        if (Choose)
        {
            Choose.transform.FindChild("choose").gameObject.SetActive(false);
        }
        item.transform.FindChild("choose").gameObject.SetActive(true);
        Choose = item;
    }
    /// <summary>
    /// 点击返回按钮
    /// </summary>
    /// <param name="backButton">Back button.</param>
    public void ClickBack(GameObject backButton)
    {
        // Only deactivates the menu, so its built rows are kept for the next time it is shown.
        gameObject.SetActive(false);

    }
    
}
