/*
 * Plays battles through scripted player commands started from the menu, and checks the printed
 * output and the saved game. Each script begins with one of two fixed paths into a battle, then
 * adds the test's own commands and a quit. The output is cut at echoed commands, so each piece
 * holds the state between two steps, and Label reads the first number shown for a node within a
 * piece. Runs on the same folder keep what earlier runs saved, which the endless test uses to
 * check that the reward is paid only once.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The battle played through the player: a chapter level driven to its clear screen, pause and
/// exit, death with the revive offer, an endless run to its result, and the items. Battles are
/// started from the menu as a player does: level 1 from the chapter map, the first endless track
/// from the track list.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Opens the chapter map, picks the first chapter and level 1, and taps challenge. The
    /// fourteen-second wait comes before any battle command, and the tests then see the run start
    /// at distance 61.
    /// </summary>
    private static readonly string[] ToLevelOne =
    {
        "tap btn_gq/pic_bg/pic_bg", "wait 1", "tap grid/0", "wait 1", "tap Scroll/one/0", "wait 1",
        "tap challenge/btn/btn", "wait 14",
    };

    /// <summary>
    /// Opens the track list, picks the first track and starts the race. A longer sixteen-second
    /// wait comes before the test's commands.
    /// </summary>
    private static readonly string[] ToEndless =
    {
        "tap btn_wj/pic_bg/pic_bg", "wait 1", "tap Btn_Mini Map1", "tap Btn_Race/Btn_Race", "wait 16",
    };

    private static string Run(string folder, string[] start, params string[] commands)
    {
        return PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, start, commands, new[] { "quit" }));
    }

    /// <summary>The number a label shows, from the first line of the text that names the node.</summary>
    private static int Label(string text, string node)
    {
        // The first match in the text counts, so the piece passed in decides which show is read.
        // If the node is missing from that piece, int.Parse throws.
        return int.Parse(Regex.Match(text, Regex.Escape(node) + " label=\"(\\d+)").Groups[1].Value);
    }

    [Fact]
    public void ChapterLevelDrivenToTheFinishShowsItsStarsOpensTheNextLevelAndPlaysAgain()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = Run(folder, ToLevelOne,
            "show DistanceNum", "press Bnt_Nitrogen", "wait 8", "show DistanceNum", "show PlayerLayer",
            "wait 14", "show Panel_Second1", "tap Btn_Back/Btn_Back", "wait 5", "show Scroll/one",
            "show Slider/label", "tap Scroll/one/0", "wait 1", "tap challenge/btn/btn", "wait 14",
            "press Bnt_Nitrogen", "wait 22", "tap Btn_Next", "wait 14", "show DistanceNum");
        // parts[0] is the first play and its clear screen, and parts[1] is the map after Back.
        // parts[2] is what follows Next on the second clear screen, where a new level starts at 61
        // again.
        string[] parts = output.Split(new[] { "> tap Btn_Back/Btn_Back", "> tap Btn_Next" }, StringSplitOptions.None);
        GameData saved = PlayerRun.SavedGame(folder);

        Assert.Equal(61, Label(parts[0], "DistanceNum"));
        // Only the text after the nitrogen press is searched, so the later DistanceNum show is
        // read and not the one at 61.
        Assert.True(Label(parts[0].Split(new[] { "> press Bnt_Nitrogen" }, StringSplitOptions.None)[1], "DistanceNum") > 61);
        Assert.Contains("GameScene/PlayerLayer/Robot0", parts[0]);
        Assert.Contains("PassFinishUI(Clone)/FinishFrame/Goal/star1/light", parts[0]);
        Assert.DoesNotContain("Goal/star2/light", parts[0]);
        Assert.DoesNotContain("Goal/star3/light", parts[0]);
        int gold = Label(parts[0], "Fraction/Lab_goldNum");
        Assert.True(gold > 0);
        Assert.Contains("Scroll/one/0/star1/Sprite", parts[1]);
        Assert.DoesNotContain("Scroll/one/1/lock", parts[1]);
        Assert.Contains("Top/Slider/label label=\"1/30\"", parts[1]);
        Assert.Contains("gamescenestart Begin", parts[2]);
        Assert.Equal(61, Label(parts[2], "DistanceNum"));
        Assert.Equal(1, saved.Grades[0].mapdata[0].starNum);
        Assert.True(saved.Grades[0].mapdata[0].isOver);
        Assert.True(saved.Grades[0].mapdata[1].isOpen);
        // Both clears are expected to pay the same gold that the first clear screen showed. A
        // screen showing 40 gives 500 + 2 * 40 = 580.
        Assert.Equal(500 + 2 * gold, saved.GetMoney());
        Assert.DoesNotContain("LogException", output);
    }

    [Fact]
    public void PauseHoldsTheRunAndExitEndsTheLevelOnTheFailScreen()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = Run(folder, ToLevelOne,
            "press Bnt_Nitrogen", "wait 2", "tap Bnt_Pause", "show DistanceNum", "wait 2", "show DistanceNum",
            "tap Btn_Continue", "wait 1", "show DistanceNum", "tap Bnt_Pause", "tap Btn_Exit", "wait 2",
            "show Panel_Second", "tap UI-Fail(Clone)/FinishFrame/BOT/Btn_Back", "wait 14", "show DistanceNum",
            "tap Bnt_Pause", "tap Btn_Exit", "wait 2", "tap UI-Fail(Clone)/FinishFrame/BOT/Btn_Next", "wait 5",
            "show Scroll/one/0");
        // parts[1] follows the pause, and parts[2] comes two seconds later, still paused. parts[3]
        // runs from after continuing through the fail screen and its Back. parts[4] holds the
        // replay's start and the map after Next.
        string[] parts = output.Split(new[] { "> show DistanceNum" }, StringSplitOptions.None);

        Assert.Equal(Label(parts[1], "DistanceNum"), Label(parts[2], "DistanceNum"));
        Assert.True(Label(parts[3], "DistanceNum") > Label(parts[2], "DistanceNum"));
        Assert.Contains("Panel_Second/UI-Fail(Clone)/FinishFrame/BOT/Btn_Next", parts[3]);
        // Back on the fail screen starts the level again at 61, while Next returns to the chapter
        // map with no star earned.
        Assert.Equal(61, Label(parts[4], "DistanceNum"));
        Assert.Contains("Panel_Bg/UI-map_new(Clone)/Scroll/one/0", parts[4]);
        Assert.DoesNotContain("star1/Sprite", parts[4]);
        Assert.False(PlayerRun.SavedGame(folder).Grades[0].mapdata[0].isOver);
    }

    [Fact]
    public void DeathOffersTheReviveWhichTheUnpaidPaymentLeavesOnTheFailScreen()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = Run(folder, ToLevelOne,
            "press Bnt_Nitrogen", "wait 2", "key X", "wait 1", "show Panel_Dialog", "show DistanceNum", "wait 1",
            "show DistanceNum", "tap btn_yes/btn_yes", "wait 2", "show Panel_Dialog", "show Panel_Second");
        // parts[0] holds the revive dialog after key X, and parts[1] and parts[2] hold the
        // distance one second apart. parts[3] holds what follows tapping yes.
        string[] parts = output.Split(new[] { "> show DistanceNum", "> tap btn_yes/btn_yes" }, StringSplitOptions.None);

        Assert.Contains("pop_window(Clone)/pic_bg/gift/lab_title label=\"复活礼包\"", parts[0]);
        Assert.Equal(Label(parts[1], "DistanceNum"), Label(parts[2], "DistanceNum"));
        // Tapping yes asks for payment with this product id. No payment is completed in the run,
        // so the dialog closes, the fail screen opens and money stays at 500.
        Assert.Contains("SDKPay {\"productId\":\"300010\"", parts[3]);
        Assert.DoesNotContain("pop_window", parts[3]);
        Assert.Contains("Panel_Second/UI-Fail(Clone)", parts[3]);
        Assert.Equal(500, PlayerRun.SavedGame(folder).GetMoney());
    }

    [Fact]
    public void EndlessRunCountsUpItsResultPaysTheRewardOnceAndKeepsTheBestScore()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = Run(folder, ToEndless,
            "press Bnt_Nitrogen", "wait 10", "show ScoreNum", "tap Bnt_Pause", "tap Btn_Exit", "wait 3",
            "show MIDFrame", "tap MIDFrame/BOT/Btn_Back", "wait 5", "show Btn_Mini Map1/BestFrame", "show Lab_Dollar");
        // Money is read after the first run and before the second one, which only shows the menu
        // and the track list.
        int money = PlayerRun.SavedGame(folder).GetMoney();
        string again = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu,
            new[] { "show top/pic_gold", "tap btn_wj/pic_bg/pic_bg", "wait 1", "show Btn_Mini Map1/BestFrame", "quit" }));
        string[] parts = output.Split(new[] { "> tap MIDFrame/BOT/Btn_Back" }, StringSplitOptions.None);

        int score = Label(parts[0], "ScoreNum");
        // The reward the test expects is the whole part of the square root of half the score. A
        // score of 250 gives sqrt(125) = 11.18, so the reward is 11.
        int reward = (int)Math.Sqrt(score / 2f);
        Assert.True(score > 0);
        Assert.Equal(score, Label(parts[0], "Lab_NumThisScore"));
        // The new folder has no earlier best score, so the result screen shows 0 as the best.
        Assert.Equal(0, Label(parts[0], "Lab_NumBestScore"));
        Assert.True(Label(parts[0], "Lab_NumDistance") > 61);
        Assert.Equal(reward, Label(parts[0], "Lab_NumJiangli"));
        Assert.Contains("UI-Copy(Clone)/World Map/Scroll View_Map/UI Grid/Btn_Mini Map1/BestFrame/Lab_Best label=\"" + score + "\"", parts[1]);
        Assert.Equal(reward, Label(parts[1], "Lab_Dollar"));
        Assert.Equal(500 + reward, money);
        // The second launch still shows 500 plus the reward, so the reward was paid once and
        // saved.
        Assert.Equal(500 + reward, Label(again, "pic_gold/Lab_number"));
        Assert.Contains("Btn_Mini Map1/BestFrame/Lab_Best label=\"" + score + "\"", again);
    }

    [Fact]
    public void ItemButtonUsesTheHeldSkillSupportIsRefusedUnpaidAndPowerTransforms()
    {
        string output = Run(PlayerRun.NewDataFolder(), ToLevelOne,
            "show btn_Item", "tap btn_Item/btn_Item", "wait 1", "show Buffs", "show btn_Item",
            "tap btn_Item/btn_Item", "tap btn_support", "wait 1", "show Panel_Dialog", "tap btn_yes/btn_yes", "wait 2",
            "show Panel_Dialog", "show btn_Item", "tap btn_Power/btn_Power", "wait 1", "show RoleSlot");
        // The item-tap marker occurs twice. So parts[1] lies between the two item taps, parts[2]
        // runs from the second item tap to yes, parts[3] from yes to power, and parts[4] after
        // power.
        string[] parts = output.Split(new[] { "> tap btn_Item/btn_Item", "> tap btn_yes/btn_yes", "> tap btn_Power" }, StringSplitOptions.None);

        Assert.Contains("btn_Item/spr sprite=skill02", parts[0]);
        Assert.Contains("btn_Item/ItemBox/num label=\"1\"", parts[0]);
        Assert.Contains("Car01(Clone)/Buffs/Invincible", parts[1]);
        // The held skill count was 1, so using it removes the count box.
        Assert.DoesNotContain("ItemBox", parts[1]);
        Assert.DoesNotContain("btn_support", parts[1]);
        Assert.Contains("pop_window(Clone)/pic_bg/gift/lab_title label=\"支援礼包\"", parts[2]);
        Assert.Contains("SDKPay {\"productId\":\"300011\"", parts[3]);
        Assert.DoesNotContain("pop_window", parts[3]);
        Assert.DoesNotContain("ItemBox", parts[3]);
        Assert.Contains("RoleSlot/Role01(Clone)/Role01_Change(Clone)", parts[4]);
    }
}
