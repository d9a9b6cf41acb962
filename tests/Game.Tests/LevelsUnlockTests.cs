using UnityEngine;
using Xunit;

/// <summary>
/// The unlock rules of the endless tracks on Levels (UI-Copy), driven in process through the
/// screen's own buttons: a price in gold or gems is taken only when it can be paid, and a score
/// track opens once the track before it has reached its score.
/// </summary>
public class LevelsUnlockTests
{
    private const string Grid = "World Map/Scroll View_Map/UI Grid/";

    /// <summary>
    /// A first start (the boot scene as the player builds it) up to the login screen, then the
    /// tracks' screen.
    /// </summary>
    private static Transform OpenTracks()
    {
        InProcessGame.NewRun(true);
        Player.Scenes.Build();
        for (int i = 0; i < 30 && GameManager.GetInstance().uiMain == null; i++)
        {
            EngineLoop.RunFrame();
        }
        GameManager.GetInstance().AddGameState(GameState.EGameStateLevel);
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
        return GameManager.GetInstance().uiSecond.transform;
    }

    /// <summary>
    /// A track's button, then Btn_Confirm on the unlock frame it opens.
    /// </summary>
    private static void TryUnlock(Transform screen, int track)
    {
        screen.Find(Grid + "Btn_Mini Map" + track).gameObject.SendMessage("OnClick");
        Assert.True(screen.Find("UnLockCopy").gameObject.activeSelf);
        screen.Find("UnLockCopy/Btn_Confirm").gameObject.SendMessage("OnClick");
        EngineLoop.RunFrame();
    }

    private static bool Locked(Transform screen, int track)
    {
        return screen.Find(Grid + "Btn_Mini Map" + track + "/Pic_Lock").gameObject.activeSelf;
    }

    [Fact]
    public void GoldTrackStaysLockedWithTooLittleGold()
    {
        Transform screen = OpenTracks();

        TryUnlock(screen, 2);

        Assert.True(Locked(screen, 2));
        Assert.Equal(500, GameData.GetInstance().GetMoney());
        Assert.Equal(0, DataManager.GetInstance().GetMapDataByID(102).state);
        Assert.Equal("金币不够!", GameManager.GetInstance().uiDialog.GetComponent<UIDialog>()._label.text);
    }

    [Fact]
    public void GemTrackTakesItsGemsAndIsSavedOpen()
    {
        Transform screen = OpenTracks();
        TryUnlock(screen, 3);
        Assert.True(Locked(screen, 3));
        GameData.GetInstance().AddGold(60);

        TryUnlock(screen, 3);

        Assert.False(Locked(screen, 3));
        Assert.Equal(10, GameData.GetInstance().GetGold());
        Assert.Equal(500, GameData.GetInstance().GetMoney());
        InProcessGame.NewRun(false);
        Assert.Equal(1, DataManager.GetInstance().GetMapDataByID(103).state);
    }

    [Fact]
    public void ScoreTrackOpensOnceTheTrackBeforeReachesItsScore()
    {
        Transform screen = OpenTracks();
        DataManager.GetInstance().SaveLevelScore(103, 2999, 100);
        TryUnlock(screen, 4);
        Assert.True(Locked(screen, 4));

        DataManager.GetInstance().SaveLevelScore(103, 3000, 100);
        TryUnlock(screen, 4);

        Assert.False(Locked(screen, 4));
        Assert.Equal(1, DataManager.GetInstance().GetMapDataByID(104).state);
    }
}
