/*
 * Plays a flipbook animation by moving the main texture offset across a sheet of TilesX by TilesY
 * tiles. Awake scales the texture down to a single tile, and OnEnable picks the starting frame.
 * Each Update adds to a fractional frame counter and handles the end of the sheet according to
 * WarpModel. Once stops at the end, Loop wraps around, and Pingpong turns back by flipping
 * reverse. SetTexture turns the counter into a tile column and row and writes the offset.
 */
using UnityEngine;

public class TextureSheetAnimation : MonoBehaviour
{


    public enum WarpModel
    {
        Once,
        Loop,
        Pingpong,
    }

    public WarpModel warpModel;
    private Renderer renderer;
    public float speed;
    public bool reverse;
    public int TilesX;
    public int TilesY;
    int all;
    float oneframe;
    [SerializeField]
    float nowcount;
    float cachedTime;
    // Use this for initialization
    void Awake()
    {
        renderer = GetComponent<Renderer>();
        // Destroy takes effect at end of frame, so disable and return at once; with no renderer
        // SetTiling, OnEnable and Update would throw.
        if (renderer == null) {
            Destroy(this);
            enabled = false;
            return;
        }
        all = TilesX * TilesY;
        if (all == 0) {
            Destroy(this);
        }
        // With TilesX 4 and TilesY 2 the scale is (0.25, 0.5) and there are 8 frames.
        SetTiling(1.0f / TilesX, 1.0f / TilesY);
    }

    void OnEnable() {
        if (reverse) {
            // Reverse playback starts on the last frame. Forward playback shows frame 0 through
            // SetTexture(0) and then counts from 1.
            nowcount = all - 1;
        }
        else {
            nowcount = 1;
        }
        SetTexture(0.0f);
    }



    // Update is called once per frame
    void Update()
    {
        NextTexture();
    }

    void AddNowCount(int dir) {
        // The counter advances by speed/10 frames per second. At speed 10 that is one frame per
        // second; at speed 300 and 60 fps it is half a frame per Update.
        nowcount += Time.deltaTime * speed * 0.1f * dir;
    }

    void NextTexture()
    {
        switch (warpModel) {
            case WarpModel.Once:
                if (!reverse)
                {
                    AddNowCount(1);
                    // Once holds the count on the last frame, which stays shown.
                    if (nowcount >= all)
                    {
                        nowcount = all - 1;
                    }
                    else
                    {
                        SetTexture(nowcount);
                    }

                }
                else {
                    AddNowCount(-1);
                    if (nowcount < 0)
                    {
                        // Reverse Once holds the counter at 0, so the first frame stays shown.
                        nowcount = 0;
                    }
                    else {
                        SetTexture(nowcount);
                    }
                }
                break;
            case WarpModel.Loop:
                if (!reverse)
                {
                    AddNowCount(1);
                    if (nowcount >= all)
                    {
                        nowcount = 0;
                    }
                }
                else
                {
                    AddNowCount(-1);
                    if (nowcount < 0)
                    {
                        nowcount = all - 1;
                    }
                }
                SetTexture(nowcount);
                break;
            case WarpModel.Pingpong:
                if (!reverse)
                {
                    AddNowCount(1);

                    if (nowcount >= all)
                    {
                        // Turning at all-2 instead of all-1 avoids showing the last frame twice;
                        // with 8 frames, a counter of 8.1 becomes 6. The reverse turn likewise
                        // jumps to 1.
                        nowcount = all - 2;
                        // The public reverse field itself is flipped, so a later OnEnable chooses
                        // its start frame from the current direction.
                        reverse = !reverse;
                    }
                }
                else
                {
                    AddNowCount(-1);
                    if (nowcount < 0)
                    {
                        nowcount = 1;
                        reverse = !reverse;
                    }
                }
                SetTexture(nowcount);
                break;
        }
    }

    void SetTexture(float findex) {
        // The fractional counter is cut down to a whole tile index.
        int index = (int)findex;
        var u = index % TilesX;
        var v = index / TilesX;
        var offsetX = (float)u / TilesX;
        // Rows are counted from the top, while texture offsets start at the bottom left. With
        // TilesX 4 and TilesY 2, index 5 gives column 1, row 1 and offset (0.25, 0), and index 0
        // gives (0, 0.5), the top-left tile.
        var offsetY = 1f - (float)(v + 1) / TilesY;
        cachedTime = Time.time;
        SetOffset(offsetX, offsetY);
    }

    void SetOffset(float x, float y)
    {
        renderer.material.SetTextureOffset("_MainTex", new Vector2(x, y));
    }

    void SetTiling(float x, float y) {
        renderer.material.SetTextureScale("_MainTex", new Vector2(x, y));
    }


}
