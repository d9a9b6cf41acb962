using UnityEngine;
using Xunit;

/// <summary>
/// GuideManager's step rules, on the Guide table's own rows: a done step is not shown again, a
/// step with IsWait holds the next one until it is begun, a refused call leaves the shown step to
/// go on, and step 25 turns the guide off while the steps after it run without it.
/// </summary>
public class GuideManagerTests
{
    private const string Map = "Panel_Bg/UI-map_new(Clone)/Top/Btn_back";
    private const string Section = "Panel_Bg/UISection(Clone)/Top/back";
    private const string Menu = "Panel_Main/UI-Main(Clone)/UI-Main_new(Clone)/down/Anchor/";

    /// <summary>
    /// The game started in this process on a new profile (the guide on) and on its login screen,
    /// outside a battle, with the targets of steps 7, 8, 9, 24, 25 and 26 under Anchor.
    /// </summary>
    private static GuideManager Start()
    {
        InProcessGame.StartPlayer();
        InProcessGame.Run("wait 1");
        GameTools.IsBattle = false;
        foreach (string path in new[] { Map + "/Btn_back", Section + "/back", Menu + "btn_carport/point", Menu + "btn_gq/pic_bg/pic_bg", Menu + "btn_active/btn_active" })
        {
            Transform node = GameObject.Find("UI_Root").transform.Find("Anchor");
            foreach (string name in path.Split('/'))
            {
                Transform child = node.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.parent = node;
                }
                node = child;
            }
            node.gameObject.AddComponent<BoxCollider>();
        }
        return GuideManager.GetInstance();
    }

    /// <summary>The text the mask under the target shows, or null when no mask is there.</summary>
    private static string Shown(string target)
    {
        InProcessGame.Run("wait 2");
        Transform mask = GameObject.Find("UI_Root").transform.Find("Anchor/" + target + "/guideMask(Clone)");
        return mask == null ? null : mask.Find("guideText").GetComponent<UILabel>().text;
    }

    [Fact]
    public void ADoneStepIsNotShownAgain()
    {
        GuideManager guide = Start();

        Assert.True(guide.BeginGuide(7));
        Assert.Equal("点击返回,看看所有的章节", Shown(Map));
        InProcessGame.Run("tap " + Map + "/Btn_back");
        Assert.Null(Shown(Map));

        Assert.False(guide.BeginGuide(7));
        Assert.Null(Shown(Map));
        guide.SetPreGuideIsOver(9);
        Assert.False(guide.BeginGuide(8));
        Assert.Null(Shown(Section));
    }

    [Fact]
    public void IsWaitHoldsTheNextStepUntilItIsBegun()
    {
        GuideManager guide = Start();

        guide.BeginGuide(7);
        InProcessGame.Run("tap " + Map + "/Btn_back");
        Assert.Null(Shown(Section));
        Assert.False(guide.IsGuiding);

        Assert.True(guide.BeginGuide(8));
        Assert.Equal("点击返回主菜单", Shown(Section));
        InProcessGame.Run("tap " + Section + "/back");
        Assert.Equal("点击车库,升级战车和车手", Shown(Menu + "btn_carport"));
        Assert.True(guide.IsGuiding);
    }

    [Fact]
    public void ARefusedCallLeavesTheShownStepToGoOn()
    {
        GuideManager guide = Start();
        guide.SetPreGuideIsOver(24);

        Assert.True(guide.BeginGuide(24));
        Assert.False(guide.BeginGuide(8));
        Assert.False(guide.BeginGuide(26));
        InProcessGame.Run("tap " + Section + "/back");

        Assert.Equal("新手引导完成,继续闯关吧", Shown(Menu + "btn_gq/pic_bg"));
    }

    [Fact]
    public void Step25TurnsTheGuideOffAndTheStepsAfterItRunWithoutIt()
    {
        GuideManager guide = Start();

        Assert.True(guide.BeginGuide(25));
        InProcessGame.Run("tap " + Menu + "btn_gq/pic_bg/pic_bg");
        Assert.False(GameData.GetInstance().IsGuide);
        Assert.Null(Shown(Menu + "btn_gq/pic_bg"));

        Assert.False(guide.BeginGuide(24));
        Assert.False(GameData.GetInstance().GuideDatas.ContainsKey(24));
        Assert.True(guide.BeginGuide(26));
        Assert.Equal("点击活动,每天都有奖励", Shown(Menu + "btn_active"));
    }

    /// <summary>
    /// A step whose target is not on screen is refused and lets a later step be shown.
    /// </summary>
    [Fact]
    public void AStepWithoutItsTargetLetsALaterOneShow()
    {
        GuideManager guide = Start();

        Assert.False(guide.BeginGuide(10));

        Assert.True(guide.BeginGuide(7));
        Assert.Equal("点击返回,看看所有的章节", Shown(Map));
    }

    /// <summary>
    /// The target of a waiting step, given back its own panel and place when the step ends, keeps
    /// them when a later step begins elsewhere.
    /// </summary>
    [Fact]
    public void AnEndedStepsTargetKeepsItsOwnPanelAndPlaceWhenALaterOneBegins()
    {
        GuideManager guide = Start();
        GameObject back = GameObject.Find("UI_Root").transform.Find("Anchor/" + Map).gameObject;
        back.AddComponent<UIPanel>().depth = 5;
        Vector3 place = back.transform.localPosition;

        guide.BeginGuide(7);
        InProcessGame.Run("tap " + Map + "/Btn_back");
        Assert.True(guide.BeginGuide(8));

        Assert.NotNull(back.GetComponent<UIPanel>());
        Assert.Equal(5, back.GetComponent<UIPanel>().depth);
        Assert.Equal(place, back.transform.localPosition);
    }

    /// <summary>
    /// A tap on the target of a step that is over (one whose own object takes the tap) does not
    /// end the step shown after it.
    /// </summary>
    [Fact]
    public void ATapOnAnEndedStepsTargetLeavesTheShownStepOn()
    {
        GuideManager guide = Start();
        guide.SetPreGuideIsOver(24);
        guide.BeginGuide(24);
        InProcessGame.Run("tap " + Section + "/back", "tap " + Menu + "btn_gq/pic_bg/pic_bg");
        Assert.True(guide.BeginGuide(26));

        InProcessGame.Run("tap " + Section + "/back");

        Assert.Equal("点击活动,每天都有奖励", Shown(Menu + "btn_active"));
        Assert.True(guide.IsGuiding);
    }
}
