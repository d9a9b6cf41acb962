/*
 * Plays the garage through the external player. Each Play call reaches the menu, runs the given
 * commands and quits, returning the printed output. "show" prints the objects under a path with
 * their labels and sprites, and AssertInOrder checks those lines in sequence. Passing the same
 * folder to several Play calls carries the save from one run to the next, and SavedGame reads the
 * save afterwards for the final checks.
 */
using Xunit;

/// <summary>
/// The garage (UIRole) played through the player: open it, level up, unlock with gems, repaint,
/// and leave it with the changes saved.
/// </summary>
public class GarageTests
{
    private const string Info = "UI-Role(Clone)/pic_background/pic_info/";
    private const string Top = "UI-Role(Clone)/pic_background/top/";

    private static string Play(string folder, params string[] commands)
    {
        // Every run starts with ToMenu and ends with quit, so commands always begin at the main
        // menu.
        return PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, commands, new[] { "quit" }));
    }

    /// <summary>
    /// A data folder whose save, written by a first start, holds the given gems besides the gold
    /// a new player has.
    /// </summary>
    private static string FolderWithGems(int gems)
    {
        string folder = PlayerRun.NewDataFolder();
        // A run with no commands only reaches the menu and quits, which writes the first save.
        Play(folder);
        // AddGold raises what the top bar shows as gems; the later GetGold checks read the same
        // value.
        PlayerRun.ChangeSave(folder, save => save.AddGold(gems));
        return folder;
    }

    [Fact]
    public void OpensOnEitherTabWithEveryRowAndTheChosenOnesStats()
    {
        // ModelStage opens the role tab, back leaves it, and btn_carport opens the car tab.
        string output = Play(PlayerRun.NewDataFolder(),
            "tap ModelStage(Clone)", "wait 1", "show UI-Role(Clone)",
            "tap but_back/but_back", "wait 1", "tap btn_carport", "wait 1", "show UI-Role(Clone)");

        PlayerRun.AssertInOrder(output, "> show",
            "pic_star/star0/on", "pic_star/star1", "pic_star/star2",
            "Lab_name label=\"车手A\"", "level label=\"等    级:     1/11\"",
            "item0/num label=\"100\"", "item0/name label=\"当前生命\"",
            "roles/0/icon sprite=role01", "roles/0/play",
            "roles/1/lock", "roles/1/icon sprite=role02", "roles/2/lock", "roles/2/icon sprite=role03",
            "> show",
            "Lab_name label=\"战车A\"", "level label=\"等    级:     1/11\"", "item0/num label=\"11\"",
            "cars/0/icon sprite=car01", "cars/0/play",
            "cars/1/lock", "cars/1/icon sprite=car02", "cars/2/lock", "cars/2/icon sprite=car03");
        Assert.DoesNotContain("LogException", output);
    }

    [Fact]
    public void LevelUpTakesTheTablePriceAndShortGoldOpensTheDialogAndThenTheShop()
    {
        // Gold starts at 500. A role level costs 100 (500 to 400) and a car level costs 150 (400
        // to 250). The next car level costs more than 250, so the level stays at 2, the short-gold
        // dialog shows, and OK opens the shop.
        string output = Play(PlayerRun.NewDataFolder(),
            "tap ModelStage(Clone)", "wait 1", "tap but_up/but_up", "wait 1", "show " + Info + "level", "show " + Top + "pic_gold",
            "tap carbutton", "wait 1", "tap but_up/but_up", "wait 1", "show " + Info + "level", "show " + Top + "pic_gold",
            "tap but_up/but_up", "wait 1", "show " + Info + "level", "show " + Top + "pic_gold", "show Panel_Dialog",
            "tap btn_ok", "wait 1", "show Panel_Second");

        PlayerRun.AssertInOrder(output,
            "level label=\"等    级:     2/11\"", "Lab_number label=\"400\"",
            "level label=\"等    级:     2/11\"", "Lab_number label=\"250\"",
            "level label=\"等    级:     2/11\"", "Lab_number label=\"250\"", "Lab_text label=\"金币不够!\"",
            "Panel_Second/UI-Shop(Clone)");
    }

    [Fact]
    public void GemsUnlockACarIntoPlayWhileAnUnmetRuleKeepsOneLocked()
    {
        string folder = FolderWithGems(300);

        // Car 2 costs 200 gems (300 to 100) and goes straight into play. Car 1's unlock rule is
        // not met, so its tap refuses and it stays locked.
        string output = Play(folder,
            "tap btn_carport", "wait 1", "tap cars/2", "wait 1", "show " + Info + "msc",
            "tap but_up/but_up", "wait 1", "show " + Top + "pic_gem", "show cars",
            "tap cars/1", "wait 1", "tap but_up/but_up", "wait 1", "show cars");

        PlayerRun.AssertInOrder(output, "msc/star/num label=\"花费200钻石解锁\"", "Lab_number label=\"100\"",
            "cars/1/lock", "cars/2/icon", "cars/2/play", "未达到解锁条件", "cars/1/lock");
        // Once the unlock tap has run, car 2 is never shown with a lock again.
        Assert.DoesNotContain("cars/2/lock", output.Substring(output.IndexOf("> tap but_up")));
        GameData save = PlayerRun.SavedGame(folder);
        Assert.Equal(100, save.GetGold());
        Assert.Equal(0, save.NewCarData.CacheData[2].isLock);
        Assert.Equal(2, save.NewCarData.OnPlayId);
        Assert.Equal(1, save.NewCarData.CacheData[1].isLock);
    }

    [Fact]
    public void RepaintTakes100GemsAndKeepsTheColourAndTheRoleTabTransforms()
    {
        string folder = FolderWithGems(100);

        // A repaint costs 100 gems, leaving 0, so a second repaint shows the short-gems dialog. On
        // the role tab, buttonsecond toggles between the changed and the plain model.
        string output = Play(folder,
            "tap btn_carport", "wait 1", "tap buttonsecond", "wait 1", "tap color/3", "wait 1", "show colorprice",
            "tap changebutton", "wait 1", "show " + Top + "pic_gem", "show colorprice",
            "tap color/4", "wait 1", "tap changebutton", "wait 1", "show Panel_Dialog", "tap btn_close", "wait 1",
            "tap rolebutton", "wait 1", "tap buttonsecond", "wait 1", "show buttonsecond", "show role/player",
            "tap buttonsecond", "wait 1", "show buttonsecond", "show role/player");

        // The second "show colorprice" prints nothing because the next command echo follows it
        // directly; the price is gone once the colour is owned.
        PlayerRun.AssertInOrder(output, "pic_scrawl/colorprice", "Lab_number label=\"0\"", "> show colorprice\n> tap color/4",
            "Lab_text label=\"钻石不够!\"",
            "change/lab label=\"返回\"", "player/Role01_Change(Clone)",
            "change/lab label=\"变身\"", "player/Role01(Clone)");
        GameData save = PlayerRun.SavedGame(folder);
        Assert.Equal(0, save.GetGold());
        Assert.Equal(3, save.NewCarData.CacheData[0].color);
    }

    [Fact]
    public void BackReturnsToTheMenuAndAStartAgainFindsTheGarageAsLeft()
    {
        string folder = FolderWithGems(300);

        // Gems start at 300. Unlocking car 2 (200) and one repaint (100) leave 0, and one role
        // level takes gold from 500 to 400.
        string output = Play(folder,
            "tap ModelStage(Clone)", "wait 1", "tap but_up/but_up", "wait 1",
            "tap carbutton", "wait 1", "tap cars/2", "wait 1", "tap but_up/but_up", "wait 1",
            "tap buttonsecond", "wait 1", "tap color/3", "wait 1", "tap changebutton", "wait 1",
            "tap but_back/but_back", "wait 1", "show Panel_Main");
        // A second start over the same folder must show the unlocked car in play and the role at
        // level 2.
        string again = Play(folder, "tap btn_carport", "wait 1", "show cars", "tap rolebutton", "wait 1", "show " + Info + "level");

        PlayerRun.AssertInOrder(output, "> show Panel_Main", "top/pic_gold/Lab_number label=\"400\"", "top/pic_gem/Lab_number label=\"0\"",
            "ModelStage(Clone)/Role01(Clone)");
        // After back, nothing under UI-Role is printed, so the garage has closed.
        Assert.DoesNotContain("UI-Role(Clone)/", output.Substring(output.IndexOf("> show Panel_Main")));
        PlayerRun.AssertInOrder(again, "cars/1/lock", "cars/2/icon", "cars/2/choose", "cars/2/play", "level label=\"等    级:     2/11\"");
        GameData save = PlayerRun.SavedGame(folder);
        Assert.Equal(2, save.NewRoleData.CacheData[0].Level);
        Assert.Equal(2, save.NewCarData.OnPlayId);
        Assert.Equal(3, save.NewCarData.CacheData[2].color);
    }
}
