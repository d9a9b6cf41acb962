using Xunit;

/// <summary>
/// A chapter's star chest claimed through the player: its claim button pays once.
/// </summary>
public class UIRewardTests
{
    /// <summary>
    /// Two taps on the chest's claim button before the popup closes grant its gold once.
    /// </summary>
    [Fact]
    public void TwoQuickTapsOnTheClaimGrantTheChestOnce()
    {
        string folder = PlayerRun.NewDataFolder();
        PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[] { "quit" }));
        PlayerRun.ChangeSave(folder, game => game.AddTitleStar(3));

        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "tap btn_gq/pic_bg/pic_bg", "wait 1", "tap grid/0", "wait 1", "tap Slider/0/0", "wait 1",
            "tap UI-reward(Clone)/btn_sure/btn_sure", "tap UI-reward(Clone)/btn_sure/btn_sure", "wait 1", "quit",
        }));
        GameData saved = PlayerRun.SavedGame(folder);

        Assert.Equal(1000, saved.GetMoney());
        Assert.True(saved.Grades[0].isGetGifts[0]);
        Assert.DoesNotContain("LogException", output);
    }
}
