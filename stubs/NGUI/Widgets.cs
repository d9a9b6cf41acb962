// A plain stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UILabel, UITexture) and atlases
// as this game uses them (a modified NGUI). Widgets only hold their values in serialized fields:
// nothing is drawn, no font measures a label and no atlas holds art.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: something with an alpha inside the UI hierarchy.</summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>Opacity from 0 to 1.</summary>
    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect on an ancestor, or null when there is none.</summary>
    public UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            while (t != null)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null)
                {
                    return rect;
                }
                t = t.parent;
            }
            return null;
        }
    }
}

/// <summary>A rectangle of the UI with a size, a colour and a drawing depth.</summary>
public class UIWidget : UIRect
{
    /// <summary>Which side, if any, sets the other through the aspect ratio.</summary>
    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
    }

    public Color color = Color.white;

    /// <summary>Drawing order within the panel; held only.</summary>
    public int depth;

    /// <summary>Held only; nothing is rendered with it.</summary>
    public Material material;

    [SerializeField]
    private int mWidth = 100;

    [SerializeField]
    private int mHeight = 100;

    [SerializeField]
    private AspectRatioSource mKeepAspectRatio = AspectRatioSource.Free;

    /// <summary>Width over height, kept while the aspect ratio is locked.</summary>
    [SerializeField]
    private float mAspectRatio = 1f;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// Width in UI units. While the aspect ratio is locked, setting it also sets the height.
    /// </summary>
    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            if (mKeepAspectRatio != AspectRatioSource.Free && mAspectRatio > 0f)
            {
                mHeight = Mathf.RoundToInt(mWidth / mAspectRatio);
            }
        }
    }

    /// <summary>
    /// Height in UI units. While the aspect ratio is locked, setting it also sets the width.
    /// </summary>
    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            if (mKeepAspectRatio != AspectRatioSource.Free)
            {
                mWidth = Mathf.RoundToInt(mHeight * mAspectRatio);
            }
        }
    }

    /// <summary>Locking the aspect ratio keeps the current width over height.</summary>
    public AspectRatioSource keepAspectRatio
    {
        get { return mKeepAspectRatio; }
        set
        {
            if (mKeepAspectRatio == AspectRatioSource.Free && value != AspectRatioSource.Free && mHeight != 0)
            {
                mAspectRatio = (float)mWidth / mHeight;
            }
            mKeepAspectRatio = value;
        }
    }

    /// <summary>(width, height).</summary>
    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    /// <summary>
    /// NGUI snaps the widget to its art's pixel size. No art is here, so the size stays as it is.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

/// <summary>Base of sprites and textures.</summary>
public class UIBasicSprite : UIWidget
{
    [SerializeField]
    private float mFillAmount = 1f;

    /// <summary>How much of a filled sprite shows, from 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

/// <summary>A sprite of an atlas, named by spriteName.</summary>
public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;

    public string spriteName;
}

/// <summary>A texture drawn as a widget; only its UV rectangle is held.</summary>
public class UITexture : UIBasicSprite
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

/// <summary>A line or block of text.</summary>
public class UILabel : UIWidget
{
    public string text = "";

    public int fontSize = 16;
}

/// <summary>The name of one sprite in an atlas.</summary>
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
}

/// <summary>A sprite atlas: the list of its sprites' data.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>
    /// The sprite of that name, or null. A blank atlas (a placeholder for art that is not here)
    /// answers any name with a new sprite of that name.
    /// </summary>
    public UISpriteData GetSprite(string name)
    {
        if (spriteList.Count == 0)
        {
            UISpriteData blank = new UISpriteData();
            blank.name = name;
            return blank;
        }
        for (int i = 0; i < spriteList.Count; i++)
        {
            if (spriteList[i] != null && spriteList[i].name == name)
            {
                return spriteList[i];
            }
        }
        return null;
    }
}
