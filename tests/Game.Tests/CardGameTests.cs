/*
 * Drives the card prefab in process. Each test resets the run and the day's cards, may edit that
 * data, and builds the few scene objects the prefab looks for. It then taps children of the prefab
 * by path and checks the card data that GameData holds. Open must run before Tap or Flip, because
 * both resolve their paths under the game field that Open sets. Wait advances engine frames so
 * that timed flips and the preview can finish. The last test checks the daily refresh through
 * GameData alone, with no UI.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The card-flip game's rules: pairs by their faces, flips from the free ones first, the reward
/// tiers of the gamereward table, and a new day's cards.
/// </summary>
public class CardGameTests
{
    /// <summary>
    /// The UICard instance from the latest Open. It stays null until Open runs, and a second Open
    /// replaces it.
    /// </summary>
    private GameObject game;

    private BaseCardData Data
    {
        // Read from the GameData singleton on every use, so the value follows NewRun and day
        // refreshes instead of keeping an old object.
        get { return GameData.GetInstance().CardDataInfo; }
    }

    /// <summary>
    /// Opens the card game on a new day's cards, as the activity panel does, after setUp changes
    /// them. The GameManager only holds the panel that the reward tips open on.
    /// </summary>
    private void Open(Action<BaseCardData> setUp = null)
    {
        InProcessGame.NewRun(true);
        // The day change and refresh deal the day's cards before setUp runs, so the prefab loads
        // the edited values.
        GameData.GetInstance().LoginDayIsChange();
        GameData.GetInstance().RefreshSomeDataByDay();
        if (setUp != null)
        {
            setUp(Data);
        }
        GameObject manager = new GameObject("GameManager");
        // The object is inactive before AddComponent, so the GameManager's Awake does not run; the
        // test sets _instance and _panelSecond itself.
        manager.SetActive(false);
        GameManager._instance = manager.AddComponent<GameManager>();
        GameManager._instance._panelSecond = new GameObject("Panel_Second");
        GameObject assetTool = new GameObject("AssetTool");
        // The Effect child is parented under AssetTool before the component is added, so it
        // already exists when that component starts.
        new GameObject("Effect").transform.parent = assetTool.transform;
        assetTool.AddComponent<AssetTool>();
        GameObject root = new GameObject("UI_Root");
        root.AddComponent<UIRoot>();
        game = NGUITools.AddChild(root, Resources.Load("Prefabs/UI/UICard") as GameObject);
        Wait(0.1f);
    }

    private static void Wait(float seconds)
    {
        // Frames are counted at 30 per second, so Wait(2) runs 60 frames and Wait(4) runs 120.
        for (int i = 0; i < seconds * 30; i++)
        {
            EngineLoop.RunFrame();
        }
    }

    private void Tap(string path)
    {
        // If the path is missing, Find returns null and the .gameObject access throws, which fails
        // the test.
        game.transform.Find(path).gameObject.SendMessage("OnClick");
    }

    private void Flip(int card)
    {
        // Card n sits at pic_bg/Card/n/n, and Flip(n) maps to Data.CardDatas[n - 1].
        Tap("pic_bg/Card/" + card + "/" + card);
    }

    private void StartGame()
    {
        int free = Data.haveCardNum;
        Tap("pic_bg/start/start");
        Flip(5);
        // Card 5 is flipped during the preview, and the free count must not change.
        Assert.Equal(free, Data.haveCardNum);
        Wait(4);
    }

    [Fact]
    public void AMatchingPairScoresTwentyAndAWrongPairTurnsBack()
    {
        Open();
        StartGame();

        // Cards 1 and 3 do not match, so after two seconds both are face down again and the score
        // stays 0.
        Flip(1);
        Flip(3);
        Wait(2);
        Assert.True(Data.CardDatas[0].isBg && Data.CardDatas[2].isBg);
        Assert.Equal(0, Data.score);

        // Cards 1 and 2 match, so they stay isOk and add 20 points.
        Flip(1);
        Flip(2);
        Wait(2);
        Assert.True(Data.CardDatas[0].isOk && Data.CardDatas[1].isOk);
        Assert.Equal(20, Data.score);

        // The four earlier flips took 10 free flips down to 6. Tapping the card that is already
        // matched costs nothing.
        Flip(2);
        Assert.Equal(6, Data.haveCardNum);
    }

    [Fact]
    public void FlipsAreTakenFreeFirstThenBoughtAndBoughtWithFiveGemsEach()
    {
        Open(data =>
        {
            data.haveCardNum = 1;
            data.haveBuyNum = 1;
        });
        StartGame();

        // The free flip is used first and the bought one stays; the next flip then takes the
        // bought one.
        Flip(1);
        Assert.Equal(0, Data.haveCardNum);
        Assert.Equal(1, Data.haveBuyNum);
        Flip(3);
        Assert.Equal(0, Data.haveBuyNum);
        Wait(2);
        // With none left, card 5 stays face down and the buy tip opens.
        Flip(5);
        Assert.True(Data.CardDatas[4].isBg);
        Assert.True(game.transform.Find("tip").gameObject.activeSelf);

        GameData.GetInstance().AddGold(10);
        int gems = GameData.GetInstance().GetGold();
        // btn_add raises the count to 2 from the tip's base, so btn_sure buys 2 flips for 10 gems,
        // which is 5 each.
        Tap("tip/btn_add");
        Tap("tip/btn_sure");
        Assert.Equal(2, Data.haveBuyNum);
        Assert.Equal(gems - 10, GameData.GetInstance().GetGold());
        Assert.Equal("2", game.transform.Find("num/Lab_num").GetComponent<UILabel>().text);
    }

    [Fact]
    public void EachReachedTierIsClaimedOnceLowestFirst()
    {
        // A score of 60 reaches the first two tiers: the reward2 effect shows and the reward3
        // effect does not.
        Open(data => data.score = 60);
        Assert.True(game.transform.Find("column/pic_bg/reward/reward2/effect").gameObject.activeSelf);
        Assert.False(game.transform.Find("column/pic_bg/reward/reward3/effect").gameObject.activeSelf);
        int money = GameData.GetInstance().GetMoney();
        int gems = GameData.GetInstance().GetGold();

        // Each tap claims the lowest tier not yet claimed: 500 money, then 20 gems. The third tap
        // claims nothing.
        Tap("column/btn_get/btn_get");
        Assert.Equal(money + 500, GameData.GetInstance().GetMoney());
        Tap("column/btn_get/btn_get");
        Assert.Equal(gems + 20, GameData.GetInstance().GetGold());
        Tap("column/btn_get/btn_get");

        Assert.Equal(money + 500, GameData.GetInstance().GetMoney());
        Assert.Equal(gems + 20, GameData.GetInstance().GetGold());
        Assert.Equal(new[] { true, true, false }, Data.isOvers);
        Assert.True(game.transform.Find("column/btn_get/pic_di").gameObject.activeSelf);
    }

    [Fact]
    public void AGameInPlaySkipsThePreviewAndAFullBarShowsTheEnd()
    {
        // Two matched cards mark a game in play. The start panel stays hidden and a flip is
        // charged at once, taking 10 down to 9.
        Open(data => data.CardDatas[0].isOk = data.CardDatas[1].isOk = true);
        Assert.False(game.transform.Find("pic_bg/start").gameObject.activeSelf);
        Flip(3);
        Assert.Equal(9, Data.haveCardNum);

        // A score of 120 fills the bar, so the finish label replaces the start button.
        Open(data => data.score = 120);
        Assert.True(game.transform.Find("pic_bg/start/Lab_finish").gameObject.activeSelf);
        Assert.False(game.transform.Find("pic_bg/start/start").gameObject.activeSelf);
    }

    [Fact]
    public void ANewDayDealsNewCardsAndKeepsTheBoughtFlips()
    {
        GameData.GetInstance().RefreshSomeDataByDay();
        Data.haveCardNum = 2;
        Data.haveBuyNum = 3;
        Data.score = 40;
        Data.isOvers[0] = true;

        // The second refresh resets the free flips to 10, the score to 0 and the claimed tiers. It
        // keeps the 3 bought flips and deals 12 cards.
        GameData.GetInstance().RefreshSomeDataByDay();

        Assert.Equal(10, Data.haveCardNum);
        Assert.Equal(3, Data.haveBuyNum);
        Assert.Equal(0, Data.score);
        Assert.False(Data.isOvers[0]);
        // Sorted positions equal to 0..11 mean each of the 12 slots holds exactly one card.
        Assert.Equal(Enumerable.Range(0, 12), Data.CardDatas.Select(card => card.pos).OrderBy(pos => pos));
    }
}
