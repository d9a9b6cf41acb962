/*
 * Flashes a list of sprite renderers on and off for a fixed number of toggles, then removes this
 * component and calls a callback. PlayerTwinkle sets up the shared state and shows every sprite.
 * Update then runs _TwinkleUpdate each frame. It adds up frame time and flips the shared
 * visibility flag each time a half period passes. changeMatDisplay writes that flag into each
 * material as an alpha value, or else as the alpha of its colour.
 */
using System; 
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 控制显示闪烁的脚本
/// </summary>
public class DisplayControl : MonoBehaviour {

    /// <summary>
    /// 闪烁的回调
    /// </summary>
    System.Action CallBack;

    Transform[] Childs;

    int Times;
    int TimesCount;
    float Frequency;
    float FrequencyCount;
    bool isPlaying;

    List<SpriteRenderer> TotalSprs;

    bool _currentDisplayState;

    const string AlphaProperty = "_Alpha";

    const string ColorProperty = "_Color";

	// Update is called once per frame
	void Update () {
        _TwinkleUpdate();
    }


    /// <summary>
    /// 让对象闪烁
    /// </summary>
    /// <param name="frequency">闪烁的频率</param>
    /// <param name="times">闪烁的次数，和频率共同决定闪烁的时长</param>
    /// <param name="callback">闪烁结束后的回调</param>
    public void PlayerTwinkle(float frequency, int times, Action callback, List<SpriteRenderer> Models)
    {
        // The frequency is halved so each on or off phase lasts half the given value, and times is
        // doubled because one blink is two toggles. With frequency 0.4 and times 3 there are six
        // toggles 0.2 s apart, about 1.2 s in all.
        Frequency = frequency / 2;
        FrequencyCount = 0;
        Times = times * 2;
        TimesCount = 0;
        isPlaying = true;
        CallBack = callback;
        // Models must not be null, because both loops index it directly.
        TotalSprs = Models;
        _currentDisplayState = true;
        for (int i = 0; i < TotalSprs.Count; i++)
        {
            // Reading Renderer.material gives each renderer its own material instance, so the
            // flashing does not change other objects that share the asset.
            changeMatDisplay(TotalSprs[i].material, _currentDisplayState);
        }


        Childs = this.GetComponentsInChildren<Transform>();


    }


    void _TwinkleUpdate()
    {
        // If an Update runs before PlayerTwinkle has been called, isPlaying is still false and the
        // else branch removes the component at once.
        if (isPlaying)
        {
            FrequencyCount += Time.deltaTime;

            if (FrequencyCount >= Frequency)
            {
                // The counter goes back to zero rather than subtracting Frequency, so any time
                // past the threshold in that frame is lost.
                FrequencyCount = 0;
                TimesCount++;
                _currentDisplayState = !_currentDisplayState;
                for (int i = 0; i < TotalSprs.Count; i++)
                {
                    changeMatDisplay(TotalSprs[i].material, _currentDisplayState);
                }

                // Times is always even and the state starts shown, so the last toggle leaves the
                // sprites visible.
                if (TimesCount >= Times)
                {
                    isPlaying = false;
                }
            }
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the callback below still runs in
            // this call.
            Destroy(this);
            if (CallBack != null)
            {
                CallBack();
            }

        }
    }

    void changeMatDisplay(Material mat, bool isDisplay)
    {
        if (mat.HasProperty(AlphaProperty))
        {
            float alpha = isDisplay ? 1 : 0;
            mat.SetFloat(AlphaProperty, alpha);
        }
        else if (mat.HasProperty(ColorProperty))
        {
            // Any existing tint is replaced with white; only the alpha carries the state.
            Color c = Color.white;
            // Hidden is 0.1, faint rather than invisible.
            c.a = isDisplay ? 1 : 0.1f;
            mat.SetColor(ColorProperty, c);
        }
    }
}
