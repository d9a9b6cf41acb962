/*
 * Checks the pay path from GameManager.BuyByProductId to the caller's paid or refused handler.
 * AndroidJavaObject.AnswerNextPayPaid makes the next payment succeed; in these tests a request
 * without it is refused. Handlers only run after frames pass, hence the wait commands. Each test
 * first starts the player at the menu so that GameManager exists.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The pay path: GameManager.BuyByProductId to the pay SDK stand-in and back through zSDKCallback
/// to the caller's handlers, here those of the gift popup, which grant the goods.
/// </summary>
public class GameManagerPayTests
{
    private static GameManager StartAtMenu()
    {
        InProcessGame.StartPlayer();
        InProcessGame.Run(PlayerRun.ToMenu);
        return GameManager.GetInstance();
    }

    [Fact]
    public void ASecondRequestWhileOneIsPendingIsIgnored()
    {
        GameManager manager = StartAtMenu();
        string answers = "";

        AndroidJavaObject.AnswerNextPayPaid();
        manager.BuyByProductId(manager.GetPayParam(100001), () => answers += "paid1 ", () => answers += "refused1 ");
        // This request is sent before the first one is answered, so neither of its handlers ever
        // runs.
        manager.BuyByProductId(manager.GetPayParam(100002), () => answers += "paid2 ", () => answers += "refused2 ");
        InProcessGame.Run("wait 1");

        Assert.Equal("paid1 ", answers);
    }

    [Fact]
    public void ARefusedPaymentGrantsNothingAndFreesTheNextRequest()
    {
        GameManager manager = StartAtMenu();
        manager.OpenUIGif(300005, null);
        // No paid answer is set, so tapping yes refuses the gift. The popup closes, no goods are
        // granted and SuperChangeNum stays at 3.
        InProcessGame.Run("wait 1", "tap btn_yes/btn_yes", "wait 1");

        Assert.Null(Player.Program.Find("pop_window(Clone)"));
        Assert.False(GameData.GetInstance().CheckIsHaveRole(40002));
        Assert.False(GameData.GetInstance().CheckIsHaveCar(1002));
        Assert.Equal(3, GameData.GetInstance().SuperChangeNum);

        bool answered = false;
        // The handler for a paid result may be null. Because the refused handler runs here, the
        // earlier refusal has cleared the pending request.
        manager.BuyByProductId(manager.GetPayParam(300004), null, () => answered = true);
        InProcessGame.Run("wait 1");
        Assert.True(answered);
    }

    [Fact]
    public void ASuccessGrantsThatProductsGoods()
    {
        GameManager manager = StartAtMenu();
        manager.OpenUIGif(300005, null);
        // The first gift is closed before 300006 opens so that only one popup is shown.
        InProcessGame.Run("wait 1", "tap btn_close", "wait 1");
        manager.OpenUIGif(300006, null);
        InProcessGame.Run("wait 1");

        AndroidJavaObject.AnswerNextPayPaid();
        InProcessGame.Run("tap btn_yes/btn_yes", "wait 1");

        Assert.True(GameData.GetInstance().CheckIsHaveRole(40003));
        Assert.True(GameData.GetInstance().CheckIsHaveCar(1003));
        // Gift 300006 grants role 40003 and car 1003, not gift 300005's role, and raises
        // SuperChangeNum from 3 to 6.
        Assert.False(GameData.GetInstance().CheckIsHaveRole(40002));
        Assert.Equal(6, GameData.GetInstance().SuperChangeNum);
        Assert.Null(Player.Program.Find("pop_window(Clone)"));
    }
}
