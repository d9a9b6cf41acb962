using UnityEngine;
using Xunit;

/// <summary>
/// AutoRoation in process: a running flip is not complete and ignores another Play, and Stop
/// during the first step leaves the object at zero without starting the second step.
/// </summary>
public class AutoRoationTests
{
    private AutoRoation rotation;

    public AutoRoationTests()
    {
        InProcessGame.NewRun(false);
        rotation = new GameObject("Flip").AddComponent<AutoRoation>();
    }

    /// <summary>
    /// While the front-to-back flip runs it is not complete and a left-to-right Play is ignored;
    /// it is complete, back at zero, when both steps have run.
    /// </summary>
    [Fact]
    public void RunningFlipIsNotCompleteAndIgnoresAnotherPlay()
    {
        rotation.Play(DefineEnum.AutoRotaionState.FrontAndBack);
        InProcessGame.Frames(3);

        Assert.False(rotation.IsComplete());
        rotation.Play(DefineEnum.AutoRotaionState.LeftAndRight);
        InProcessGame.Frames(1);
        Assert.Equal(0f, rotation.transform.localRotation.z);
        Assert.NotEqual(0f, rotation.transform.localRotation.x);

        InProcessGame.Frames(20);
        Assert.True(rotation.IsComplete());
        Assert.True(rotation.transform.localEulerAngles == Vector3.zero);
    }

    /// <summary>
    /// Stop during the first step leaves the rotation at zero, and no second step turns it later.
    /// </summary>
    [Fact]
    public void StopDuringTheFirstStepStaysAtZero()
    {
        rotation.Play(DefineEnum.AutoRotaionState.FrontAndBack);
        InProcessGame.Frames(3);

        rotation.Stop();
        Assert.True(rotation.transform.localEulerAngles == Vector3.zero);
        InProcessGame.Frames(20);

        Assert.True(rotation.IsComplete());
        Assert.True(rotation.transform.localEulerAngles == Vector3.zero);
    }
}
