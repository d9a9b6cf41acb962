using UnityEngine;
using Xunit;

/// <summary>
/// The login calendar's rules: the day after the claimed ones is claimable once a day, and a claim
/// grants that day's goods and is saved in the profile.
/// </summary>
public class DailyRewardTests
{
    private GameObject calendar;

    /// <summary>
    /// Opens the activity panel on a profile with claimed days claimed and today's claim flag.
    /// The GameManager only holds the panel that the reward tips open on.
    /// </summary>
    private void Open(int claimed, int takenToday)
    {
        InProcessGame.NewRun(true);
        DataManager manager = DataManager.GetInstance();
        manager.ReceiveData(NetCommand.ELoginUser, null);
        manager.SaveUser("dailyRewardCount", claimed);
        manager.SaveUser("DailyIsReward", takenToday);
        GameObject gameManager = new GameObject("GameManager");
        gameManager.SetActive(false);
        GameManager._instance = gameManager.AddComponent<GameManager>();
        GameManager._instance._panelSecond = new GameObject("Panel_Second");
        GameObject panel = Object.Instantiate(Resources.Load("Prefabs/UI/UI-active") as GameObject);
        calendar = panel.transform.Find("pic_bg/pci_show/pic_login").gameObject;
        EngineLoop.RunFrame();
    }

    private static PlayerData Profile
    {
        get { return DataManager.GetInstance().playerData; }
    }

    /// <summary>
    /// A tap as NGUI gives it: none on a disabled collider.
    /// </summary>
    private void Tap(int day)
    {
        GameObject go = calendar.transform.Find("pic_" + day).gameObject;
        if (go.GetComponent<BoxCollider>().enabled)
        {
            go.SendMessage("OnClick");
        }
    }

    private bool Taken(int day)
    {
        return calendar.transform.Find("pic_" + day + "/pic_get").gameObject.activeSelf;
    }

    [Fact]
    public void OnlyTheDayAfterTheClaimedOnesIsClaimedAndOnlyOnce()
    {
        Open(2, 0);
        Assert.True(Taken(1) && Taken(2));
        Assert.False(Taken(3));
        int money = GameData.GetInstance().GetMoney();

        Tap(4);
        Assert.Equal(2, Profile.dailyRewardCount);
        Tap(3);
        Tap(3);

        Assert.Equal(money + 1000, GameData.GetInstance().GetMoney());
        Assert.True(Taken(3));
        Assert.Equal(3, Profile.dailyRewardCount);
        Assert.Equal(1, Profile.DailyIsReward);
        Assert.Equal(3, (int)DataManager.GetInstance().userDate["dailyRewardCount"]);
    }

    [Fact]
    public void NothingIsClaimedOnceTodaysRewardIsTaken()
    {
        Open(2, 1);
        int money = GameData.GetInstance().GetMoney();

        Tap(3);

        Assert.False(Taken(3));
        Assert.Equal(2, Profile.dailyRewardCount);
        Assert.Equal(money, GameData.GetInstance().GetMoney());
    }

    [Fact]
    public void TheSeventhDayGrantsItsDriverAndEndsTheCalendar()
    {
        Open(6, 0);
        GameData.GetInstance().NewRoleData.SetFirstData();
        GameData.GetInstance().NewRoleData.CacheData[1].isLock = 1;

        Tap(7);

        Assert.True(GameData.GetInstance().CheckIsHaveRole(40002));
        Open(7, 0);
        for (int day = 1; day <= 7; day++)
        {
            Assert.True(Taken(day));
            Tap(day);
        }
        Assert.Equal(7, Profile.dailyRewardCount);
    }

    /// <summary>
    /// Enter on the login screen on the same day number as the last login but in another month
    /// clears the day's calendar and month card claims.
    /// </summary>
    [Fact]
    public void EnterOnTheSameDayOfAnotherMonthClearsTheDaysClaims()
    {
        InProcessGame.StartPlayer();
        InProcessGame.Run("wait 1");
        DataManager manager = DataManager.GetInstance();
        manager.SaveUser("dayOfMonth", System.DateTime.Now.Day);
        manager.SaveUser("month", System.DateTime.Now.AddMonths(-1).Month);
        manager.SaveUser("DailyIsReward", 1);
        manager.SaveUser("monthIsReward", 1);

        InProcessGame.Run("tap Pic_LoginFrame/Enter");

        Assert.Equal(0, Profile.DailyIsReward);
        Assert.Equal(0, Profile.monthIsReward);
        Assert.Equal(System.DateTime.Now.Month, Profile.month);
    }
}
