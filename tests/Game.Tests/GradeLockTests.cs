using Xunit;

/// <summary>
/// GameData's lock rules of chapters (grades) and their levels: a chapter opens at the title star
/// count of its Grade row, a level once the one before is over and the stars reach its unlockStar.
/// </summary>
public class GradeLockTests
{
    /// <summary>
    /// A first start: GameData read with no save, and the grades built when DataManager reads the
    /// tables.
    /// </summary>
    private static GameData FirstStart()
    {
        InProcessGame.NewRun(true);
        GameData game = GameData.GetInstance();
        game.Init();
        DataManager.GetInstance();
        return game;
    }

    [Fact]
    public void SecondChapterOpensWithItsFirstLevelAtItsStarCountAndTheLastChapterEndsTheChain()
    {
        GameData game = FirstStart();
        Assert.True(game.GetGradeIsOpen(0));
        Assert.True(game.GetIsOpen(0));

        game.AddTitleStar(5);
        Assert.False(game.GetGradeIsOpen(1));

        game.AddTitleStar(1);
        Assert.True(game.GetGradeIsOpen(1));
        Assert.True(game.Grades[1].mapdata[0].isOpen);
        Assert.Equal(-1, game.GetGradeNeedStarNum(2));

        game.AddTitleStar(3);
        Assert.Equal(9, game.GetTitleStarNum);
        Assert.Equal(9, game.GetGradeHaveStarNum(0));
    }

    [Fact]
    public void NextLevelOpensOnlyOnceTheLastOpenIsOverAndTheStarsReachItsCount()
    {
        GameData game = FirstStart();
        game.SetLevelIsOpen();
        Assert.False(game.GetIsOpen(1));

        game.SetLevelOver();
        game.SetLevelIsOpen();
        Assert.True(game.GetIsOpen(1));
        Assert.Equal(1, game.GetGradeMaxOpenLevel());

        game.ChooseLevelId = 1;
        game.AddTitleStar(1);
        game.SetLevelOver();
        game.SetLevelIsOpen();
        Assert.False(game.GetIsOpen(2));

        game.AddTitleStar(1);
        game.SetLevelIsOpen();
        Assert.True(game.GetIsOpen(2));
        Assert.Equal(2, game.GetGradeMaxOpenLevel());
    }
}
