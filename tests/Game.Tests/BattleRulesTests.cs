using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the battle rests on, in a battle started in this process from the menu as the level
/// map starts one: the goal checks of
/// BattleCompleteConditions, the reward coGameOver pays, RobotCreate's choice of robot by range,
/// the robots' and the boss's fire, the map's weather, the boss's HP by loop, the camera's backing
/// limit and the low-HP warning.
/// </summary>
public class BattleRulesTests
{
    private static GameObject Find(string path)
    {
        return GameObject.Find("UI_Root/Anchor/" + path);
    }

    [Fact]
    public void EveryGoalMetAtTheFinishLightsEveryStar()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        Assert.False(battle.CompleteCondition.isEndlessMap);
        Assert.False(battle.CompleteCondition.HasTimeLimit());

        battle.PlayerCar.AddScore(1000);
        GameData.GetInstance().TaskData.Kills = 3;
        battle.PlayerCtr.Nitrogen();
        InProcessGame.Run("wait 25");

        Assert.True(battle.GetClearingData().isArrive);
        Assert.NotNull(Find("Panel_Second1/PassFinishUI(Clone)/FinishFrame/Goal/star1/light"));
        Assert.NotNull(Find("Panel_Second1/PassFinishUI(Clone)/FinishFrame/Goal/star2/light"));
        Assert.NotNull(Find("Panel_Second1/PassFinishUI(Clone)/FinishFrame/Goal/star3/light"));
        Assert.Equal(3, GameData.GetInstance().Grades[0].mapdata[0].starNum);
    }

    [Fact]
    public void TimeLimitEndsTheLevelOnlyOncePassed()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(203, GameMode.CHALLENGE_MODE);
        Assert.True(battle.CompleteCondition.HasTimeLimit());
        Assert.Equal(120f, battle.CompleteCondition.GetLimitTime());

        battle.CompleteCondition.Callback_TimeUpdate(120f);
        Assert.False(battle.IsOver());
        battle.CompleteCondition.Callback_TimeUpdate(120.1f);
        InProcessGame.Run("wait 1");

        Assert.True(battle.IsOver());
        Assert.NotNull(Find("Panel_Second/UI-Fail(Clone)"));
        Assert.Null(Find("Panel_Second1/PassFinishUI(Clone)"));
    }

    [Fact]
    public void EndlessRunPaysItsRewardOnceFromTheScore()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(101, GameMode.ENDLESS_MODE);
        Assert.True(battle.CompleteCondition.isEndlessMap);
        int money = GameData.GetInstance().GetMoney();

        battle.PlayerCar.AddScore(800);
        battle.GameOver(DeathReason.EXIT, false);
        battle.GameOver(DeathReason.EXIT, false);
        InProcessGame.Run("wait 1");

        int score = battle.GetClearingData().Score;
        int reward = (int)Math.Sqrt(score / 2.0);
        Assert.True(score >= 800);
        Assert.Equal(reward, battle.GetClearingData().RewardGold);
        Assert.Equal(money + reward, GameData.GetInstance().GetMoney());
        Assert.NotNull(Find("Panel_Second/BattleFieldFinishUI(Clone)"));
    }

    [Fact]
    public void LostLevelPaysNoReward()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        int money = GameData.GetInstance().GetMoney();

        battle.PlayerCar.AddScore(800);
        battle.GameOver(DeathReason.EXIT, false);
        InProcessGame.Run("wait 1");

        Assert.Equal(0, battle.GetClearingData().RewardGold);
        Assert.Equal(money, GameData.GetInstance().GetMoney());
        Assert.NotNull(Find("Panel_Second/UI-Fail(Clone)"));
    }

    [Fact]
    public void RobotsComeFromTheRangeTheDistanceIsInByTheirBounds()
    {
        Dictionary<int, RobotOfMapConfig> maps = NativeDataOfBattle.GetInstance().MapForRobotData.MapDic;
        RobotOfMapConfig shipped = maps[202];
        RobotOfMapConfig config = new RobotOfMapConfig(LitJson.JsonMapper.ToObject(
            "{\"mapID\":\"202\",\"interval\":\"100\",\"range\":\"0:300\",\"robot1\":\"0:501\",\"robot2\":\"0:501\",\"robot3\":\"10000:502\"}"));
        config.Interval.Add(100);
        config.Range.Add(new Vector2(300, 99999999));
        config.RobotList.Add(new List<Vector2> { new Vector2(10000, 503), new Vector2(10000, 501), new Vector2(10000, 502) });
        maps[202] = config;
        try
        {
            BattleFieldManager battle = InProcessGame.StartBattle(202, GameMode.CHALLENGE_MODE);
            Transform car = battle.PlayerCar.transform;
            car.position = new Vector3(450, car.position.y, car.position.z);
            InProcessGame.Run("wait 0.5");

            List<string> names = battle.RobotList.ConvertAll(robot => robot.name);
            Assert.Equal(new[] { "Robot02(Clone)", "Robot02(Clone)", "Robot02(Clone)", "Robot03(Clone)" }, names);
        }
        finally
        {
            maps[202] = shipped;
        }
    }

    [Fact]
    public void ARobotBroughtUpBehindTheParkedCarFires()
    {
        InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        bool fired = false;
        for (int i = 0; i < 60 && !fired; i++)
        {
            InProcessGame.Run("wait 0.5");
            fired = GameObject.Find("GameScene/EffectLayer/Bullet01(Clone)") != null;
        }

        Assert.True(fired);
    }

    [Fact]
    public void TheBossFiresBackAtThePlayersCarAndLowersItsHp()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(101, GameMode.ENDLESS_MODE);
        battle.PlayerCtr.Nitrogen();
        float hp = battle.PlayerCar.CurrentHpValue;
        battle.RobotControl.CreateBoss();
        InProcessGame.Run("wait 12");

        Assert.True(battle.PlayerCar.CurrentHpValue < hp);
    }

    /// <summary>
    /// The level's weather comes from the map's weather path and is placed on the weather layer.
    /// </summary>
    [Fact]
    public void TheMapsWeatherIsCreatedOnTheWeatherLayer()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        Transform layer = GameObject.Find("GameScene/Main Camera/WeatherLayer").transform;

        Assert.Equal(1, layer.childCount);
        Assert.Equal(battle.battleConfig.WeatherEffectPath + "(Clone)", layer.GetChild(0).name);
    }

    /// <summary>
    /// In an endless run past the first loop of bosses, the boss's max HP is the base times twice
    /// the loop count, however often it is asked for.
    /// </summary>
    [Fact]
    public void BossMaxHpOfALaterLoopStaysTheSameWhenAskedAgain()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(101, GameMode.ENDLESS_MODE);
        battle.MapBossIndex = battle.MapBossList.Count;
        CarBoss boss = UnityEngine.Object.Instantiate(battle.GetBossPrefab()).GetComponent<CarBoss>();
        float baseHp = boss.MaxHp;

        Assert.Equal(baseHp * 2, boss.GetBossMaxHp());
        Assert.Equal(baseHp * 2, boss.GetBossMaxHp());
    }

    /// <summary>
    /// A player car put back far behind its furthest point leaves the camera no further back than
    /// its backing limit.
    /// </summary>
    [Fact]
    public void CameraStopsAtItsBackingLimitWhenTheCarGoesBack()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        Transform car = battle.PlayerCar.transform;
        Transform camera = battle.MainCamera.transform;
        car.position = new Vector3(car.position.x + 100, car.position.y, car.position.z);
        InProcessGame.Run("wait 0.1");
        float furthest = camera.position.x;

        car.position = new Vector3(car.position.x - 100, car.position.y, car.position.z);
        InProcessGame.Run("wait 0.1");

        Assert.True(camera.position.x >= furthest - (battle.PlayerCar.GetConfig().BackingDistance - 3.5f) - 0.01f,
            camera.position.x + " behind " + furthest);
    }

    /// <summary>
    /// Damage that leaves the player's car below 30% HP during play keeps the low-HP warning
    /// blinking after the one-second hit warning is over.
    /// </summary>
    [Fact]
    public void PlayerCarBelowThirtyPercentHpKeepsTheWarningBlinking()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        GameObject around = battle.MainUI.GetWarningCtrl().transform.Find("Pic_WarningAround").gameObject;
        battle.PlayerCar.AddHp(-0.8f, true);
        InProcessGame.Run("wait 1.5");

        bool shown = false;
        for (int i = 0; i < 10; i++)
        {
            InProcessGame.Run("wait 0.1");
            shown |= around.activeSelf;
        }
        Assert.False(battle.IsOver());
        Assert.True(shown);
    }
}
