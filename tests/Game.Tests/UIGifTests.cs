/*
 * Checks the pop_window gift offers in a full player run whose guide flags are set before it
 * reaches the menu. The first test sees the login pack appear by itself and closes it, then opens
 * the random role-and-car offer and follows its close into the shop. The second gives the player
 * bundles to show that owned ones are skipped and that, once all are owned, the callback runs with
 * no window shown.
 */
using Xunit;

/// <summary>
/// The gift offers of pop_window that the personal settings ask for, for a player past the
/// tutorial's end (guide steps 30 and 31 done), and the choice of the random role and car bundle.
/// </summary>
public class UIGifTests
{
    private static void StartPastTheTutorial()
    {
        InProcessGame.StartPlayer();
        // The flags are set before Run so they are already in place when the menu starts.
        GameData.GetInstance().GuideDatas[30] = true;
        GameData.GetInstance().GuideDatas[31] = true;
        InProcessGame.Run(PlayerRun.ToMenu);
    }

    [Fact]
    public void FirstLoginPackAndRandomGiftShowTheOfferAndCloseLetsTheMenuGoOn()
    {
        StartPastTheTutorial();
        Assert.Equal("超值大礼包", InProcessGame.Label("pop_window(Clone)/pic_bg/gift/lab_title"));
        Assert.Equal("超值大礼包", InProcessGame.Label("pop_window(Clone)/pic_bg/gift/lab_explain"));
        Assert.Equal("0.1元", InProcessGame.Label("pop_window(Clone)/pic_rmb/Lab_num"));
        // Closing must remove the window entirely, since the assertion looks for any pop_window
        // clone.
        InProcessGame.Run("tap btn_close", "wait 1");
        Assert.Null(Player.Program.Find("pop_window(Clone)"));

        GameTools.OpenRandomGif();
        InProcessGame.Run("wait 1");
        Assert.Equal("车手B战车B礼包", InProcessGame.Label("pop_window(Clone)/pic_bg/gift/lab_title"));
        Assert.Equal("车手B与战车B", InProcessGame.Label("pop_window(Clone)/pic_bg/gift/lab_explain"));
        Assert.Equal("20元", InProcessGame.Label("pop_window(Clone)/pic_rmb/Lab_num"));
        // The shop button must still work after the close, showing that the closed offer no longer
        // stands in front of the menu.
        InProcessGame.Run("tap btn_close", "wait 1", "tap btn_shop", "wait 1");
        Assert.Null(Player.Program.Find("pop_window(Clone)"));
        Assert.NotNull(Player.Program.Find("UI-Shop(Clone)"));
    }

    [Fact]
    public void RandomGiftSkipsAnOwnedBundleAndRunsTheCallbackWhenAllAreOwned()
    {
        StartPastTheTutorial();
        InProcessGame.Run("tap btn_close", "wait 1");
        // With role 40002 and car 1002 owned, the bundle shown first in the other test is ruled
        // out and the pick lands on the next one.
        GameData.GetInstance().AddRole(40002);
        GameData.GetInstance().AddCar(1002);
        bool goneOn = false;

        GameManager.GetInstance().OpenRoleOrCarGifByRandom(() => goneOn = true);
        InProcessGame.Run("wait 1");
        Assert.Equal("车手C战车C礼包", InProcessGame.Label("pop_window(Clone)/pic_bg/gift/lab_title"));
        InProcessGame.Run("tap btn_close", "wait 1");
        // When a window is shown, the callback runs after it is closed.
        Assert.True(goneOn);

        goneOn = false;
        // With these owned too, no bundle is left, so no window opens and the callback runs
        // straight away.
        GameData.GetInstance().AddRole(40003);
        GameData.GetInstance().AddCar(1003);
        GameManager.GetInstance().OpenRoleOrCarGifByRandom(() => goneOn = true);
        InProcessGame.Run("wait 1");
        Assert.True(goneOn);
        Assert.Null(Player.Program.Find("pop_window(Clone)"));
    }
}
