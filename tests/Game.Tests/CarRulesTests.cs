using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the cars' parts, called in this process: the body's damage look, the power
/// transformation, nitro and the accelerator, the robots' tilt, the overturn contact, a forced
/// destroy, and the helpers that steer or follow a car (the swipe, the layer listener and the
/// smooth follower).
/// </summary>
public class CarRulesTests
{
    /// <summary>The first robot on the track, waiting for one to come if there is none yet.</summary>
    private static CarBase FirstRobot(BattleFieldManager battle)
    {
        for (int i = 0; i < 60 && battle.RobotList.Count == 0; i++)
        {
            InProcessGame.Run("wait 0.5");
        }
        return battle.RobotList[0];
    }

    private static Collision CollisionWith(Collider collider)
    {
        Collision collision = new Collision();
        typeof(Collision).GetProperty("collider").SetValue(collision, collider);
        return collision;
    }

    /// <summary>
    /// A body shown broken at low HP gets its healthy look back at Init, and the broken effect is
    /// put away.
    /// </summary>
    [Fact]
    public void BodyInitRestoresTheHealthyLookOfABrokenBody()
    {
        InProcessGame.NewRun(false);
        GameObject body = new GameObject("Body");
        CarBodyControl control = body.AddComponent<CarBodyControl>();
        control.MainBody = body.AddComponent<SpriteRenderer>();
        control.BodyStateList = new List<CarBodyControl.BodyOfState>();
        GameObject broken = new GameObject("Broken");
        broken.SetActive(false);
        Sprite healthy = Sprite.Create(null, new Rect(), Vector2.zero);
        control.BodyStateList.Add(new CarBodyControl.BodyOfState { MainBody = healthy });
        control.BodyStateList.Add(new CarBodyControl.BodyOfState { MainBody = Sprite.Create(null, new Rect(), Vector2.zero) });
        control.BodyStateList.Add(new CarBodyControl.BodyOfState { MainBody = Sprite.Create(null, new Rect(), Vector2.zero), BrokenEffectObj = broken });
        control.SetState(0.2f);
        Assert.True(broken.activeSelf);

        control.Init();
        control.SetState(1f);

        Assert.Same(healthy, control.MainBody.sprite);
        Assert.False(broken.activeSelf);
    }

    /// <summary>
    /// A transformation of a car whose role has no dragon module still ends when its time is up:
    /// the car takes damage again.
    /// </summary>
    [Fact]
    public void TransformationWithoutADragonModuleEndsWhenItsTimeIsUp()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        CarBase car = battle.PlayerCar;
        Object.Destroy(car.GetComponentInChildren<DragonModuleCtr>());
        InProcessGame.Run("wait 0.1");
        car.m_powerCtr = new CarPowerCtr(1, car);

        car.Shapeshifting();
        InProcessGame.Run("wait " + (car.GetConfig().shapeshiftingDuration + 2));
        float hp = car.CurrentHpValue;
        car.AddHp(-1);

        Assert.True(car.CurrentHpValue < hp);
    }

    /// <summary>
    /// The accelerator taken while nitro is on ends the nitro: its speed level and flame are gone
    /// once the accelerator is let go.
    /// </summary>
    [Fact]
    public void AcceleratorDuringNitroEndsTheNitro()
    {
        BattleFieldManager battle = InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        MoveControl move = battle.PlayerCar.GetMoveControl();

        move.Nitrogen();
        move.Accelerator();
        move.AcceleratorStop();

        Assert.False(move.IsNitrogenOpen());
        Assert.Equal(0f, move.SpeedLevel);
        Assert.False(battle.PlayerCar.transform.Find("Effect/Nitorgen").gameObject.activeSelf);
    }

    /// <summary>
    /// A robot driving level stays level: tilt within the dead zone is left alone.
    /// </summary>
    [Fact]
    public void RobotDrivingLevelStaysLevel()
    {
        CarBase robot = FirstRobot(InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE));
        robot.transform.localEulerAngles = Vector3.zero;
        InProcessGame.Run("wait 1");

        Assert.False(robot.IsResting);
        Assert.Equal(0f, robot.transform.localEulerAngles.x);
    }

    /// <summary>
    /// A car on the terrain that stops touching another car is still on the terrain: it stays
    /// counted as turned over until it leaves the terrain.
    /// </summary>
    [Fact]
    public void LeavingAnotherCarKeepsTheTerrainContact()
    {
        CarBase robot = FirstRobot(InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE));
        GameObject terrain = new GameObject("Ground");
        terrain.layer = LayerMask.NameToLayer(DefineLayerName.TerrainLayerName);
        Collision onTerrain = CollisionWith(terrain.AddComponent<BoxCollider>());
        Collision onCar = CollisionWith(new GameObject("OtherCar").AddComponent<BoxCollider>());

        robot.gameObject.SendMessage("OnCollisionStay", onTerrain);
        robot.gameObject.SendMessage("OnCollisionExit", onCar);
        Assert.True(robot.GetMoveControl().isTurnOver);

        robot.gameObject.SendMessage("OnCollisionExit", onTerrain);
        Assert.False(robot.GetMoveControl().isTurnOver);
    }

    /// <summary>
    /// A robot, which carries no role, is destroyed by DestroyForce.
    /// </summary>
    [Fact]
    public void DestroyForceRemovesACarWithoutARole()
    {
        CarBase robot = FirstRobot(InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE));

        robot.DestroyForce();
        InProcessGame.Run("wait 0.1");

        Assert.True(robot == null);
    }

    /// <summary>
    /// The listener fires for an object on the layer its mask names, here layer 9.
    /// </summary>
    [Fact]
    public void LayerListenerFiresForTheLayerOfItsMask()
    {
        InProcessGame.NewRun(false);
        bool fired = false;
        CollideWithOther listener = new GameObject("Listener").AddComponent<CollideWithOther>();
        listener.CollideWithLayer = 1 << 9;
        listener.ListenerCallBack = new EventDelegate(() => fired = true);
        GameObject other = new GameObject("Other");
        other.layer = 9;

        listener.gameObject.SendMessage("OnTriggerEnter", other.AddComponent<BoxCollider>());

        Assert.True(fired);
    }

    /// <summary>
    /// A step of no time, as while paused, leaves the follower where it was, and it follows on.
    /// </summary>
    [Fact]
    public void SmoothFollowerHoldsThroughAStepOfNoTime()
    {
        SmoothFollowerObj follower = new SmoothFollowerObj(0.5f);
        Vector3 target = new Vector3(10, 0, 0);
        follower.Update(target, 1 / 30f);
        follower.Update(target, 0f);
        Vector3 position = follower.Update(target, 1 / 30f);

        Assert.False(float.IsNaN(position.x));
    }

    /// <summary>
    /// With no player car, a long drag held on the touch layer throws nothing, and after its
    /// release a new press starts a new touch.
    /// </summary>
    [Fact]
    public void SwipeWithoutAPlayerCarEndsAndANewPressStartsAgain()
    {
        InProcessGame.NewRun(false);
        List<string> logs = new List<string>();
        Application.LogCallback log = (text, stack, type) => logs.Add(type + " " + text);
        Application.logMessageReceived += log;
        try
        {
            GameObject touch = new GameObject("Touch");
            new GameObject("Camera").AddComponent<Camera>().transform.parent = touch.transform;
            touch.AddComponent<TouchControl>();
            GameObject pad = new GameObject("Pad");
            pad.layer = LayerMask.NameToLayer(DefineLayerName.TouchLayerName);
            pad.transform.position = new Vector3(0, 0, 10);
            pad.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);

            Input.mousePosition = Vector3.zero;
            Input.SetKey(KeyCode.Mouse0, true);
            InProcessGame.Run("wait 0.1");
            Input.mousePosition = new Vector3(Screen.width, 0, 0);
            InProcessGame.Run("wait 1");
            Input.SetKey(KeyCode.Mouse0, false);
            InProcessGame.Run("wait 0.1");
            Input.SetKey(KeyCode.Mouse0, true);
            InProcessGame.Run("wait 0.1");
        }
        finally
        {
            Application.logMessageReceived -= log;
            Input.SetKey(KeyCode.Mouse0, false);
        }

        Assert.DoesNotContain(logs, line => line.StartsWith("Exception"));
        Assert.Equal(2, logs.FindAll(line => line.Contains("TouchPos ==>")).Count);
    }
}
