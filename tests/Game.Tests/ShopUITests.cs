/*
 * Drives the shop in two ways. The player process takes a script of taps, waits and show commands,
 * and its printed output is searched. The in-process game gets one queued pay answer before each
 * purchase. The first test checks that each menu button opens the shop on its own tab, that a pack
 * tap sends a pay request, and that with no paid answer nothing is granted on screen or in the
 * save. The second pays for a pack and a bundle and reads the grants from GameData and the scene.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The shop: the menu's buttons open it on their tab, and its packs and bundles go through the pay
/// SDK, which grants them only when paid.
/// </summary>
public class ShopUITests
{
    [Fact]
    public void MenuButtonsOpenTheirTabAndAnUnpaidPackGrantsNothing()
    {
        // A fresh data folder means no earlier save can affect the gold read at the end.
        string data = PlayerRun.NewDataFolder();
        // After ToMenu, the shop is opened from the gem's add button, a Gold-tab pack is tapped,
        // the shop is closed, then it is reopened from btn_shop to see which tab that button
        // selects.
        string output = PlayerRun.Run(data, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "tap pic_gem/but_add", "wait 1", "show UI-Shop(Clone)",
            "tap Btn_Gold/Item_Shop(Clone)/Btn_ItemFrame", "wait 1", "show pic_gem",
            "tap Btn_Exit", "wait 1", "tap btn_shop", "wait 1", "show LabFrame", "quit",
        }));

        // The gem's add button opens the shop on the Gold tab, whose rows are Item_Shop clones
        // with amount and price labels.
        Assert.Contains("LabFrame/Btn_Gold toggle=True", output);
        Assert.Contains("Btn_Gold/Item_Shop(Clone)/Btn_ItemFrame/Lab_ItemNum label=\"60钻石\"", output);
        Assert.Contains("Btn_Gold/Item_Shop(Clone)/Btn_ItemFrame/Lab_Price label=\"6\"", output);
        // While the Gold tab is selected, no pack row exists under Btn_Dollar.
        Assert.DoesNotContain("Btn_Dollar/Item_Shop(Clone)", output);
        // Gift rows are named by their id, so 300005 is a bundle row rather than an Item_Shop
        // clone.
        Assert.Contains("Bnt_Gift/300005/Btn_ItemFrame/Lab_ItemNum label=\"车手B战车B礼包\"", output);
        Assert.Contains("Bnt_Gift/300005/Btn_ItemFrame/Lab_Price label=\"20\"", output);
        // The tap only sends a pay request carrying the pack's product id; unanswered, it leaves
        // the gems at 0 and the saved gold at 0.
        Assert.Contains("SDKPay {\"productId\":\"100001\"", output);
        Assert.Contains("pic_gem/Lab_number label=\"0\"", output);
        Assert.Contains("close name:UI-Shop(Clone)", output);
        Assert.Contains("LabFrame/Btn_Dollar toggle=True", output);
        Assert.Equal(0, PlayerRun.SavedGame(data).GetGold());
    }

    [Fact]
    public void PaidPackGrantsItsFirstItemAndAPaidBundleGrantsAllAndLeavesTheList()
    {
        InProcessGame.StartPlayer();
        InProcessGame.Run(PlayerRun.ToMenu);
        InProcessGame.Run("tap pic_gem/but_add", "wait 1");

        // Each queued paid answer serves one pay request, so it is queued right before the tap
        // that sends that request.
        AndroidJavaObject.AnswerNextPayPaid();
        InProcessGame.Run("tap Btn_Gold/Item_Shop(Clone)/Btn_ItemFrame", "wait 1", "tap 300005/Btn_ItemFrame", "wait 1");
        AndroidJavaObject.AnswerNextPayPaid();
        // The second answer is queued before btn_yes, the tap that sends the bundle's pay request.
        InProcessGame.Run("tap btn_yes/btn_yes", "wait 1", "tap btn_shop", "wait 1");

        // The pack adds 60 gems while gold keeps the starting 500.
        Assert.Equal("60", InProcessGame.Label("pic_gem/Lab_number"));
        Assert.Equal("500", InProcessGame.Label("pic_gold/Lab_number"));
        Assert.True(GameData.GetInstance().CheckIsHaveRole(40002));
        Assert.True(GameData.GetInstance().CheckIsHaveCar(1002));
        Assert.Equal(6, GameData.GetInstance().SuperChangeNum);
        // After reopening, the bought bundle's row is gone while bundle 300006 is still listed.
        Assert.Null(Player.Program.Find("Bnt_Gift/300005"));
        Assert.NotNull(Player.Program.Find("Bnt_Gift/300006"));
    }
}
