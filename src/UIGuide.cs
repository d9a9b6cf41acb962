/*
 * Runs a table-driven, step-by-step guide over the UI under the Anchor object. Each BeginGuide
 * call advances a step counter, reads that step's row from the Guide table and moves the target
 * widget 1000 units down its local z. It puts the target on a UIPanel with depth 1000, then
 * parents one reused mask instance to it, with text and a model placed from the row. The previous
 * target gets its z and panel state back before the next one is raised, using OldTarget and the
 * saved depth and sort order. Init must run first to set the anchor and the mask prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuide
{

    Transform Father;
    GameObject GuideMask;

    /// <summary>
    /// 上次引导的面板目标
    /// </summary>
    GameObject OldTarget;
    GameObject OldMask;//GuideMask的实例
    int GuideId = 0;//引导Id
    GuideData OnGuideData;//引导数据

    /// <summary>
    /// A value of -1 marks a target that had no UIPanel of its own, so RomovePanel destroys the
    /// added panel instead of restoring values.
    /// </summary>
    int OldPanelDepth = -1;//如果为-1则说明不存在
    int OldPanelSortOrder = -1;//如果为-1则说明不存在

    

    void Init()
    {
        Father = GameObject.Find("Anchor").transform;
        GuideMask = Resources.Load("Prefabs/UI/guideMask") as GameObject;
    }

	/// <summary>
	/// 开始引导
	/// </summary>
    public void BeginGuide()
    {
        // The counter rises before the checks, so skipped calls still use up a step. For example,
        // with MaxGuideOverId 3 the first three calls return and the fourth loads row 4.
        GuideId++;
        if (GameData.GetInstance().IsGuide == false)
            return;
        if (GuideId <= GameData.GetInstance().MaxGuideOverId)
            return;
        //查表获取当前引导数据
        SetGuideData();

        //获取当前引导目标
        GameObject target = Father.FindChild(OnGuideData.path).gameObject;
        
        //创建新目标面板
        AddPanel(target);

        //目标添加屏蔽面板
        AddGuideMask(target);

        //设置说明文字
        SetGuideText(OnGuideData.msc, OnGuideData.textPos, OnGuideData.textWidth);

        //设置人物位置
        SetModelPos(OnGuideData.modelPos, OnGuideData.modelRotate);

    }

    /// <summary>
    /// 获取表格数据
    /// </summary>
    void SetGuideData()
    {
        OnGuideData = new GuideData();
        // The row is looked up by the step number as a string. Flags are true only for the exact
        // text "1", and non-numeric Rotate or Wide cells make int.Parse throw.
        Dictionary<string, string> row = LocalData.GetTableLine("Guide", GuideId.ToString());
        OnGuideData.path = row["Path"];
        OnGuideData.isCanClick = row["IsClick"] == "1" ? true : false;
        OnGuideData.isWait = row["IsWait"] == "1" ? true : false;
        OnGuideData.modelRotate = int.Parse(row["Rotate"]);
        OnGuideData.modelPos = GetPos(row["ModelPos"]);
        OnGuideData.textPos = GetPos(row["TextPos"]);
        OnGuideData.textWidth = int.Parse(row["Wide"]);
        OnGuideData.msc = row["Msc"];
    }

    Vector2 GetPos(string posString)
    {
        // Expects integers as "x;y", so "120;-40" gives (120, -40); fewer than two parts throws.
        string[] pos = posString.Split(new char[] { ';' });
        return new Vector2(int.Parse(pos[0]),int.Parse(pos[1]));
    }

    /// <summary>
    /// 添加面板到当前引导目标上
    /// </summary>
    /// <param name="target"></param>
    void AddPanel(GameObject target)
    {
        //移除上次的目标
        RomovePanel();

        //目标添加目标面板
        AddNewPanel(target);
    }

    void RomovePanel()
    {
        // If the panel was added by the guide it is destroyed at once, so a next step on the same
        // target adds its own; otherwise the target's original depth and sort order are put back.
        if (OldPanelDepth == -1)
        {
            if (OldTarget)
                GameObject.DestroyImmediate(OldTarget.GetComponent<UIPanel>());
        }
        else
        {
            if (OldTarget)
            {
                UIPanel oldPanel = OldTarget.GetComponent<UIPanel>();
                oldPanel.depth = OldPanelDepth;
                oldPanel.sortingOrder = OldPanelSortOrder;
                OldPanelDepth = -1;
                OldPanelSortOrder = -1;
            }
        }
        // Reverses the -1000 z shift that AddNewPanel applied to the previous target.
        if (OldTarget)
            OldTarget.transform.localPosition += new Vector3(0, 0, 1000); 
    }

    /// <summary>
    /// 添加新的面板到新的目标上
    /// </summary>
    /// <param name="target"></param>
    void AddNewPanel(GameObject target)
    {
        OldTarget = target;
        OldTarget.transform.localPosition -= new Vector3(0, 0, 1000); 

        //给新的目标添加UIPanel
        UIPanel panel = target.GetComponent<UIPanel>();
        // An existing panel's depth and sort order are saved for RomovePanel. The forced 1000 and
        // 10 apply in both cases.
        if (panel)
        { OldPanelDepth = panel.depth;
          OldPanelSortOrder = panel.sortingOrder;
        }
        else
        {
            OldPanelDepth = -1;
            OldPanelSortOrder = -1;
            panel = target.AddComponent<UIPanel>(); 
        }
        panel.depth = 1000;
        panel.sortingOrder = 10;
    }

    /// <summary>
    /// 添加屏蔽面板到目标上
    /// </summary>
    /// <param name="target"></param>
    void AddGuideMask(GameObject target)
    {
        //先判断上次引导是否存在，如果还存在，则不用重新创建
        if (OldMask == false)
            OldMask = GameObject.Instantiate(GuideMask);

        //安装屏蔽面板
        OldMask.transform.parent = target.transform;
        // Unity's implicit bool makes the check above true after the mask was destroyed too, so a
        // fresh one is made. It is then parented to the target at z -20.
        OldMask.transform.localScale = Vector3.one;
        OldMask.transform.localPosition = new Vector3(0, 0, -20);
    }

    /// <summary>
    /// 设置手指相对于屏蔽面板的位置
    /// </summary>
    /// <param name="pos"></param>
    void SetFingerPos(Vector2 pos)
    {
        //同上,确保存在
        if (OldMask == false)
            OldMask = GameObject.Instantiate(GuideMask);
        // finger, guideText and model must be direct children of the mask prefab, or FindChild
        // returns null.
        Transform _finger = OldMask.transform.FindChild("finger");
        _finger.localPosition = pos;
    }

    void SetGuideText(string text, Vector2 pos, int width)
    {
        //同上,确保存在
        if (OldMask == false)
            OldMask = GameObject.Instantiate(GuideMask);
        UILabel _text = OldMask.transform.FindChild("guideText").GetComponent<UILabel>();
        _text.transform.localPosition = pos;
        _text.text = text;
    }

    void SetModelPos(Vector2 pos, int rotate)
    {
        //同上,确保存在
        if (OldMask == false)
            OldMask = GameObject.Instantiate(GuideMask);
        Transform _model = OldMask.transform.FindChild("model");
        _model.localPosition = pos;
        // Only the Y rotation comes from the table.
        _model.localRotation = Quaternion.Euler(0, rotate, 0);
    }

    /// <summary>
    /// 表中数据结构
    /// </summary>
    class GuideData
    {
        public bool isCanClick;
        public bool isWait;
        public string path;
        public int modelRotate;
        public Vector2 modelPos;
        public Vector2 textPos;
        public int textWidth;
        public string msc;
    }

}
