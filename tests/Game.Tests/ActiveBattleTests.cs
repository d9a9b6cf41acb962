/*
 * Drives the gold-rush mini-game through scripted player commands and checks the printed output
 * and the saved game. Each test uses a fresh data folder and runs a script made of four parts in
 * order: the way to the menu, the activity panel's go button, the test's own commands, and then
 * quit. The output is cut at an echoed command such as "> wait 3.5", so each piece shows the state
 * before or after that step. Small regex helpers then read the numbers that labels show.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The gold-rush mini-game played through the player, started from the activity panel with a play
/// left: play (the countdown, the clock, the car driven into coins and bombs), the end with the
/// score paid out as gold, and pause.
/// </summary>
public class ActiveBattleTests
{
    /// <summary>
    /// Full node path of the mini-game screen. Asserts prefix it, so a match must come from this
    /// screen and not from another node with the same name.
    /// </summary>
    private const string UI = "UI_Root/Anchor/Panel_Main/ActiveBattleMainUI_01(Clone)/";

    private static readonly string[] ToGoldRush = { "tap btn_active/btn_active", "wait 1", "tap pic_gold/btn_go" };

    private static string Run(string folder, params string[] commands)
    {
        return PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, ToGoldRush, commands, new[] { "quit" }));
    }

    /// <summary>The number a label shows, from the first line of the text that names the node.</summary>
    private static int Label(string text, string node)
    {
        // Regex.Match takes the first match, so the earliest show of that node in the text is the
        // one that counts. For ScoreLab label="10" this gives 10. If the node never appears, no
        // digits are captured and int.Parse throws, which fails the test.
        return int.Parse(Regex.Match(text, Regex.Escape(node) + " label=\"(\\d+)").Groups[1].Value);
    }

    /// <summary>The seconds left that TimeLab shows as minutes and seconds.</summary>
    private static int Seconds(string text)
    {
        // TimeLab label="00:28" gives 0 * 60 + 28 = 28, and "01:05" would give 65.
        Match time = Regex.Match(text, "TimeLab label=\"(\\d+):(\\d+)");
        return int.Parse(time.Groups[1].Value) * 60 + int.Parse(time.Groups[2].Value);
    }

    [Fact]
    public void AfterTheCountdownTheClockRunsAndTheDrivenCarMeetsCoinsAndBombs()
    {
        string output = Run(PlayerRun.NewDataFolder(), "wait 4", "show countdown", "show TimeLab", "wait 3.5", "show TimeLab",
            "press Bnt_Nitrogen", "wait 1", "release Bnt_Nitrogen", "wait 4", "press Bnt_Left", "wait 1", "release Bnt_Left",
            "wait 4", "show ScoreLab", "show hp");
        // parts[0] is the output up to the 3.5-second wait, while the countdown is still on.
        // parts[1] is everything after it, so the score and hp shows are read there.
        string[] parts = output.Split(new[] { "> wait 3.5" }, StringSplitOptions.None);

        Assert.Contains(UI + "countdown/spr sprite=countdown_3", parts[0]);
        Assert.Contains(UI + "TimeLab label=\"00:30\"", parts[0]);
        Assert.DoesNotContain(UI + "countdown", parts[1]);
        Assert.Contains(UI + "TimeLab label=\"00:28\"", parts[1]);
        Assert.Contains(UI + "ScoreLab label=\"10\"", parts[1]);
        Assert.Contains(UI + "hp/hp1", parts[1]);
        Assert.DoesNotContain(UI + "hp/hp3", parts[1]);
        Assert.DoesNotContain("LogException", output);
    }

    [Fact]
    public void WhenTheTimeRunsOutTheScoreIsPaidAsGoldAndThePlayIsUsed()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = Run(folder, "wait 7", "press Bnt_Nitrogen", "wait 1", "release Bnt_Nitrogen", "wait 30",
            "show ScoreLab", "show dialog_End", "tap btn_endExit", "wait 6", "show pic_gold/Lab_number", "show Panel_Main");
        string[] parts = output.Split(new[] { "> tap btn_endExit" }, StringSplitOptions.None);
        int score = Label(parts[0], "ScoreLab");
        GameData saved = PlayerRun.SavedGame(folder);

        Assert.True(score > 0);
        Assert.Contains(UI + "dialog_End/endScoreLab label=\"" + score + "\"", parts[0]);
        // The test expects gold to be the new folder's 500 plus the score, so a score of 37 would
        // show 537.
        Assert.Equal(500 + score, Label(parts[1], "pic_gold/Lab_number"));
        Assert.DoesNotContain("ActiveBattleMainUI_01", parts[1]);
        Assert.Equal(500 + score, saved.GetMoney());
        Assert.Equal(1, saved.GoldPlayNum);
    }

    [Fact]
    public void PauseHoldsTheClockContinueRunsItAndExitReturnsToTheMenu()
    {
        string output = Run(PlayerRun.NewDataFolder(), "wait 10", "tap btn_pause", "show TimeLab", "wait 3", "show TimeLab",
            "show dialog_Pause", "tap btn_continue", "wait 3", "show TimeLab", "show dialog_Pause", "tap btn_pause", "tap btn_exit",
            "wait 6", "show pic_gold/Lab_number", "show ActiveBattle");
        // parts[1] is read while paused, and parts[2] three seconds later, still paused. parts[3]
        // runs from after continuing for three seconds on through the exit.
        string[] parts = output.Split(new[] { "> show TimeLab" }, StringSplitOptions.None);

        Assert.Equal(Seconds(parts[1]), Seconds(parts[2]));
        Assert.Contains(UI + "dialog_Pause/btn_exit", parts[2]);
        Assert.Equal(Seconds(parts[2]) - 3, Seconds(parts[3]));
        // Only the piece before the exit tap is checked, because tapping pause a second time opens
        // the dialog again.
        Assert.DoesNotContain(UI + "dialog_Pause", parts[3].Split(new[] { "> tap btn_exit" }, StringSplitOptions.None)[0]);
        Assert.Contains("pic_gold/Lab_number label=\"500\"", parts[3]);
        Assert.DoesNotContain("ActiveBattle/Player", parts[3]);
    }
}
