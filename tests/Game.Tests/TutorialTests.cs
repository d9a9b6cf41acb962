/*
 * Plays the tutorial in the player process with scripts of taps, presses, key presses and waits.
 * It checks that each step's guide text appears over its target in order, using
 * PlayerRun.AssertInOrder. ThroughLevelOne opens the first two tests, and Step builds the line a
 * step's show prints. The saved game is then read with PlayerRun.SavedGame to check IsGuide,
 * IsCloseAllGuide, the recorded GuideDatas ids and the upgrade levels. The third test edits a save
 * in process, marking guide steps 1 to 20 done, before playing the last steps.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The tutorial of a first run through the player: level 201 with its battle steps, the clear
/// screen, maps, menu and garage up to the second level's clear screen, the last steps that turn
/// the guide off, and the hidden skip on the login screen.
/// </summary>
public class TutorialTests
{
    /// <summary>
    /// These scene path prefixes are joined with target names in Step.
    /// </summary>
    private const string Battle = "Panel_Main/BattleFieldMainUI(Clone)/";
    private const string Menu = "Panel_Main/UI-Main(Clone)/UI-Main_new(Clone)/down/Anchor/";
    private const string Garage = "Panel_Main/UI-Main(Clone)/UI-Role(Clone)/";

    /// <summary>From Enter to the end of level 201, each battle step tapped on its target.</summary>
    private static readonly string[] ThroughLevelOne =
    {
        "wait 1", "tap Pic_LoginFrame/Enter", "wait 9", "show guideText", "tap guideMask(Clone)", "wait 5",
        "show guideText", "press Bnt_Nitrogen", "wait 1.5", "release Bnt_Nitrogen", "wait 1", "show guideText",
        "press Bnt_Left", "release Bnt_Left", "wait 1", "show guideText", "tap Btn_Fire", "wait 1",
        "show guideText", "tap btn_Item/btn_Item", "wait 1",
    };

    /// <summary>The text a step shows over its target, found under Anchor at the step's path.</summary>
    private static string Step(string target, string text)
    {
        // Builds the guide line under the step's target. For example, Step("X", "t") gives
        // Anchor/X/guideMask(Clone)/guideText label="t".
        return "Anchor/" + target + "/guideMask(Clone)/guideText label=\"" + text + "\"";
    }

    [Fact]
    public void EnterPlaysLevel201AsTheTutorialWhoseBattleStepsGoOnByTheirTargets()
    {
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), PlayerRun.Concat(ThroughLevelOne, new[]
        {
            "show guideMask(Clone)", "key X", "wait 3", "show Hp", "show Panel_Second", "tap Bnt_Pause",
            "tap Btn_Exit", "wait 1", "show Panel_Dialog", "quit",
        }));

        // After the five battle steps, the two echoes are adjacent, so no guide mask is left to
        // show. Hp reads 1 and Panel_Second exists. The exit tap during the guide opens a dialog
        // instead of leaving.
        PlayerRun.AssertInOrder(output, "ToLevel 201",
            Step(Battle + "ItemAnchor/Ani/btn_Item", "携带和拾取的道具放在这里,点击任意处继续"),
            Step(Battle + "BottomAnchor/Ani/BottomUI/Right", "按住加速按钮,战车向前冲"),
            Step(Battle + "BottomAnchor/Ani/BottomUI/Left", "按住刹车按钮,战车减速,在空中可以调整车身"),
            Step(Battle + "BottomAnchor/Ani/BottomUI/Fire", "点击开火按钮,攻击前方的敌车"),
            Step(Battle + "ItemAnchor/Ani/btn_Item", "点击道具按钮,使用携带的道具"),
            "> show guideMask(Clone)\n> key X",
            "BottomUI/Hp slider=1\n> show Panel_Second\nUI_Root/Anchor/Panel_Second\n> tap Bnt_Pause",
            "CommonDialog(Clone)/Lab_text label=\"正在引导中,不能退出!\"");
        // No fail screen opens and no exception is logged during the guided level.
        Assert.DoesNotContain("UI-Fail", output);
        Assert.DoesNotContain("LogException", output);
    }

    [Fact]
    public void TheClearScreenLeadsThroughTheMapsTheMenuAndTheGarageToTheSecondLevel()
    {
        string folder = PlayerRun.NewDataFolder();
        // Holding the nitro button through the long waits drives each level to its finish, and
        // each step's target is tapped after its text is shown.
        string output = PlayerRun.Run(folder, PlayerRun.Concat(ThroughLevelOne, new[]
        {
            "press Bnt_Nitrogen", "wait 25", "show guideText", "tap Btn_Back/Btn_Back", "wait 6", "show guideText",
            "tap Btn_back/Btn_back", "wait 2", "show guideText", "tap back/back", "wait 2", "show guideText",
            "tap btn_carport", "wait 2", "show guideText", "tap but_up/but_up", "wait 1", "show guideText",
            "tap rolebutton", "wait 2", "show guideText", "tap but_up/but_up", "wait 1", "show guideText",
            "tap but_back/but_back", "wait 2", "show guideText", "tap btn_gq/pic_bg/pic_bg", "wait 2",
            "show guideText", "tap grid/0", "wait 2", "show guideText", "tap Scroll/one/1", "wait 2",
            "show guideText", "tap challenge/btn/btn", "wait 14", "press Bnt_Nitrogen", "wait 8", "show guideText",
            "tap btn_Power/btn_Power", "wait 25", "show guideText", "quit",
        }));
        GameData saved = PlayerRun.SavedGame(folder);

        // Level 202 must start between the challenge step and the power step, and the second clear
        // screen closes the sequence.
        PlayerRun.AssertInOrder(output,
            Step("Panel_Second1/PassFinishUI(Clone)/FinishFrame/BOT/Btn_Back", "恭喜过关,点击返回关卡地图"),
            Step("Panel_Bg/UI-map_new(Clone)/Top/Btn_back", "点击返回,看看所有的章节"),
            Step("Panel_Bg/UISection(Clone)/Top/back", "点击返回主菜单"),
            Step(Menu + "btn_carport", "点击车库,升级战车和车手"),
            Step(Garage + "pic_background/pic_info/but_up", "点击升级,提升战车的性能"),
            Step(Garage + "rolebutton", "点击切换到车手"),
            Step(Garage + "pic_background/pic_info/but_up", "点击升级,提升车手的生命"),
            Step(Garage + "pic_background/top/but_back", "点击返回主菜单"),
            Step(Menu + "btn_gq/pic_bg", "点击关卡,继续闯关"),
            Step("Panel_Bg/UISection(Clone)/Scroll/grid/0", "点击进入第一章"),
            Step("Panel_Bg/UI-map_new(Clone)/Scroll/one/1", "点击第二关"),
            Step("Panel_Bg/UI-map_new(Clone)/challenge/btn", "点击挑战,开始第二关"),
            "ToLevel 202",
            Step(Battle + "BottomAnchor/Ani/BottomUI/PowerGroup/btn_Power", "能量满后点击变身,变身后无敌冲刺"),
            Step("Panel_Second1/PassFinishUI(Clone)/FinishFrame/BOT/Btn_Back", "再次过关,点击返回关卡地图"));
        // The guide is still on. The car and driver were each upgraded once, to level 2. Step 20
        // is recorded, while 19 is never stored as a key.
        Assert.True(saved.IsGuide);
        Assert.Equal(2, saved.NewCarData.CacheData[0].Level);
        Assert.Equal(2, saved.NewRoleData.CacheData[0].Level);
        Assert.True(saved.GuideDatas[20]);
        Assert.False(saved.GuideDatas.ContainsKey(19));
        Assert.DoesNotContain("LogException", output);
    }

    [Fact]
    public void TheLastStepTurnsTheGuideOffAndARestartGoesToTheMenu()
    {
        string folder = PlayerRun.NewDataFolder();
        // A one-second run creates the save that is then edited in process.
        PlayerRun.Run(folder, "wait 1", "quit");
        InProcessGame.NewRun(true);
        GameData.GetInstance().Deserialize(Path.Combine(folder, "GameData.bin"));
        // Marking ids 1 to 20 done and saving lets the next run start after the steps the first
        // two tests cover.
        for (int id = 1; id <= 20; id++)
        {
            GameData.GetInstance().GuideDatas[id] = true;
        }
        GameData.GetInstance().SaveAll();

        string output = PlayerRun.Run(folder, "wait 1", "tap Pic_LoginFrame/Enter", "wait 8", "show guideText",
            "tap btn_gq/pic_bg/pic_bg", "wait 2", "tap grid/0", "wait 2", "show guideText", "tap Slider/0/0",
            "wait 1", "show guideText", "tap btn_sure/btn_sure", "wait 1", "show guideText", "tap Btn_back/Btn_back",
            "wait 2", "show guideText", "tap back/back", "wait 2", "show guideText", "tap btn_gq/pic_bg/pic_bg",
            "wait 2", "show guideText", "quit");
        GameData saved = PlayerRun.SavedGame(folder);
        string again = PlayerRun.Run(folder, "wait 1", "tap Pic_LoginFrame/Enter", "wait 8", "show guideText", "quit");

        // With those steps done, Enter no longer goes to level 201.
        Assert.DoesNotContain("ToLevel 201", output);
        // The first show prints nothing, since its echo is followed right by the next command. The
        // last show prints nothing too, after the final step's text on the level button.
        PlayerRun.AssertInOrder(output, "> show guideText\n> tap btn_gq",
            Step("Panel_Bg/UI-map_new(Clone)/Top/Slider/0", "集齐星星可以打开宝箱,点击查看"),
            Step("Panel_Second/UI-reward(Clone)/btn_sure", "点击确定"),
            Step("Panel_Bg/UI-map_new(Clone)/Top/Btn_back", "点击返回"),
            Step("Panel_Bg/UISection(Clone)/Top/back/back", "点击返回主菜单"),
            Step(Menu + "btn_gq/pic_bg", "新手引导完成,继续闯关吧"),
            "> show guideText\n> quit");
        // The finished guide saves IsGuide false with step 25 recorded. The next start shows the
        // activity step on the menu.
        Assert.False(saved.IsGuide);
        Assert.True(saved.GuideDatas[25]);
        Assert.DoesNotContain("ToLevel 201", again);
        Assert.Contains(Step(Menu + "btn_active", "点击活动,每天都有奖励"), again);
    }

    [Fact]
    public void FiveTapsOnTheHiddenSkipTurnTheTutorialOff()
    {
        string folder = PlayerRun.NewDataFolder();
        // Only ToMenu's script runs before the checks, and it reaches the menu without level 201.
        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[] { "show guideMask(Clone)", "show btn_carport", "quit" }));
        GameData saved = PlayerRun.SavedGame(folder);

        Assert.DoesNotContain("ToLevel 201", output);
        // The mask show prints nothing while the carport button is found, and the save keeps
        // IsCloseAllGuide set with the guide off.
        Assert.Contains("> show guideMask(Clone)\n> show btn_carport\nUI_Root/Anchor/Panel_Main/UI-Main(Clone)/UI-Main_new(Clone)/down/Anchor/btn_carport", output);
        Assert.False(saved.IsGuide);
        Assert.True(saved.IsCloseAllGuide);
    }
}
