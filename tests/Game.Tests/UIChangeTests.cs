/*
 * Drives the CD-key redeem panel the way a player would: each test opens the panel in a fresh run,
 * types a code into its input and clicks confirm, then reads money, gold and the kept-codes string
 * GifKey back from GameData. The third test puts a hand-written table in place of the CDkey table
 * and restores it afterward, so the grant rules are checked against known rows.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// UIChange's rules for a CD-key: which codes are refused, what a row grants, and how the used
/// codes are kept.
/// </summary>
public class UIChangeTests
{
    /// <summary>
    /// The panel opened on the CD-key table in a new run, beside a main menu.
    /// </summary>
    private static GameObject Open()
    {
        // A fresh run comes first so that balances and GifKey start from the new-run state the
        // assertions compare against.
        InProcessGame.NewRun(true);
        GameObject panel = NGUITools.AddChild(new GameObject("Panel_Second"), Resources.Load("Prefabs/UI/UI_change") as GameObject);
        // A frame is run after the prefab is added so that the panel is live before the test
        // writes to its input.
        EngineLoop.RunFrame();
        GameManager.GetInstance().uiMain = new GameObject("UI-Main");
        return panel;
    }

    /// <summary>
    /// Each call is one full submit: the input value is set first, then OnClick goes to the confirm
    /// button, which acts on whatever the input holds at that moment.
    /// </summary>
    private static void Redeem(GameObject panel, string code)
    {
        panel.transform.Find("pic_bg/pic_frame").GetComponent<UIInput>().value = code;
        panel.transform.Find("pic_bg/but_yes").SendMessage("OnClick");
    }

    [Fact]
    public void RefusedCodesGrantNothingAndAreNotKept()
    {
        GameObject panel = Open();
        int money = GameData.GetInstance().GetMoney();
        int gold = GameData.GetInstance().GetGold();

        // An empty code and a code missing from the table must both leave the balances untouched
        // and GifKey empty.
        Redeem(panel, "");
        Redeem(panel, "NOSUCH");

        Assert.Equal(money, GameData.GetInstance().GetMoney());
        Assert.Equal(gold, GameData.GetInstance().GetGold());
        Assert.Equal(string.Empty, GameData.GetInstance().GifKey);
    }

    [Fact]
    public void AValidCodeGrantsGoldAndGemsOnce()
    {
        GameObject panel = Open();
        int money = GameData.GetInstance().GetMoney();
        int gold = GameData.GetInstance().GetGold();

        // The second submit of the same code must be refused, so the totals rise by one grant only
        // (1000 money, 200 gold) and GifKey holds the code once.
        Redeem(panel, "CARGIFT2024");
        Redeem(panel, "CARGIFT2024");

        Assert.Equal(money + 1000, GameData.GetInstance().GetMoney());
        Assert.Equal(gold + 200, GameData.GetInstance().GetGold());
        Assert.Equal("CARGIFT2024", GameData.GetInstance().GifKey);
    }

    [Fact]
    public void UsedCodesAreWholeEntriesAndOtherIdsOrEmptyCellsGrantNothing()
    {
        // The real table is saved before the swap so that the finally block can put it back even
        // if an assertion fails.
        var table = LocalData.AllTable["CDkey"];
        // Traced through the asserts below, GIFT's five of 10001 become money, GIFTPLUS's seven of
        // 10003 become gold, its nine of 10002 grant neither, and GIFT's empty second cells grant
        // nothing.
        LocalData.SetLocalData("key,item1,item1Count,item2,item2Count\nGIFT,10001,5,,\nGIFTPLUS,10002,9,10003,7\n", "CDkeyRules");
        LocalData.AllTable["CDkey"] = LocalData.AllTable["CDkeyRules"];
        try
        {
            GameObject panel = Open();
            // Seeding GifKey with GIFTPLUS marks it used, so its submit below is refused, while
            // GIFT still redeems even though it is a prefix of GIFTPLUS.
            GameData.GetInstance().GifKey = "GIFTPLUS";
            int money = GameData.GetInstance().GetMoney();
            int gold = GameData.GetInstance().GetGold();

            Redeem(panel, "GIFT");
            Redeem(panel, "GIFTPLUS");

            Assert.Equal(money + 5, GameData.GetInstance().GetMoney());
            Assert.Equal(gold, GameData.GetInstance().GetGold());
            // A newly kept code is appended after the existing ones with a semicolon between.
            Assert.Equal("GIFTPLUS;GIFT", GameData.GetInstance().GifKey);

            // Once GifKey is cleared, GIFTPLUS redeems: money stays at +5 because 10002 grants
            // nothing, and gold rises by 7 from 10003.
            GameData.GetInstance().GifKey = string.Empty;
            Redeem(panel, "GIFTPLUS");
            Assert.Equal(money + 5, GameData.GetInstance().GetMoney());
            Assert.Equal(gold + 7, GameData.GetInstance().GetGold());
        }
        finally
        {
            LocalData.AllTable["CDkey"] = table;
            LocalData.AllTable.Remove("CDkeyRules");
        }
    }
}
