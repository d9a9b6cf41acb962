using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// TextureSheetAnimation in process on a sheet of four tiles in a row, playing forward.
/// </summary>
public class TextureSheetAnimationTests
{
    private static readonly FieldInfo MaterialValues = typeof(Material).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// The horizontal offsets of the tiles drawn, one a frame, over three seconds.
    /// </summary>
    private static List<float> TilesDrawn(TextureSheetAnimation.WarpModel mode)
    {
        InProcessGame.NewRun(false);
        GameObject sheet = new GameObject("Sheet");
        sheet.SetActive(false);
        Renderer renderer = sheet.AddComponent<MeshRenderer>();
        TextureSheetAnimation animation = sheet.AddComponent<TextureSheetAnimation>();
        animation.TilesX = 4;
        animation.TilesY = 1;
        animation.speed = 70;
        animation.warpModel = mode;
        sheet.SetActive(true);
        List<float> drawn = new List<float>();
        for (int i = 0; i < 90; i++)
        {
            EngineLoop.RunFrame();
            Dictionary<string, object> values = (Dictionary<string, object>)MaterialValues.GetValue(renderer.material);
            drawn.Add(((Vector2)values["_MainTex_ST.offset"]).x);
        }
        return drawn;
    }

    /// <summary>
    /// Once ends showing the last tile; Loop and Pingpong show the last tile on their way.
    /// </summary>
    [Fact]
    public void ForwardPlayShowsTheLastTile()
    {
        List<float> once = TilesDrawn(TextureSheetAnimation.WarpModel.Once);
        Assert.Equal(0.75f, once[once.Count - 1]);

        Assert.Contains(0.75f, TilesDrawn(TextureSheetAnimation.WarpModel.Loop));
        Assert.Contains(0.75f, TilesDrawn(TextureSheetAnimation.WarpModel.Pingpong));
    }
}
