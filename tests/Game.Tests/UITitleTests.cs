/*
 * Opens the title ladder from the menu icon in a fresh save, checks its rows through the printed
 * output, then closes it and checks that nothing is left.
 */
using Xunit;

/// <summary>
/// The title ladder opened from the menu's title icon.
/// </summary>
public class UITitleTests
{
    [Fact]
    public void TitleIconListsEveryRankWithItsNeedsAndFramesTheCurrentOne()
    {
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "tap ICON/pic_bg", "show UITitle(Clone)", "tap btn_close", "show UITitle(Clone)/pic_bg", "quit",
        }));

        string ladder = PlayerRun.After(output, "show UITitle(Clone)");
        Assert.Contains("grid/title/name label=\"新手\"", ladder);
        Assert.Contains("grid/title/starnum label=\"0\"", ladder);
        Assert.Contains("grid/title/choose", ladder);
        Assert.Contains("label=\"分数加成: 10%\"", ladder);
        Assert.Contains("label=\"金币加成: 10%\"", ladder);
        // Each rank name is followed by its needed count, and the pairs must appear in this order.
        // Each search therefore starts where the previous match was found, and a missing or
        // misplaced label fails with that label as the message.
        string[] needs = { "label=\"车手\"", "label=\"3\"", "label=\"高手\"", "label=\"6\"", "label=\"大师\"", "label=\"12\"", "label=\"车神\"", "label=\"20\"" };
        int at = 0;
        foreach (string need in needs)
        {
            at = ladder.IndexOf(need, at, System.StringComparison.Ordinal);
            Assert.True(at >= 0, need);
        }
        // Exactly one row carries the choose frame: the first rank for a new player.
        Assert.Single(ladder.Split('\n'), line => line.EndsWith("/choose"));
        // After the close, showing the window's background prints nothing.
        Assert.Equal("", PlayerRun.After(output, "show UITitle(Clone)/pic_bg"));
    }
}
