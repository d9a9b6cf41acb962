using System.Collections.Generic;
using ActiveBattle;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the gold-rush mini-game rests on, in process: the drop controller's choice from its
/// table of cumulative percents, and the score and lives that the items meeting the car change,
/// with the payout when the lives run out.
/// </summary>
public class ActiveBattleRulesTests
{
    private static Active01ItemBase Item(string name)
    {
        return Resources.Load<GameObject>("Prefabs/ActiveBattle/" + name).GetComponent<Active01ItemBase>();
    }

    private static dropItemData Entry(float percent, string name)
    {
        dropItemData entry = new dropItemData();
        entry.percent = percent;
        entry.itemPrefab = Item(name);
        return entry;
    }

    /// <summary>
    /// The names of the items a new drop controller with this table drops in that many ticks of one
    /// second each.
    /// </summary>
    private static List<string> Drops(int ticks, params dropItemData[] table)
    {
        InProcessGame.NewRun(false);
        CInstance<ActiveObjManager>.GetInstance().Begin();
        ActiveBattle01_DropCtr drop = new GameObject("DropCtr").AddComponent<ActiveBattle01_DropCtr>();
        drop.Frequency = 1;
        drop.LimitWidth = new Vector2(-8, 8);
        drop.itemArr = table;
        drop.Begin();
        for (int i = 0; i < ticks; i++)
        {
            drop.UpdateState(1);
        }
        List<string> names = new List<string>();
        foreach (Transform item in drop.transform)
        {
            Assert.Equal(30, item.position.y);
            Assert.InRange(item.position.x, -8, 8);
            names.Add(item.name);
        }
        return names;
    }

    [Fact]
    public void EachTickDropsTheFirstItemWhosePercentTheDrawIsWithin()
    {
        List<string> mixed = Drops(300, Entry(0.2f, "Item_Bomb"), Entry(1, "Item_Coin"));
        List<string> first = Drops(20, Entry(1, "Item_Bomb"), Entry(1, "Item_Coin"));

        Assert.Equal(300, mixed.Count);
        Assert.InRange(mixed.FindAll(name => name == "Item_Bomb(Clone)").Count, 40, 80);
        Assert.Equal(20, first.Count);
        Assert.All(first, name => Assert.Equal("Item_Bomb(Clone)", name));
    }

    [Fact]
    public void ATableEndingBelowOneDropsNothingOnSomeTicks()
    {
        List<string> half = Drops(300, Entry(0.5f, "Item_Coin"));

        Assert.InRange(half.Count, 120, 180);
    }

    [Fact]
    public void CoinsAddTheirValueBombsTakeALifeAndTheLastLifeEndsTheGameWithItsPayout()
    {
        InProcessGame.StartPlayer();
        InProcessGame.Run(PlayerRun.ToMenu);
        GameManager.GetInstance().AddGameState(GameState.EGameStateActiveBattle);
        InProcessGame.Run("wait 7");
        ActiveBattleStart_01 game = Object.FindObjectOfType<ActiveBattleStart_01>();
        // The car stands aside from the drops, so that only the items set on it meet it.
        game.player.transform.position = new Vector3(100, 0, 0);
        int money = GameData.GetInstance().GetMoney();

        Meet(game, "Item_Coin");
        Meet(game, "Item_Coin");
        Meet(game, "Item_Bomb");

        Assert.Equal(20, game.player.score);
        Assert.Equal("20", game.mainUI.ScoreLab.text);
        Assert.Equal(2, game.player.hp);
        Assert.False(game.mainUI.hpPoint[2].activeSelf);
        Assert.True(game.mainUI.hpPoint[1].activeSelf);
        Assert.False(game.mainUI.dialog_End.activeSelf);

        Meet(game, "Item_Bomb");
        Meet(game, "Item_Bomb");
        string time = game.mainUI.TimeLab.text;
        InProcessGame.Run("wait 2");

        Assert.Equal(20, game.player.score);
        Assert.True(game.mainUI.dialog_End.activeSelf);
        Assert.Equal("20", game.mainUI.endScoreLab.text);
        Assert.Equal(money + 20, GameData.GetInstance().GetMoney());
        Assert.Equal(time, game.mainUI.TimeLab.text);
        Assert.True(game.dropCtr == null);
    }

    /// <summary>An item of the drop table set on the car, and the frames in which they meet.</summary>
    private static void Meet(ActiveBattleStart_01 game, string name)
    {
        GameObject item = CInstance<ActiveObjManager>.GetInstance().CreateObj(Item(name).gameObject, game.player.transform.position, game.dropCtr.transform);
        item.GetComponent<Active01ItemBase>().Begin(game.dropCtr);
        InProcessGame.Run("wait 0.1");
    }
}
