/*
 * Exercises TaskManager's task check with hand-built daily tasks. Each test picks a finishTerm
 * (overId), sets the counter that term reads, and then calls the end-of-run or refresh method that
 * evaluates the tasks. A BaseTask keeps its progress in num, gets isOk once num reaches
 * overNeedNum, and gets isOver once claimed; the tests read these fields afterwards. Every test
 * starts from NewTasks, which resets the game and the TaskManager singleton, so no counter or task
 * carries over between tests. The last two tests cover ReSetDayTask and how
 * GameData.LoginDayIsChange triggers it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

/// <summary>
/// TaskManager's check of each finishTerm against the counter it reads, and the reset of the daily
/// tasks on a new login day.
/// </summary>
public class TaskManagerTests
{
    /// <summary>
    /// A new task manager on the game data, holding no tasks but the ones given, as daily tasks.
    /// Their ids are past the Task table's, so a later GameData.Init can add the table's tasks.
    /// </summary>
    private static TaskManager NewTasks(params BaseTask[] dayTasks)
    {
        InProcessGame.NewRun(true);
        // Clearing the instance before GetInstance forces a new manager instead of the one the
        // previous test left behind.
        TaskManager.SetInstance(null);
        TaskManager tasks = TaskManager.GetInstance();
        // Attaching the manager to GameData lets GameData's money and gold calls and
        // LoginDayIsChange reach these tasks.
        GameData.GetInstance().TaskData = tasks;
        // SetDic runs before the given tasks are added, so they are the only daily tasks held.
        tasks.SetDic();
        foreach (BaseTask task in dayTasks)
        {
            tasks.DayTasks.Add(task.taskId, task);
        }
        return tasks;
    }

    private static BaseTask Task(int id, int finishTerm, int goal, int propId = -1)
    {
        // checkPropOverId defaults to -1, which the item test uses for a task tied to no item.
        return new BaseTask { taskId = id, taskType = 1, overId = finishTerm, overNeedNum = goal, checkPropOverId = propId };
    }

    [Fact]
    public void EndlessRunCountsItsDistanceAndCombo()
    {
        BaseTask distance = Task(901, 0, 1000);
        BaseTask combo = Task(902, 1, 5);
        TaskManager tasks = NewTasks(distance, combo);

        // BeginPlay(false) starts the run that EndLessFail ends here. Distance and ConInOnce are
        // that run's counters.
        tasks.BeginPlay(false);
        tasks.Distance = 1200;
        tasks.ConInOnce = 3;
        tasks.EndLessFail();

        // Term 0 reads the distance, and 1200 against 1000 is met. Term 1 reads ConInOnce, and 3
        // against 5 is not. DayTaskOKNum counts the one met task.
        Assert.Equal(1, distance.isOk);
        Assert.Equal(1200, distance.num);
        Assert.Equal(0, combo.isOk);
        Assert.Equal(3, combo.num);
        Assert.Equal(1, GameData.GetInstance().DayTaskOKNum);
    }

    [Fact]
    public void KillsOfOneRunMeetTheTaskAndAWeakerRunLeavesItMet()
    {
        BaseTask kills = Task(901, 2, 5);
        TaskManager tasks = NewTasks(kills);

        tasks.BeginPlay(true);
        tasks.Kills = 5;
        tasks.LevelFail();
        tasks.BeginPlay(true);
        tasks.Kills = 1;
        tasks.LevelFail();

        // Term 2 keeps the best single run: kills of 5 then 1 leave num at 5 and the task met,
        // while SumKills totals 6.
        Assert.Equal(1, kills.isOk);
        Assert.Equal(5, kills.num);
        Assert.Equal(6, tasks.SumKills);
    }

    [Fact]
    public void OnlyWonLevelsCountAsPassed()
    {
        BaseTask passed = Task(901, 3, 2);
        TaskManager tasks = NewTasks(passed);

        // Term 3 counts only won levels. Win, fail gives 1 of 2, and the second win meets it.
        tasks.LevelPlaySucces();
        tasks.LevelFail();
        Assert.Equal(0, passed.isOk);
        Assert.Equal(1, passed.num);

        tasks.LevelPlaySucces();
        Assert.Equal(1, passed.isOk);
    }

    [Fact]
    public void ItemUsesCountOverAllRunsForTerm4AndInOneRunForTerm13()
    {
        BaseTask total = Task(901, 4, 3, 10701);
        BaseTask once = Task(902, 13, 2, 10701);
        BaseTask noItem = Task(903, 4, 1);
        TaskManager tasks = NewTasks(total, once, noItem);

        // GoodUses is keyed by item id. Term 4 adds uses across runs, 2 then 1 making 3 of 3, so
        // it is met only after the second run. Term 13 needs 2 in one run and is met by the first.
        tasks.BeginPlay(true);
        tasks.GoodUses[10701] = 2;
        tasks.LevelFail();
        Assert.Equal(0, total.isOk);
        Assert.Equal(1, once.isOk);

        tasks.BeginPlay(true);
        tasks.GoodUses[10701] = 1;
        tasks.LevelFail();
        Assert.Equal(1, total.isOk);
        Assert.Equal(3, total.num);
        // The task with item -1 counts no uses, though SumGameUseGoods still totals 3.
        Assert.Equal(0, noItem.num);
        Assert.Equal(3, tasks.SumGameUseGoods);
    }

    [Fact]
    public void GoldEarnedAndGemsSpentAreCountedByGameData()
    {
        BaseTask earned = Task(901, 5, 300);
        BaseTask spent = Task(902, 6, 50);
        TaskManager tasks = NewTasks(earned, spent);

        // AddMoney 300 meets term 5's goal of 300. AddGold 60 then UseGold 40 spends 40 of term
        // 6's 50, and the later UseGold 10 reaches it.
        GameData.GetInstance().AddMoney(300);
        GameData.GetInstance().AddGold(60);
        GameData.GetInstance().UseGold(40);
        tasks.RefreshTask();
        Assert.Equal(1, earned.isOk);
        Assert.Equal(0, spent.isOk);

        GameData.GetInstance().UseGold(10);
        tasks.RefreshTask();
        Assert.Equal(1, spent.isOk);
    }

    [Fact]
    public void OwnedCarsDriversAndTitleStarsAreReadFromGameData()
    {
        TaskManager tasks = NewTasks();
        GameData game = GameData.GetInstance();
        // SetFirstData builds the starting car and driver lists. Goals one above the owned counts
        // stay unmet until one locked entry (isLock 1) is unlocked.
        game.NewCarData.SetFirstData();
        game.NewRoleData.SetFirstData();
        BaseTask cars = Task(901, 7, game.GetCarNum() + 1);
        BaseTask drivers = Task(902, 8, game.GetRoleNum() + 1);
        // Term 12 reads GetTitleStarNum: a goal equal to it is met, one more is not.
        BaseTask stars = Task(903, 12, game.GetTitleStarNum);
        BaseTask moreStars = Task(904, 12, game.GetTitleStarNum + 1);
        tasks.DayTasks.Add(901, cars);
        tasks.DayTasks.Add(902, drivers);
        tasks.DayTasks.Add(903, stars);
        tasks.DayTasks.Add(904, moreStars);

        tasks.RefreshTask();
        Assert.Equal(0, cars.isOk);
        Assert.Equal(0, drivers.isOk);
        Assert.Equal(1, stars.isOk);
        Assert.Equal(0, moreStars.isOk);

        game.NewCarData.CacheData.Find(car => car.isLock == 1).isLock = 0;
        game.NewRoleData.CacheData.Find(role => role.isLock == 1).isLock = 0;
        tasks.RefreshTask();
        Assert.Equal(1, cars.isOk);
        Assert.Equal(1, drivers.isOk);
    }

    [Fact]
    public void ClaimedTaskIsNotCountedAsClaimable()
    {
        BaseTask claimed = Task(901, 5, 1);
        claimed.isOk = 1;
        claimed.isOver = 1;
        // The claimed task 901 is met and taken, and 902 is met by AddMoney(1).
        TaskManager tasks = NewTasks(claimed, Task(902, 5, 1));
        GameData.GetInstance().AddMoney(1);

        tasks.RefreshTask();
        tasks.SortDataTask();

        // DayTaskOKNum counts only met, unclaimed tasks, so 1. SortDataTask puts the claimable 902
        // before the claimed 901.
        Assert.Equal(1, GameData.GetInstance().DayTaskOKNum);
        Assert.Equal(new[] { 902, 901 }, new List<int>(tasks.DayTasks.Keys).ToArray());
    }

    [Fact]
    public void NewDayClearsDailyTasksAndTheBonusButKeepsAchievementsAndTotals()
    {
        BaseTask daily = Task(901, 5, 100);
        TaskManager tasks = NewTasks(daily);
        BaseTask achievement = Task(902, 5, 100);
        tasks.SucceTasks.Add(902, achievement);
        GameData.GetInstance().AddMoney(100);
        // LevelPlaySucces raises PassLevels, which the reset must zero.
        tasks.LevelPlaySucces();
        daily.isOver = 1;
        achievement.isOver = 1;
        tasks.SumOverDayTask = 5;
        tasks.IsCanGetOther = 1;
        tasks.IsGetOther = 1;

        // ReSetDayTask clears the daily task's isOk, isOver and num, the bonus fields and
        // PassLevels. It leaves claimed achievements and GetAllMoney alone, so the next refresh
        // meets the daily goal of 100 again.
        tasks.ReSetDayTask();

        Assert.Equal(0, daily.isOk + daily.isOver + daily.num);
        Assert.Equal(1, achievement.isOver);
        Assert.Equal(0, tasks.SumOverDayTask + tasks.IsCanGetOther + tasks.IsGetOther + tasks.PassLevels);
        Assert.Equal(100, tasks.GetAllMoney);
        tasks.RefreshTask();
        Assert.Equal(1, daily.isOk);
    }

    [Fact]
    public void LoginOnTheSameDayKeepsClaimsAndOnALaterDayResetsThem()
    {
        BaseTask daily = Task(901, 5, 1);
        TaskManager tasks = NewTasks(daily);
        GameData game = GameData.GetInstance();
        // The first call records the login day, so claims set after it must survive a same-day
        // call.
        game.LoginDayIsChange();
        daily.isOk = 1;
        daily.isOver = 1;
        int day = game.OnGameDay;

        game.LoginDayIsChange();
        Assert.Equal(1, daily.isOver);
        Assert.Equal(day, game.OnGameDay);

        FieldInfo loginDay = typeof(GameData).GetField("LoginDay", BindingFlags.NonPublic | BindingFlags.Instance);
        // Back-dating the private LoginDay by one day makes the next call reset the claim and
        // advance OnGameDay by one.
        loginDay.SetValue(game, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        game.LoginDayIsChange();
        Assert.Equal(0, daily.isOver);
        Assert.Equal(day + 1, game.OnGameDay);
    }
}
