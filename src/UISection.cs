/*
 * Builds the chapter selection list from the local Grade table. Start clones the first grid child
 * once for each further table row and fills each item with its name, fame text, picture, lock
 * state and star count. It then shows the total title stars and schedules the chapter guides.
 * Clicking an item checks the required stars, unless all grades are set to open, then stores the
 * chosen grade and opens the map screen. Closing destroys the list and shows Panel_Main's first
 * child again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISection : MonoBehaviour
{
    public Transform Grid;
    Dictionary<string, Dictionary<string, string>> Table;
    bool[] IsOpens;

    void Start()
    {
        Grid = transform.FindChild("Scroll/grid");
        Table = LocalData.GetTable("Grade");
        EventTriggerListener.Get(transform.FindChild("Top/back/back").gameObject).onClick = ClickClose;
        AddItem();
        SetGradeStar();
        AddGuide();
    }

    void AddGuide()
    {
        // Each guide step waits one more frame. Nothing starts until guide 7 is over. Guide 8 is
        // then tried, and only if it does not begin is guide 15 tried a frame later.
        AssetTool.Instance.WaitFrame(() =>
        {
            if (!GameData.GetInstance().GetGuideIsOver(7))
            {
                return;
            }
            AssetTool.Instance.WaitFrame(() =>
            {
                if (!GuideManager.GetInstance().BeginGuide(8))
                {
                    AssetTool.Instance.WaitFrame(() =>
                    {
                        GuideManager.GetInstance().BeginGuide(15);
                    });
                }
            });
        });
    }

    void AddItem()
    {
        // The table must have at least one row, because items[0] is taken from the existing first
        // grid child, which serves as the template for the clones.
        IsOpens = new bool[Table.Count];
        Transform[] items = new Transform[Table.Count];
        items[0] = Grid.GetChild(0);

        UIGrid UIgrid = Grid.GetComponent<UIGrid>();
        for (int i = 1; i < Table.Count; i++)
        {
            // Table.Count - 1 copies of the template are added, then the grid is repositioned once
            // after all of them exist.
            items[i] = NGUITools.AddChild(Grid.gameObject, items[0].gameObject).transform;
        }
        UIgrid.Reposition();

        for (int i = 0; i < Table.Count; i++)
        {
            IsOpens[i] = GameData.GetInstance().GetGradeIsOpen(i);

            // Table rows are keyed "1" to "N", while items and grade indices are 0-based. Row i +
            // 1 therefore fills item i.
            Dictionary<string, string> values = Table[(i + 1).ToString()];
            // The item name holds its 0-based index, which ClickItem parses back with int.Parse.
            items[i].name = i.ToString();
            SetName(items[i], i);
            SetMsc(items[i], values["Fame"]);
            SetImage(items[i], values["Picture"]);
            SetLock(items[i], IsOpens[i]);
            // The maximum stars per chapter are the level count times 3. For example, 10 levels
            // show x/30.
            SetStarNum(items[i], GameData.GetInstance().GetGradeHaveLevels() * 3, GameData.GetInstance().GetGradeHaveStarNum(i));

            EventTriggerListener.Get(items[i].gameObject).onClick = ClickItem;
        }
    }

    void SetName(Transform item, int index)
    {
        // GameTools.StrNum is indexed by the chapter index, so it needs an entry for every table
        // row.
        item.FindChild("name").GetComponent<UILabel>().text = "第" + GameTools.StrNum[index] + "章";
    }
    void SetMsc(Transform item, string str)
    {
        item.FindChild("fame").GetComponent<UILabel>().text = str;
    }

    void SetImage(Transform item, string spriteName)
    {
        item.FindChild("image").GetComponent<UISprite>().spriteName = spriteName;
    }

    void SetLock(Transform item, bool isOpen)
    {
        print(isOpen);
        item.FindChild("lock").gameObject.SetActive(!isOpen);
    }
    void SetStarNum(Transform item, int maxNum, int num)
    {
        item.FindChild("starnum").GetComponent<UILabel>().text = num + "/" + maxNum;
    }

    void SetGradeStar()
    {
        transform.FindChild("Top/Allstar/label").GetComponent<UILabel>().text = GameData.GetInstance().GetTitleStarNum + "/" + GameData.GetInstance().MaxStar;
    }

    void ClickItem(GameObject item)
    {

        print("clickItem");
        int index = int.Parse(item.name);
        // The star gate is skipped when IsOpenAllGrade is set. Otherwise a chapter whose star
        // requirement exceeds the current title total shows a dialog state and stays on this list.
        if (!GameSetting.Instance.IsOpenAllGrade)
        {
            if (GameData.GetInstance().GetTitleStarNum < GameData.GetInstance().GetGradeNeedStarNum(index))
            {
                LitJson.JsonData j = new LitJson.JsonData();
                int  needStarNum = GameData.GetInstance().GetGradeNeedStarNum(index);
                j["Data"] = "对不起,你还没有集齐" + needStarNum + "颗星星,无法解锁第" + GameTools.StrNum[index] + "章节!";
                 CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateDiaglg, j);
                return;
            }
        }

        GameData.GetInstance().ChooseGradeId = index;

        GameTools.OpenUI("Prefabs/UI/UI-map_new");
        Destroy(gameObject);
    }

    public void ClickClose(GameObject button)
    {
        Destroy(gameObject);
        GameTools.OpenRandomGif();
        CInstance<GameManager>.GetInstance().SDKToMainView();
        // Unity defers Destroy until the end of the frame, so transform and its parents can still
        // be reached here.
        transform.parent.parent.FindChild("Panel_Main").GetChild(0).gameObject.SetActive(true);
    }
}
