using UnityEngine;
using Xunit;

/// <summary>
/// The garage's rules in UIRole: each unlock rule of Check met and not met, and the level-up price
/// taken in gold or gems from the level-up table, refused when short and not asked at the top level.
/// Each test starts from a new profile and leaves none behind.
/// </summary>
public class UIRoleRulesTests
{
    private UIRole role;
    private GameData data;

    public UIRoleRulesTests()
    {
        InProcessGame.NewRun(true);
        data = GameData.GetInstance();
        data.Init();
        GameTools.IsUsedMoney = false;
        GameTools.IsUsedGold = false;
        GameObject assetTool = new GameObject("AssetTool");
        new GameObject("Effect").transform.parent = assetTool.transform;
        assetTool.AddComponent<AssetTool>();
    }

    /// <summary>
    /// The garage on its role tab, holding the given gold and gems.
    /// </summary>
    private void OpenGarage(int gold, int gems)
    {
        data.AddMoney(gold - data.GetMoney());
        data.AddGold(gems - data.GetGold());
        role = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UI-Role")).GetComponent<UIRole>();
        InProcessGame.Frames(2);
    }

    /// <summary>
    /// Taps a tile of the role or car list (after the tab's slide), then the button under the stats.
    /// </summary>
    private void TapTileThenUp(bool car, int id)
    {
        if (car)
        {
            role.ClickCarbutton(role.Carbutton);
            InProcessGame.Frames(30);
            role.ClickCars(role.Cars.transform.GetChild(id).gameObject);
        }
        else
        {
            role.ClickRoles(role.Roles.transform.GetChild(id).gameObject);
        }
        TapUp();
    }

    private void TapUp()
    {
        role.ClickBut_up(role.gameObject);
        InProcessGame.Frames(1);
    }

    private NewBaseData List(bool car)
    {
        return car ? data.NewCarData : data.NewRoleData;
    }

    [Fact]
    public void GemRuleTakesTheGemsOrRefusesWhenShort()
    {
        OpenGarage(0, 199);

        TapTileThenUp(true, 2);

        Assert.Equal(1, data.NewCarData.CacheData[2].isLock);
        Assert.Equal(199, data.GetGold());
        Assert.True(GameTools.IsUsedGold);

        data.AddGold(1);
        TapUp();

        Assert.Equal(0, data.NewCarData.CacheData[2].isLock);
        Assert.Equal(0, data.GetGold());
        Assert.Equal(2, data.NewCarData.OnPlayId);
    }

    /// <summary>
    /// Role C asks 3 days played, car B an endless record of 5000, role B daily task 1 done. The
    /// record short by one is saved first, as leaving the garage does, and must stay short.
    /// </summary>
    [Theory]
    [InlineData(false, 2, 5, 3)]
    [InlineData(true, 1, 8, 5000)]
    [InlineData(false, 1, 10, 1)]
    public void RecordRuleUnlocksOnlyOnceReachedAndTakesNothing(bool car, int id, int lockType, int needed)
    {
        SetRecord(lockType, needed - 1);
        data.SaveAll();
        data = GameData.GetInstance();
        OpenGarage(1000, 1000);

        TapTileThenUp(car, id);

        Assert.Equal(1, List(car).CacheData[id].isLock);

        SetRecord(lockType, needed);
        TapUp();

        Assert.Equal(0, List(car).CacheData[id].isLock);
        Assert.Equal(id, List(car).OnPlayId);
        Assert.Equal(1000, data.GetMoney());
        Assert.Equal(1000, data.GetGold());
    }

    private void SetRecord(int lockType, int value)
    {
        switch (lockType)
        {
            case 5:
                data.OnGameDay = value;
                break;
            case 8:
                data.TaskData.MaxConAtEndLess = value;
                break;
            case 10:
                data.TaskData.OverTasks[1] = value;
                break;
        }
    }

    [Fact]
    public void LevelUpTakesTheGoldPriceOrRefusesWhenShort()
    {
        OpenGarage(99, 0);

        TapUp();

        Assert.Equal(1, data.NewRoleData.CacheData[0].Level);
        Assert.Equal(99, data.GetMoney());
        Assert.True(GameTools.IsUsedMoney);

        data.AddMoney(1);
        TapUp();

        Assert.Equal(2, data.NewRoleData.CacheData[0].Level);
        Assert.Equal(0, data.GetMoney());
    }

    /// <summary>
    /// Row 10 of the level-up table is priced in gems (50); level 11 is the top.
    /// </summary>
    [Fact]
    public void TenthLevelIsPaidInGemsAndTheTopLevelAsksNothing()
    {
        data.NewRoleData.CacheData[0].Level = 10;
        OpenGarage(1000, 49);

        TapUp();

        Assert.Equal(10, data.NewRoleData.CacheData[0].Level);
        Assert.True(GameTools.IsUsedGold);

        data.AddGold(1);
        TapUp();
        TapUp();

        Assert.Equal(11, data.NewRoleData.CacheData[0].Level);
        Assert.Equal(0, data.GetGold());
        Assert.Equal(1000, data.GetMoney());
    }

    /// <summary>
    /// A locked car tapped and an unlocked one tapped a frame later bring the second panel back up
    /// for the unlocked car.
    /// </summary>
    [Fact]
    public void ALockedCarThenAnUnlockedOneBringTheSecondPanelUp()
    {
        OpenGarage(0, 0);
        role.ClickCarbutton(role.Carbutton);
        InProcessGame.Frames(30);
        Vector3 up = role.Pic_scrawl.transform.localPosition;

        role.ClickCars(role.Cars.transform.GetChild(2).gameObject);
        InProcessGame.Frames(1);
        role.ClickCars(role.Cars.transform.GetChild(0).gameObject);
        InProcessGame.Frames(30);

        Assert.Equal(up, role.Pic_scrawl.transform.localPosition);
    }
}
