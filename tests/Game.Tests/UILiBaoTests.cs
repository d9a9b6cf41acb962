/*
 * Plays the menu's change button in a full run and reads the printed output to check the pack's
 * price and card-count labels. It also checks that buying sends an SDK pay request, and that the
 * card count shown and saved stays at 3 when the purchase is not completed.
 */
using Xunit;

/// <summary>
/// The super-change card pack opened by the menu's change button.
/// </summary>
public class UILiBaoTests
{
    [Fact]
    public void ChangeButtonShowsThePackAndAnUnpaidBuyKeepsTheCards()
    {
        string data = PlayerRun.NewDataFolder();
        string output = PlayerRun.Run(data, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "tap change", "wait 1", "show UI-libao(Clone)", "tap btn_sure", "wait 1", "show change/num",
            "tap change", "wait 1", "tap btn_close", "wait 1", "show UI-libao(Clone)", "quit",
        }));

        Assert.Contains("pic_di/Lab_num1 label=\"2元\"", output);
        Assert.Contains("pic_di/Lab_num2 label=\"[FFF700FF]数量[-] 5 张超级变身卡\"", output);
        Assert.Contains("SDKPay {\"productId\":\"300004\"", output);
        Assert.Contains("change/num label=\"3\"", output);
        // Only the output after the last show is searched, so the window's earlier appearance is
        // ignored and it must be gone after the close.
        Assert.DoesNotContain("/UI-libao(Clone)", output.Substring(output.LastIndexOf("> show")));
        Assert.Equal(3, PlayerRun.SavedGame(data).SuperChangeNum);
    }
}
