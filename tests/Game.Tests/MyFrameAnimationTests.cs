using UnityEngine;
using Xunit;

/// <summary>
/// MyFrameAnimation in process, set up as the battle countdown is: three frames over two seconds.
/// </summary>
public class MyFrameAnimationTests
{
    private MyFrameAnimation countdown;

    public MyFrameAnimationTests()
    {
        InProcessGame.NewRun(false);
        countdown = new GameObject("CountTime").AddComponent<MyFrameAnimation>();
        GameObject sprite = new GameObject("spr");
        sprite.transform.parent = countdown.transform;
        countdown._Sprite = sprite.AddComponent<UISprite>();
        countdown.CountTimeAtlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        countdown.FirstName = "countdown_";
        countdown.LastName = "0";
        countdown.StartAndEndFrame = new Vector2(1, 3);
        countdown.Duration = 2;
        countdown.LastToFirst = true;
        countdown.hasDisplay = true;
    }

    /// <summary>
    /// A Play while the countdown runs is ignored: the frames advance once a second and the
    /// completion callback runs once; a Play after the end plays again.
    /// </summary>
    [Fact]
    public void PlayWhilePlayingIsIgnored()
    {
        int completed = 0;

        countdown.Play(delegate { completed++; });
        InProcessGame.Frames(15);
        countdown.Play(delegate { completed++; });
        InProcessGame.Frames(30);

        Assert.Equal("countdown_2", countdown._Sprite.spriteName);
        InProcessGame.Frames(60);
        Assert.Equal(1, completed);
        Assert.False(countdown.gameObject.activeSelf);

        countdown.Play(delegate { completed++; });
        InProcessGame.Frames(100);
        Assert.Equal(2, completed);
    }
}
