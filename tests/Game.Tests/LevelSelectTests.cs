/*
 * Plays the level select through the player. SavedGame first makes a save by reaching the menu and
 * quitting, then edits that save in process through GameData. A later Run therefore starts with
 * stars or gold that the UI alone would not give. Output is split on a tap command's echo so
 * asserts can tell what was printed before and after that tap. A "ToLevel n" line shows which
 * level a start loads.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The level select played through the player: chapters, the levels of chapter one, its star chests
/// and the endless tracks. Stars and gold that only battles or the shop give are put in a saved
/// game in process, through GameData, between two runs.
/// </summary>
public class LevelSelectTests
{
    /// <summary>
    /// A save the game writes itself (to the menu, then quit), changed through GameData and saved.
    /// </summary>
    private static string SavedGame(Action<GameData> change)
    {
        string folder = PlayerRun.NewDataFolder();
        // This run only writes the save that ChangeSave edits next.
        PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[] { "quit" }));
        PlayerRun.ChangeSave(folder, change);
        return folder;
    }

    private static string Run(string folder, params string[] commands)
    {
        return PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, commands, new[] { "quit" }));
    }

    [Fact]
    public void ChaptersShowTheirStarsAndOnlyAnOpenChapterOpensItsMap()
    {
        // Locked chapter 1 shows the refusal dialog, which OK closes. Open chapter 0 then replaces
        // the chapter list with its map.
        string output = Run(PlayerRun.NewDataFolder(),
            "tap btn_gq/pic_bg/pic_bg", "wait 1", "show Panel_Bg",
            "tap grid/1", "wait 1", "show Panel_Dialog", "tap btn_ok",
            "tap grid/0", "wait 1", "show Panel_Bg");
        // parts[0] is everything up to the chapter 0 tap and parts[1] is everything after it.
        string[] parts = output.Split(new[] { "> tap grid/0" }, StringSplitOptions.None);

        Assert.Contains("Top/Allstar/label label=\"0/60\"", parts[0]);
        Assert.Contains("grid/0/name label=\"第一章\"", parts[0]);
        Assert.Contains("grid/1/fame label=\"沙漠赛道\"", parts[0]);
        Assert.Contains("grid/1/lock", parts[0]);
        Assert.DoesNotContain("grid/0/lock", parts[0]);
        Assert.Contains("Lab_text label=\"对不起,你还没有集齐6颗星星,无法解锁第二章节!\"", parts[0]);
        Assert.Contains("UI-map_new(Clone)/Top/lab_section label=\"第一章\"", parts[1]);
        Assert.DoesNotContain("UISection(Clone)", parts[1]);
    }

    [Fact]
    public void FirstLevelShowsItsGoalsAndStartsTheBattleWhileTheNextIsLocked()
    {
        // Locked level 1 refuses with a dialog and opens no challenge panel. Level 0 shows its
        // goals, and its start button loads level 201.
        string output = Run(PlayerRun.NewDataFolder(),
            "tap btn_gq/pic_bg/pic_bg", "wait 1", "tap grid/0", "wait 1",
            "tap Scroll/one/1", "wait 1", "show Panel_Dialog", "tap btn_ok", "show challenge",
            "tap Scroll/one/0", "wait 1", "show challenge",
            "tap challenge/btn/btn", "wait 1", "show Panel_Loading");
        string[] parts = output.Split(new[] { "> tap Scroll/one/0" }, StringSplitOptions.None);

        Assert.Contains("Lab_text label=\"通关上一关解锁!\"", parts[0]);
        Assert.DoesNotContain("challenge/mid", parts[0]);
        Assert.Contains("challenge/top/pic_di/Label label=\"1\"", parts[1]);
        Assert.Contains("goal1/Label label=\"到达终点\"", parts[1]);
        Assert.Contains("goal2/Label label=\"得分达到1000\"", parts[1]);
        Assert.Contains("goal3/Label label=\"击毁3辆敌车\"", parts[1]);
        Assert.Contains("ToLevel 201", parts[1]);
        Assert.Contains("Panel_Loading/UILoading(Clone)", parts[1]);
    }

    [Fact]
    public void StarChestIsRefusedBelowItsStarsAndGrantedOnceWithThem()
    {
        // Three title stars reach the first chest but not the second.
        string folder = SavedGame(game => game.AddTitleStar(3));

        // The unreached chest shows the explanation with the return sprite. The reached chest
        // grants 500 gold once, and tapping it again reports it as claimed.
        string output = Run(folder,
            "tap btn_gq/pic_bg/pic_bg", "wait 1", "tap grid/0", "wait 1",
            "tap Slider/1", "wait 1", "show Panel_Second", "tap btn_sure/btn_sure", "wait 1",
            "tap Slider/0/0", "wait 1", "show Panel_Second", "tap btn_sure/btn_sure", "wait 1",
            "show Panel_Second", "tap UI-reward/btn_sure/btn_sure", "show Slider/0",
            "tap Slider/0/0", "wait 1", "show Panel_Second");
        GameData saved = PlayerRun.SavedGame(folder);

        Assert.Contains("Lab_explain label=\"达到星星数量后可获得\"", output);
        Assert.Contains("btn_sure/pic sprite=fanghui", output);
        Assert.Contains("btn_sure/pic sprite=lingqu", output);
        Assert.Contains("UI-reward/Label label=\"恭喜获得金币\"", output);
        Assert.Contains("UI-reward/Lab_num label=\"数量 500\"", output);
        Assert.Contains("Slider/0/0/btn_open", output);
        Assert.Contains("Label label=\"金币已领取\"", output);
        // The starting 500 gold plus the chest's 500.
        Assert.Equal(1000, saved.GetMoney());
        // Only the first chest of chapter one is marked as claimed.
        Assert.Equal(new[] { true, false, false }, saved.Grades[0].isGetGifts);
    }

    [Fact]
    public void GoldTrackUnlockedStaysOpenAfterARestartAndRaces()
    {
        // 2000 added to the starting 500; unlocking track 2 costs 2000, leaving 500.
        string folder = SavedGame(game => game.AddMoney(2000));

        string first = Run(folder,
            "tap btn_wj/pic_bg/pic_bg", "wait 1", "show Btn_Mini Map2",
            "tap Btn_Mini Map2", "wait 1", "show UnLockCopy", "tap Btn_Confirm", "wait 1", "show Btn_Mini Map2",
            "tap TOP/Btn_Return", "wait 1", "show top/pic_gold");
        // The save is read between the two runs to show the charge was written before the restart.
        int saved = PlayerRun.SavedGame(folder).GetMoney();
        string second = Run(folder,
            "tap btn_wj/pic_bg/pic_bg", "wait 1", "show Btn_Mini Map2",
            "tap Btn_Mini Map2", "tap Btn_Race/Btn_Race", "wait 1", "show Panel_Loading");
        string[] parts = first.Split(new[] { "> tap Btn_Confirm" }, StringSplitOptions.None);

        Assert.Contains("Btn_Mini Map2/Pic_Lock", parts[0]);
        Assert.Contains("Lab_UnLockNeed label=\"需要2000金币解锁\"", parts[0]);
        Assert.DoesNotContain("Btn_Mini Map2/Pic_Lock", parts[1]);
        Assert.Contains("Btn_Mini Map2/BestFrame/Lab_Best label=\"0\"", parts[1]);
        Assert.Contains("pic_gold/Lab_number label=\"500\"", parts[1]);
        Assert.Equal(500, saved);
        Assert.DoesNotContain("Btn_Mini Map2/Pic_Lock", second);
        // Track 2 races on level 102.
        Assert.Contains("ToLevel 102", second);
        Assert.Contains("Panel_Loading/UILoading(Clone)", second);
    }
}
