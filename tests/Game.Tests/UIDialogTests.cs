/*
 * Checks through the started player that a failed gem or gold spend shows the shared dialog and
 * that its OK opens the shop on the matching tab.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The "not enough" dialog of a purchase in gems or gold, whose OK opens the shop on that tab.
/// </summary>
public class UIDialogTests
{
    [Fact]
    public void NotEnoughGemsOrGoldOkOpensTheShopOnThatTab()
    {
        InProcessGame.StartPlayer();
        InProcessGame.Run(PlayerRun.ToMenu);

        // UseGold spends gems and UseMoney spends gold, as the tabs checked below show.
        Assert.False(GameData.GetInstance().UseGold(100));
        InProcessGame.Run("wait 1");
        Assert.Equal("钻石不够!", InProcessGame.Label("CommonDialog(Clone)/Lab_text"));
        InProcessGame.Run("tap CommonDialog(Clone)/btn_ok", "wait 1");
        Assert.Null(Player.Program.Find("CommonDialog(Clone)"));
        Assert.True(Player.Program.Find("LabFrame/Btn_Gold").GetComponent<UIToggle>().value);

        // Leaving the shop first lets the second OK open it again.
        InProcessGame.Run("tap Btn_Exit", "wait 1");
        Assert.False(GameData.GetInstance().UseMoney(1000));
        InProcessGame.Run("wait 1");
        Assert.Equal("金币不够!", InProcessGame.Label("CommonDialog(Clone)/Lab_text"));
        InProcessGame.Run("tap CommonDialog(Clone)/btn_ok", "wait 1");
        Assert.True(Player.Program.Find("LabFrame/Btn_Dollar").GetComponent<UIToggle>().value);
    }
}
