/*
 * Plays Clip through GameMusic in the way OnState selects: as background music, on cover channel 0
 * to 3, or through PlayAdd. When IsPlayByStart is set, it plays each time the object is enabled.
 */
using UnityEngine;

public class UIClickMusic : MonoBehaviour
{
	public enum MusicState {
		背景,
		声音覆盖通道零,
		声音覆盖通道一,
		声音覆盖通道二,
		声音通道三循环声音随预制删除而删除,
		重叠声音
	}
	
	public bool IsPlayByStart;
	public MusicState OnState = MusicState.重叠声音;
	public AudioClip Clip;

	public void PlayMusic () {
		switch (OnState) {
		case MusicState.背景 :
			GameMusic.Instance.PlayBGM (Clip);
			break;
		case MusicState.声音覆盖通道零 :
			GameMusic.Instance.PlayCover (Clip,0);
			break;
		case MusicState.声音覆盖通道一 :
			GameMusic.Instance.PlayCover (Clip,1);
			break;
		case MusicState.声音覆盖通道二 :
			GameMusic.Instance.PlayCover (Clip,2);
			break;
		case MusicState.声音通道三循环声音随预制删除而删除 :
			GameMusic.Instance.PlayCover (Clip,3);
			break;
		case MusicState.重叠声音:
			GameMusic.Instance.PlayAdd (Clip);
			break;
		}
	}

	void OnEnable () {
		if (IsPlayByStart) {
			PlayMusic ();
		}
	}

	void OnDisable () {
		if (GameMusic.Instance) {
			// Channel 3 is cleared on disable and destroy whatever OnState is, and the Instance
			// check skips this when GameMusic is null or already destroyed.
			GameMusic.Instance.RemoveCover (3);
		}
	}

	void OnDestroy () {
		if (GameMusic.Instance) {
			GameMusic.Instance.RemoveCover (3);
		}
	}
}
