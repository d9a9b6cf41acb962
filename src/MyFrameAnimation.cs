/*
 * Plays a one-shot frame animation on an NGUI sprite by stepping through atlas sprite names on a
 * timer. Play builds the name list on first use, shows the object and starts the chain.
 * _ResetFrame shows one frame and schedules itself with Invoke until the list runs out; then Stop
 * runs the completion callback and hides the object. Optional per-frame DOTween tweens fade the
 * alpha or grow the scale, and Update copies those tweened values onto the sprite each frame.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class MyFrameAnimation : MonoBehaviour
{
    public delegate void MyVoidDelegate();

    public UISprite _Sprite;
    public UIAtlas CountTimeAtlas;
    public string FirstName;
    public string LastName;
    public AudioClip Sound;
    public Vector2 StartAndEndFrame;
    public float Duration;

    public bool ChangeAlpha;
    public bool ChangeScale;

	public bool LastToFirst;
    public bool hasDisplay = false;
    public bool hasAudio;
    private List<string> NameList;
    private bool isPlaying;
    private float AFrameDuration;
    private int CurrentFrame;
    private Color CurrentColor;
    private float CurrentScale;

    private MyVoidDelegate OnCompleteFunc;



    // Update is called once per frame
    void Update()
    {
        if (ChangeAlpha)
        {
            _Sprite.color = CurrentColor;
        }
        if (ChangeScale)
        {
            _Sprite.transform.localScale = new Vector3(CurrentScale, CurrentScale, CurrentScale);
        }
    }


    public void Play(MyVoidDelegate Tempdelegate)
    {
        if (NameList == null)
        {
            _Init();
        }
        // A call made while already playing, or with no frames, is ignored, and its callback is
        // never run.
        if (isPlaying || NameList.Count == 0)
        {
            return;
        }
        isPlaying = true;
        OnCompleteFunc = Tempdelegate;
        gameObject.SetActive(true);
        CurrentFrame = 0;

        _ResetFrame();
        //播放音效
        if (Sound && hasAudio)
        {
            BattleFieldManager.GetInstance().PlaySound(Sound);
        }

        // hasDisplay decides only whether the sprite itself is visible; the frame timer and the
        // completion callback run either way.
        _Sprite.gameObject.SetActive(hasDisplay);
    }

    private void _ResetFrame()
    {
        if (CurrentFrame >= NameList.Count)
        {
            Stop();
            return;
        }
        _Sprite.spriteName = NameList[CurrentFrame];
        _Sprite.MakePixelPerfect();
        CurrentFrame++;
        Invoke("_ResetFrame", AFrameDuration);
        if (ChangeAlpha)
        {
            CurrentColor = Color.white;
            CurrentColor.a = 1f;
            // Each frame restarts fully opaque and fades to 0, finishing 0.05 s before the next
            // frame is due; the scale tween below grows from 1 to 1.8 on the same timing.
            DOTween.To(() => CurrentColor.a, (x) => CurrentColor.a = x, 0, AFrameDuration - 0.05f);
        }
        if (ChangeScale)
        {
            CurrentScale = 1f;
            DOTween.To(() => CurrentScale, (x) => CurrentScale = x, 1.8f, AFrameDuration - 0.05f);
        }
    }

    public void Stop()
    {
        if (OnCompleteFunc != null)
        {
            OnCompleteFunc();
        }
        isPlaying = false;
        gameObject.SetActive(false);
    }


    private void _Init()
    {
        isPlaying = false;
        // Frame time is Duration divided by the distance between the start and end frames.
        // Example: Duration 1 with frames 1 to 5 gives 0.25 s per frame.
        AFrameDuration = Duration / Mathf.Abs(StartAndEndFrame.y - StartAndEndFrame.x);
        CurrentFrame = 0;
        if (_Sprite == null)
        {
            GameObject g = new GameObject();
            g.transform.parent = transform;
            _Sprite = g.AddComponent<UISprite>();
            _Sprite.atlas = CountTimeAtlas;
        }
        NameList = new List<string>();
		if (!LastToFirst) {
			for (int i = (int)StartAndEndFrame.x; i <= StartAndEndFrame.y; i++) {
				// LastName is used as the numeric format string for i, so FirstName "cd" with
				// LastName "00" and i = 3 looks up "cd03".
				UISpriteData sp = CountTimeAtlas.GetSprite (FirstName + i.ToString (LastName));
				NameList.Add (sp.name);
			}
		} else {
			for (int i = (int)StartAndEndFrame.y; i >= StartAndEndFrame.x; i--) {
				UISpriteData sp = CountTimeAtlas.GetSprite (FirstName + i.ToString (LastName));
				NameList.Add (sp.name);
			}
		}
    }
}
