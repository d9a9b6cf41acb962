/*
 * Opens the menu's achievement list in the player process and checks its rows, claims, red dot and
 * save. PlayerRun.After takes the output of one command. The first test claims achievement 13,
 * checks the gems and the red dot, closes the list, and reopens it. The second closes the list
 * right after opening it, then checks that the reopened list holds every achievement.
 */
using Xunit;

/// <summary>
/// The achievement list opened from the menu: the achievements only, a met one claimed once, the
/// red dot, saving on close.
/// </summary>
public class UIAchieveTests
{
    [Fact]
    public void MetAchievementIsClaimedOnceAndSavedOnClose()
    {
        // The close tap also serves as the key for After, so this text must match the scripted
        // command exactly.
        const string close = "tap UIAchieve(Clone)/pic_bg/top/close";
        string folder = PlayerRun.NewDataFolder();
        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "show btn_achievement/pic_point", "tap btn_achievement", "wait 1", "show UIAchieve(Clone)", "tap item/6", "tap item/13",
            "show pic_gem/Lab_number", "show Anchor/btn_achievement", close, "tap btn_achievement", "show item/13", "quit",
        }));

        // The red dot is shown before anything is claimed.
        Assert.Contains("btn_achievement/pic_point", PlayerRun.After(output, "show btn_achievement/pic_point"));
        string list = PlayerRun.After(output, "show UIAchieve(Clone)");
        Assert.Contains("grid/task/title/des label=\"拥有1辆战车\"", list);
        Assert.Contains("item/begin/Label label=\"1/2\"", list);
        Assert.Contains("label=\"称号星星达到6颗\"", list);
        // The list shows the achievement rows and no row labelled as the garage.
        Assert.DoesNotContain("label=\"车库\"", list);
        // Row 6 is not active, so tapping it finds nothing. Row 13's claim brings the gems to 10.
        Assert.Contains("no active object at item/6", PlayerRun.After(output, "tap item/6"));
        Assert.Contains("label=\"10\"", PlayerRun.After(output, "show pic_gem/Lab_number"));
        // Once the claim is taken, the menu button's red dot is gone.
        Assert.DoesNotContain("pic_point", PlayerRun.After(output, "show Anchor/btn_achievement"));
        // Closing the list writes Cache.bin.
        Assert.Contains("Cache.bin", PlayerRun.After(output, close));
        // After reopening, showing row 13 prints nothing.
        Assert.Equal("", PlayerRun.After(output, "show item/13"));

        GameData saved = PlayerRun.SavedGame(folder);
        // The save holds task 13 as claimed and 10 gems.
        Assert.Equal(1, saved.TaskData.SucceTasks[13].isOver);
        Assert.Equal(10, saved.GetGold());
    }

    /// <summary>
    /// The list closed before all its rows were built shows every achievement when opened again.
    /// </summary>
    [Fact]
    public void ClosedBeforeItsRowsWereBuiltTheListShowsThemAllWhenOpenedAgain()
    {
        // There is no wait between opening and closing, so the close comes before the rows are
        // built. The wait after reopening gives the list time to build.
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "tap btn_achievement", "tap UIAchieve(Clone)/pic_bg/top/close", "tap btn_achievement", "wait 1", "show grid", "quit",
        }));

        string list = PlayerRun.After(output, "show grid");
        Assert.Contains("des label=\"拥有1辆战车\"", list);
        Assert.Contains("des label=\"拥有2名车手\"", list);
        Assert.Contains("des label=\"称号星星达到6颗\"", list);
        Assert.Contains("des label=\"累计获得5000金币\"", list);
        Assert.DoesNotContain("LogException", output);
    }
}
