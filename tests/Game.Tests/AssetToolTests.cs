using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// AssetTool's moves and loads in process: a move along one axis and a round trip end and call
/// back, overlapping asynchronous loads each get their own asset, and a batch begun while another
/// loads keeps the first batch's assets.
/// </summary>
public class AssetToolTests
{
    private AssetTool tool;

    public AssetToolTests()
    {
        InProcessGame.NewRun(false);
        GameObject assetTool = new GameObject("AssetTool");
        new GameObject("Effect").transform.parent = assetTool.transform;
        tool = assetTool.AddComponent<AssetTool>();
    }

    /// <summary>
    /// A move along the x axis alone stops on its target and calls finish.
    /// </summary>
    [Fact]
    public void MoveAlongOneAxisEndsOnItsTargetAndCallsFinish()
    {
        Transform target = new GameObject("Target").transform;
        int finished = 0;

        tool.MoveToward(target, new Vector3(100, 0, 0), 10, delegate { finished++; });
        InProcessGame.Frames(10);

        Assert.Equal(1, finished);
        Assert.True(target.localPosition == new Vector3(100, 0, 0));
    }

    /// <summary>
    /// A round trip returns to its start and then calls the caller's finish.
    /// </summary>
    [Fact]
    public void RoundTripCallsFinishBackAtTheStart()
    {
        Transform target = new GameObject("Target").transform;
        target.localPosition = new Vector3(10, 20, 0);
        int finished = 0;

        tool.MoveAroundOnce(target, new Vector3(110, 120, 0), 10, delegate { finished++; });
        InProcessGame.Frames(20);

        Assert.Equal(1, finished);
        Assert.True(target.localPosition == new Vector3(10, 20, 0));
    }

    /// <summary>
    /// Two asynchronous loads started in the same frame each call back with their own asset.
    /// </summary>
    [Fact]
    public void OverlappingAsyncLoadsEachGetTheirOwnAsset()
    {
        Object first = null;
        Object second = null;

        tool.LoadAsync("Prefabs/Item/Item_Plane", go => first = go);
        tool.LoadAsync("Prefabs/Item/Item_PlaneByParticipant", go => second = go);
        InProcessGame.Frames(2);

        Assert.Equal("Item_Plane", first.name);
        Assert.Equal("Item_PlaneByParticipant", second.name);
    }

    /// <summary>
    /// A batch begun while the previous one still loads joins it: every callback of both batches
    /// gets its asset and the load ends at 100.
    /// </summary>
    [Fact]
    public void BatchBegunDuringALoadKeepsTheFirstBatch()
    {
        List<string> loaded = new List<string>();

        tool.Load("Prefabs/Item/Item_Plane", go => loaded.Add(go.name));
        tool.Load("Prefabs/UI/UI-Role", go => loaded.Add(go.name));
        tool.BeginLoad();
        InProcessGame.Frames(1);
        tool.Load("Prefabs/Item/Item_PlaneByParticipant", go => loaded.Add(go.name));
        tool.BeginLoad();
        InProcessGame.Frames(10);

        Assert.Equal(new[] { "Item_Plane", "UI-Role", "Item_PlaneByParticipant" }, loaded);
        Assert.Equal(100, tool.Sum);
    }
}
