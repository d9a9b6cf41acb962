/*
 * Plays scripted menu sessions against a fresh data folder and checks the task panel two ways:
 * through the printed output, cut into sections with PlayerRun.After, and through the game saved
 * on quit. Claims change the gold label, the row order, the star row and the red dot. The last
 * test edits the saved login day by reflection and replays the menu to see the daily reset.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

/// <summary>
/// The daily task list opened from the menu: claims, the five stars and their bonus, "go", the red
/// dot, saving on close, and the reset on a new login day.
/// </summary>
public class UITaskTests
{
    /// <summary>
    /// Every test closes the panel with this tap, and the close is what writes the save the final
    /// asserts read.
    /// </summary>
    private const string Close = "tap UI-task(Clone)/pic_bg/top/close";

    [Fact]
    public void MetTaskIsClaimedOnceAndSortedDownAndGoOpensItsScreen()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "show btn_task/pic_point", "tap btn_task", "show grid/task", "tap item/2", "tap item/1",
            "show top/pic_gold/Lab_number", "show UI-reward/Label", "show grid", "tap item/9", "show Anchor/btn_task",
            Close, "tap btn_task", "tap item/begin/3", "show Panel_Second/UI-Shop(Clone)", "show UI-task(Clone)", "quit",
        }));

        // The red dot shows before any claim because a task is already met at the start.
        Assert.Contains("btn_task/pic_point", PlayerRun.After(output, "show btn_task/pic_point"));
        string first = PlayerRun.After(output, "show grid/task");
        Assert.Contains("grid/task/title/des label=\"拥有1辆战车\"", first);
        Assert.Contains("grid/task/item/begin/Label label=\"1/1\"", first);
        Assert.Contains("grid/task/item/begin/slider slider=1", first);
        // At this point only item/1 has an active claim button; tapping item/2 finds nothing.
        Assert.Contains("no active object at item/2", PlayerRun.After(output, "tap item/2"));
        // The gold label reads 700 right after the first claim, and the saved 1000 means 300 more
        // is added later in this session.
        Assert.Contains("label=\"700\"", PlayerRun.After(output, "show top/pic_gold/Lab_number"));
        Assert.Contains("label=\"恭喜获得金币\"", PlayerRun.After(output, "show UI-reward/Label"));
        string sorted = PlayerRun.After(output, "show grid");
        Assert.Contains("grid/task/title label=\"车手\"", sorted);
        Assert.Contains("label=\"无尽模式单局行驶1000米\"", sorted);
        Assert.Contains("item/begin/Label label=\"0/1000\"", sorted);
        // The claimed task sorts below the unclaimed ones: the 车库 title must come after the 大富
        // title, and the grid must end on an item/over entry.
        Assert.True(sorted.LastIndexOf("label=\"车库\"", StringComparison.Ordinal) > sorted.LastIndexOf("label=\"大富\"", StringComparison.Ordinal));
        Assert.EndsWith("item/over\n", sorted);
        // With nothing left to claim, the red dot is gone.
        Assert.DoesNotContain("pic_point", PlayerRun.After(output, "show Anchor/btn_task"));
        // Closing the panel writes Cache.bin, which is why the saved game reflects the claims.
        Assert.Contains("Cache.bin", PlayerRun.After(output, Close));
        Assert.Contains("Panel_Second/UI-Shop(Clone)", PlayerRun.After(output, "show Panel_Second/UI-Shop(Clone)"));
        Assert.DoesNotContain("UI-task", PlayerRun.After(output, "show UI-task(Clone)"));

        GameData saved = PlayerRun.SavedGame(folder);
        // isOver is 1 for the claimed task and 0 for the one still unmet.
        Assert.Equal(1, saved.TaskData.DayTasks[1].isOver);
        Assert.Equal(0, saved.TaskData.DayTasks[2].isOver);
        Assert.Equal(1000, saved.GetMoney());
    }

    [Fact]
    public void FifthClaimLightsTheLastStarAndTheBonusIsGrantedOnce()
    {
        string folder = PlayerRun.NewDataFolder();
        // Five claims are spread over three opens of the panel. The bonus button is tapped after
        // only two, and the gem label must stay at 0.
        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "tap btn_task", "tap item/1", "tap item/9", "tap sure/pic_gold", "show top/pic_gem/Lab_number", Close,
            "tap btn_task", "tap item/10", "tap item/11", Close,
            "tap btn_task", "tap item/12", "show gridsure", "tap sure/pic_gold", "show sure", "show pic_gem/Lab_number", "quit",
        }));

        Assert.Contains("label=\"0\"", PlayerRun.After(output, "show top/pic_gem/Lab_number"));
        // The fifth claim lights star5. The bonus then pays 30 gems once, after which the sure row
        // shows over and no longer has its pic_gold button.
        Assert.Contains("star5/light", PlayerRun.After(output, "show gridsure"));
        string sure = PlayerRun.After(output, "show sure");
        Assert.Contains("sure/over", sure);
        Assert.DoesNotContain("pic_gold", sure);
        Assert.Contains("label=\"30\"", PlayerRun.After(output, "show pic_gem/Lab_number"));

        GameData saved = PlayerRun.SavedGame(folder);
        Assert.Equal(5, saved.TaskData.SumOverDayTask);
        // SumOverDayTask counts the five claims, and IsGetOther is 1 once the bonus has been
        // taken.
        Assert.Equal(1, saved.TaskData.IsGetOther);
        Assert.Equal(30, saved.GetGold());
    }

    [Fact]
    public void NewLoginDayResetsTheDailyTasksAndTheirClaims()
    {
        string folder = PlayerRun.NewDataFolder();
        PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[] { "tap btn_task", "tap item/1", Close, "quit" }));
        GameData saved = PlayerRun.SavedGame(folder);
        Assert.Equal(1, saved.TaskData.DayTasks[1].isOver);
        // LoginDay is private, so reflection sets it to yesterday in the same yyyy-MM-dd form,
        // which makes the next start a new login day.
        PlayerRun.ChangeSave(folder, save => typeof(GameData).GetField("LoginDay", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(save, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")));

        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "tap btn_task", "show item/1", "show gridsure", "show top/pic_gold/Lab_number", "quit",
        }));

        // The run prints difDay when it detects the day change.
        Assert.Contains("difDay", output);
        // item/1 is claimable again and no star is lit, while the gold label stays at 700 because
        // money earned the day before is kept.
        Assert.Contains("item/1", PlayerRun.After(output, "show item/1"));
        Assert.DoesNotContain("light", PlayerRun.After(output, "show gridsure"));
        Assert.Contains("label=\"700\"", PlayerRun.After(output, "show top/pic_gold/Lab_number"));
        Assert.Equal(0, PlayerRun.SavedGame(folder).TaskData.DayTasks[1].isOver);
    }
}
