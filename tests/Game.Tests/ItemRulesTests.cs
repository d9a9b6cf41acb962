using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the battle's items and effects, called in this process: GameItem's messages, the
/// bomb's push on the car that meets it, and the pooled box burst and score popup made ready again.
/// </summary>
public class ItemRulesTests
{
    /// <summary>A GameItem that counts the hooks its base calls.</summary>
    private class CountingItem : GameItem
    {
        public int Awakes;
        public int LateUpdates;
        public int FixedUpdates;

        public override void DoAwake()
        {
            Awakes++;
        }

        public override void DoLateUpdate()
        {
            LateUpdates++;
        }

        public override void DoFixedUpdate()
        {
            FixedUpdates++;
        }
    }

    /// <summary>
    /// A GameItem calls its subclass's DoAwake when it wakes, and DoLateUpdate and DoFixedUpdate
    /// once each a frame.
    /// </summary>
    [Fact]
    public void GameItemCallsEachHookOnceFromItsOwnMessage()
    {
        InProcessGame.NewRun(false);
        CountingItem item = new GameObject("item").AddComponent<CountingItem>();
        item._attribute._hp = 1;
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();

        Assert.Equal(1, item.Awakes);
        Assert.Equal(2, item.LateUpdates);
        Assert.Equal(2, item.FixedUpdates);
    }

    /// <summary>
    /// A bomb met by the player's car knocks it away from the bomb and up, besides the damage.
    /// </summary>
    [Fact]
    public void BombPushesTheCarAwayFromIt()
    {
        InProcessGame.StartBattle(201, GameMode.CHALLENGE_MODE);
        CarBase car = BattleFieldManager.GetInstance().PlayerCar;

        GameObject bombObj = new GameObject("bomb");
        new GameObject("spr").AddComponent<SpriteRenderer>().transform.parent = bombObj.transform;
        bombObj.transform.position = car.transform.position - new Vector3(2, 0, 0);
        ItemBomb bomb = bombObj.AddComponent<ItemBomb>();
        bomb.bombForce = new Vector2(10, 10);
        Rigidbody body = car.GetRigidBody();
        Vector3 velocity = body.velocity;
        typeof(ItemBomb).GetMethod("ItemFeature", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bomb, new object[] { car });

        Assert.True(body.velocity.x > velocity.x);
        Assert.Equal(velocity.y + 10 / body.mass, body.velocity.y, 3);
    }

    /// <summary>
    /// A box burst taken again from the pool is put back together: each piece at its place and
    /// turn, with no speed or spin left from the earlier burst.
    /// </summary>
    [Fact]
    public void PooledBoxIsReassembledBeforeItBurstsAgain()
    {
        InProcessGame.NewRun(false);
        GameObject box = new GameObject("box");
        Rigidbody piece = new GameObject("piece").AddComponent<Rigidbody>();
        piece.transform.parent = box.transform;
        piece.transform.localPosition = new Vector3(0, 1, 0);
        BoxBombEffect effect = box.AddComponent<BoxBombEffect>();
        effect.BombForce = new Vector2(5, 5);
        effect.LiveTime = 1;

        effect.Play(false);
        EngineLoop.RunFrame();
        // The stand-in's physics moves the pieces but does not turn them; a burst's tumble does.
        piece.transform.localRotation = Quaternion.Euler(0, 0, 70);
        piece.angularVelocity = new Vector3(0, 0, 3);
        effect.ResetData();

        Assert.Equal(new Vector3(0, 1, 0), piece.transform.localPosition);
        Assert.Equal(Vector3.zero, piece.velocity);
        Assert.Equal(Vector3.zero, piece.angularVelocity);
        Assert.Equal(Quaternion.identity, piece.transform.localRotation);
    }

    /// <summary>
    /// A score popup that faded out on its first use shows again when the pool gives it out for the
    /// next score.
    /// </summary>
    [Fact]
    public void ReusedScorePopupIsSeenAgain()
    {
        InProcessGame.NewRun(true);
        GameObject popup = new GameObject("ScorePop");
        popup.AddComponent<UILabel>();
        TweenAlpha fade = popup.AddComponent<TweenAlpha>();
        fade.to = 0;
        fade.enabled = false;
        popup.AddComponent<ScoreAddEffect>();
        ScoreAddControl score = new GameObject("ScoreNum").AddComponent<UILabel>().gameObject.AddComponent<ScoreAddControl>();
        score.AdditionPrefab = popup;

        score.AddScore(10);
        InProcessGame.Frames(60);
        UILabel shown = score.transform.Find("ScorePop(Clone)").GetComponent<UILabel>();
        Assert.False(shown.gameObject.activeSelf);
        score.AddScore(20);
        EngineLoop.RunFrame();

        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal("+ 20 p", shown.text);
        Assert.Equal(1f, shown.alpha);
    }
}
