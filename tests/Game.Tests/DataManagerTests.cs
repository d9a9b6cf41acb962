/*
 * Checks what DataManager saves and loads back. Each test starts with NewRun(true), logs in,
 * changes data, then starts NewRun(false) over the same data folder and logs in again to read what
 * was written. Login has to come first because the login message fills playerData, the level
 * tracks and the cars. The last two tests check single-instance access and that GameData's map
 * group counts are not added twice when a save is loaded.
 */
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The profile and the endless tracks kept by DataManager, the managers' single instance, and the
/// map group counts GameData reads once.
/// </summary>
public class DataManagerTests
{
    private static DataManager Login()
    {
        // The login command is sent with a null payload; this is what loads the profile and the
        // tracks.
        DataManager manager = DataManager.GetInstance();
        manager.ReceiveData(NetCommand.ELoginUser, null);
        return manager;
    }

    [Fact]
    public void FirstRunGetsTheDefaultProfile()
    {
        InProcessGame.NewRun(true);

        DataManager manager = Login();

        Assert.Equal(0, manager.playerData.money);
        Assert.Equal(0, manager.playerData.dayOfMonth);
        // A new profile starts with music volume 0.75, which the settings slider also shows.
        Assert.Equal(0.75f, manager.playerData.musicValue);
        Assert.False(string.IsNullOrEmpty(manager.playerData.Name));
    }

    [Fact]
    public void ProfileSavedBySaveUserIsLoadedInANewRun()
    {
        InProcessGame.NewRun(true);
        DataManager first = Login();
        first.SaveUser("dayOfMonth", 12);
        first.SaveUser("musicValue", 0.3f);
        first.SaveMoney(40);

        InProcessGame.NewRun(false);
        DataManager second = Login();

        // A different instance proves the second values come from the saved data, not from memory.
        Assert.NotSame(first, second);
        Assert.Equal(12, second.playerData.dayOfMonth);
        Assert.Equal(0.3f, second.playerData.musicValue, 3);
        Assert.Equal(40, second.playerData.money);
    }

    [Fact]
    public void EndlessTrackStateAndBestScoreSurviveANewLoad()
    {
        InProcessGame.NewRun(true);
        DataManager first = Login();
        Assert.Equal(1, first.GetMapDataByID(101).state);
        Assert.Equal(0, first.GetMapDataByID(102).state);
        first.SaveLevelScore(101, 500, 80);
        // A lower second score for track 101 leaves the best score of 500 and the distance of 80
        // in place.
        first.SaveLevelScore(101, 300, 50);
        first.GetMapDataByID(102).state = 1;
        // Track 102's row in levelDict is at index 1 (102 - 101). It is changed along with the map
        // object before SaveLevelDict writes it.
        first.levelData["levelDict"][102 - 101]["state"] = 1;
        first.SaveLevelDict();

        InProcessGame.NewRun(false);
        DataManager second = Login();

        Assert.Equal(500, second.GetScoreBySceneID(101));
        Assert.Equal(80, second.GetMapDataByID(101).distance);
        Assert.Equal(1, second.GetMapDataByID(102).state);
    }

    [Fact]
    public void OwnedCarsAndWeaponsAreKeptOnce()
    {
        InProcessGame.NewRun(true);
        DataManager first = Login();
        int inPlay = first.GetCarIdByState().CarId;
        first.AddCarDataByCarID(1002);
        // Adding car 1002 twice keeps one entry, so with the starting car there are 2 rows and
        // 1002 gets index 2.
        first.AddCarDataByCarID(1002);
        first.AddWeaponByWeaponID(7201);

        InProcessGame.NewRun(false);
        DataManager second = Login();

        Assert.Equal(inPlay, second.GetCarIdByState().CarId);
        Assert.Equal(2, second.carData["carDict"].Count);
        Assert.Equal(2, second.GetCarByID(1002).index);
        Assert.Null(second.GetCarByID(1003));
        Assert.Single(second.weaponList);
    }

    [Fact]
    public void CInstanceGivesOneInstanceHoweverOftenAsked()
    {
        InProcessGame.NewRun(true);
        MusicManager inScene = new GameObject("Music").AddComponent<MusicManager>();

        // A MusicManager already in the scene is the one that both GetInstance and CInstance
        // return.
        Assert.Same(inScene, MusicManager.GetInstance());
        Assert.Same(MusicManager.GetInstance(), CInstance<MusicManager>.GetInstance());
        Assert.Same(DataManager.GetInstance(), DataManager.GetInstance());
        // FindObjectOfType finds the same DataManager, so its single instance lives on a scene
        // object.
        Assert.Same(DataManager.GetInstance(), Object.FindObjectOfType<DataManager>());
    }

    [Fact]
    public void MapPathsAreReadOnceAndNotAgainFromASaveThatHoldsThem()
    {
        InProcessGame.NewRun(true);
        GameData.GetInstance().Init();
        int count = GameData.GetInstance().MapPaths.Count;
        Assert.True(count > 0);
        // Map group 201 reads 2.
        Assert.Equal(2, GameData.GetInstance().MapPaths[201]);
        GameData.GetInstance().SaveAll();

        // A second Init after SaveAll keeps the same count, so groups held in the save are not
        // added again.
        GameData.GetInstance().Init();

        Assert.Equal(count, GameData.GetInstance().MapPaths.Count);
    }
}
