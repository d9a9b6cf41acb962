using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// UIGuide, the plain guide class that lifts each step's target on a high-depth panel.
/// </summary>
public class UIGuideTests
{
    /// <summary>
    /// Two steps in a row on the same target that had no panel of its own (steps 4 and 5, both on
    /// the item button) leave it on the guide's panel.
    /// </summary>
    [Fact]
    public void TwoStepsOnOneTargetLeaveItOnTheGuidesPanel()
    {
        InProcessGame.NewRun(true);
        GameData.GetInstance().IsGuide = true;
        Transform target = new GameObject("Anchor").transform;
        foreach (string name in "Panel_Main/BattleFieldMainUI(Clone)/ItemAnchor/Ani/btn_Item".Split('/'))
        {
            Transform child = new GameObject(name).transform;
            child.parent = target;
            target = child;
        }
        UIGuide guide = new UIGuide();
        typeof(UIGuide).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(guide, null);
        typeof(UIGuide).GetField("GuideId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(guide, 3);

        guide.BeginGuide();
        guide.BeginGuide();
        EngineLoop.RunFrame();

        Assert.NotNull(target.GetComponent<UIPanel>());
        Assert.Equal(1000, target.GetComponent<UIPanel>().depth);
    }
}
