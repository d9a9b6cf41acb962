/*
 * Plays the activity panel through scripted player commands and checks both the printed output and
 * what was saved to the data folder. Every run goes through the menu, taps the activity button and
 * waits a second before the test's own commands. A test reuses its folder across runs, so a later
 * run starts from what the earlier one saved. Saved state is read either as GameData through
 * PlayerRun or, through Profile, as the DataManager profile taken from that folder.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The activity panel as a player runs it: the login calendar, the two packs, the gold-rush plays,
/// the card game and the close button.
/// </summary>
public class ActivityTests
{
    /// <summary>
    /// Node path of the panel's content. Asserts prefix it so the node they match must sit under
    /// the open panel.
    /// </summary>
    private const string Panel = "UI_Root/Anchor/Panel_Second/UI-active(Clone)/pic_bg/pci_show/";

    private static string Run(string folder, params string[] commands)
    {
        return PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[] { "tap btn_active/btn_active", "wait 1" }, commands, new[] { "quit" }));
    }

    /// <summary>
    /// The saved profile of a player's data folder, read (and changed) through DataManager.
    /// </summary>
    private static DataManager Profile(string folder, Action<DataManager> change = null)
    {
        // CachePlayerDataPath points at the player's folder only for the login call and the
        // change. Before returning, it is set back to the process's own folder, which is kept
        // here.
        string own = InProcessGame.DataFolder;
        InProcessGame.NewRun(false);
        GameTools.CachePlayerDataPath = folder;
        DataManager manager = DataManager.GetInstance();
        manager.ReceiveData(NetCommand.ELoginUser, null);
        // The change runs on the same manager that is returned, and only after the login call.
        if (change != null)
        {
            change(manager);
        }
        GameTools.CachePlayerDataPath = own;
        return manager;
    }

    [Fact]
    public void EachDaysRewardIsClaimedOnceAndTheNextOnTheNextDay()
    {
        string folder = PlayerRun.NewDataFolder();
        string first = Run(folder, "show pic_login", "tap pic_login/pic_1", "tap pic_login/pic_1", "wait 1",
            "show pic_login/pic_1", "show pic_gold/Lab_number");

        Assert.Contains(Panel + "pic_login/pic_1/award sprite=icon_gold", first);
        Assert.Contains(Panel + "pic_login/pic_7/award sprite=role02", first);
        // The second tap on the same day is refused with this message, so the reward is taken only
        // once.
        Assert.Contains("not tappable: pic_login/pic_1", first);
        Assert.Contains(Panel + "pic_login/pic_1/pic_get", first);
        Assert.Contains("pic_gold/Lab_number label=\"1000\"", first);

        DataManager profile = Profile(folder);
        Assert.Equal(1, profile.playerData.dailyRewardCount);
        Assert.Equal(1, profile.playerData.DailyIsReward);
        // Saving yesterday's day of month makes the next run see a new day. On the 1st,
        // AddDays(-1) gives the last day of the previous month, for example 31, which still
        // differs from today.
        Profile(folder, manager => manager.SaveUser("dayOfMonth", DateTime.Now.AddDays(-1).Day));

        string next = Run(folder, "show pic_login/pic_2", "tap pic_login/pic_2", "wait 1", "show pic_gem/Lab_number");

        Assert.Contains(Panel + "pic_login/pic_2/effect_denglujiangli(Clone)", next);
        Assert.Contains("pic_gem/Lab_number label=\"10\"", next);
        Assert.Equal(2, Profile(folder).playerData.dailyRewardCount);
    }

    [Fact]
    public void APackBoughtOnTheDialogIsGrantedAndStaysBought()
    {
        string folder = PlayerRun.NewDataFolder();
        // Both packs are bought in this one run, so the gold and gem totals asserted below include
        // both purchases.
        string bought = Run(folder, "tap pic_gift2/pic_one/pic_rmb/pic_buy", "wait 0.5", "show Panel_Dialog",
            "tap Dialog2(Clone)/btn_ok", "wait 0.5", "show pic_gift2/pic_one/pic_rmb/pic_buy/Lab1",
            "tap pic_gift1/pic_one/dollar/pic_rmb/pic_buy", "wait 0.5", "tap Dialog2(Clone)/btn_ok", "wait 0.5",
            "tap pic_bg/btn_close/btn_close", "wait 0.5", "show top");

        Assert.Contains("Dialog2(Clone)/Lab_text label=\"是否消费20人民币购买购买车神礼包？\"", bought);
        Assert.Contains("Dialog2(Clone)/rmb/Lab_number label=\"20\"", bought);
        Assert.Contains("pic_buy/Lab1 label=\"已购买\"", bought);
        DataManager profile = Profile(folder);
        Assert.Equal(1, profile.playerData.isBuyChenshen);
        Assert.NotNull(profile.GetCarByID(1002));
        Assert.Contains("pic_gold/Lab_number label=\"2500\"", bought);
        Assert.Contains("pic_gem/Lab_number label=\"120\"", bought);
        GameData saved = PlayerRun.SavedGame(folder);
        // In GameData, money is what pic_gold shows and gold is what pic_gem shows, as these two
        // checks tie each value to its label.
        Assert.Equal(2500, saved.GetMoney());
        Assert.Equal(120, saved.GetGold());

        // A second run on the same folder checks that the purchase was kept: the label still reads
        // as bought, and tapping opens no dialog.
        string again = Run(folder, "show pic_gift2/pic_one/pic_rmb/pic_buy/Lab1", "tap pic_gift2/pic_one/pic_rmb/pic_buy", "wait 0.5", "show Panel_Dialog");

        Assert.Contains("pic_buy/Lab1 label=\"已购买\"", again);
        Assert.DoesNotContain("Dialog2(Clone)", again);
    }

    [Fact]
    public void GoldRushPlaysAreBoughtWithGemsAndAPlayStartsTheLoading()
    {
        string folder = PlayerRun.NewDataFolder();
        string poor = Run(folder, "show pic_gold/Lab_num", "tap pic_gold/btn_add", "tap tip/btn_add", "tap tip/btn_add",
            "tap tip/btn_cut", "show tip/Lab_gold", "tap tip/btn_sure", "wait 0.5", "show Panel_Dialog");

        Assert.Contains("pic_gold/Lab_num label=\"次数: 2/2\"", poor);
        Assert.Contains("tip/Lab_gold label=\"10\"", poor);
        Assert.Contains("CommonDialog(Clone)/Lab_text label=\"钻石不够!\"", poor);

        // Ten gems, added through AddGold, are written to the save between the two runs. Spending
        // them leaves pic_gem at 0, and the play count label can go above its maximum (4/2).
        PlayerRun.ChangeSave(folder, save => save.AddGold(10));
        string rich = Run(folder, "tap pic_gold/btn_add", "tap tip/btn_add", "tap tip/btn_sure", "show pic_gold/Lab_num",
            "show pic_gem/Lab_number", "tap pic_gold/btn_go", "wait 0.2", "show pic_gold/Lab_num", "show Panel_Loading/UILoading(Clone)", "wait 3");

        Assert.Contains("pic_gold/Lab_num label=\"次数: 4/2\"", rich);
        Assert.Contains("pic_gem/Lab_number label=\"0\"", rich);
        Assert.Contains("pic_gold/Lab_num label=\"次数: 3/2\"", rich);
        Assert.Contains("Anchor/Panel_Loading/UILoading(Clone)", rich);
        // Starting a play closes the activity panel, which the runner logs as this close line.
        Assert.Contains("close name:UI-active(Clone)", rich);
    }

    [Fact]
    public void CardGamePairsScoreAndAReachedTierIsClaimedOnce()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = Run(folder, "tap content1/pic_go", "wait 0.5", "tap start/start", "wait 0.5", "tap Card/5/5",
            "show num/Lab_num", "wait 4", "tap Card/1/1", "tap Card/3/3", "wait 2", "show num/Lab_num",
            "tap Card/1/1", "wait 1", "tap Card/2/2", "wait 1", "tap Card/3/3", "wait 1", "tap Card/4/4", "wait 2",
            "show reward1", "tap btn_get/btn_get", "wait 0.5", "tap btn_get/btn_get", "wait 0.5", "tap pic_bg/back", "wait 0.5",
            "show pic_gold/Lab_number");

        // The count label reads 10 after the first card is turned and 8 after two more cards are
        // tapped.
        Assert.Contains("num/Lab_num label=\"10\"", output);
        Assert.Contains("num/Lab_num label=\"8\"", output);
        Assert.Contains("reward/reward1/effect", output);
        Assert.Contains("pic_gold/Lab_number label=\"1000\"", output);
        BaseCardData cards = PlayerRun.SavedGame(folder).CardDataInfo;
        Assert.Equal(40, cards.score);
        Assert.Equal(4, cards.haveCardNum);
        // btn_get is tapped twice, yet only the first tier's flag is set, so a reached tier is
        // claimed only once.
        Assert.Equal(new[] { true, false, false }, cards.isOvers);
    }

    [Fact]
    public void CloseSavesAndClosesThePanel()
    {
        string output = Run(PlayerRun.NewDataFolder(), "tap pic_login/pic_1", "tap pic_bg/btn_close/btn_close", "wait 0.5", "show Panel_Second/UI-active(Clone)");

        // closing starts at the close tap. Cache.bin must appear before the next wait, so the save
        // is written during the tap itself and not after the wait.
        string closing = output.Substring(output.IndexOf("> tap pic_bg/btn_close/btn_close", StringComparison.Ordinal));
        Assert.Contains("Cache.bin", closing.Substring(0, closing.IndexOf("> wait", StringComparison.Ordinal)));
        Assert.Contains("close name:UI-active(Clone)", closing);
        Assert.DoesNotContain("Anchor/Panel_Second/UI-active(Clone)", closing);
    }
}
