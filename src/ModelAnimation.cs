/*
 * Cycles a model's Animation between "idle" and "idle2". It waits a random whole 3 to 7 seconds in
 * idle (the int Random.Range excludes 8), cross-fades to idle2, and returns to idle once that clip
 * stops playing. When GameTools.IsRole is set, enabling flips the state at once; otherwise
 * enabling resets it to idle.
 */
using UnityEngine;

public class ModelAnimation : MonoBehaviour {
	public float time = 1.5f;
	private Animation MyAnimation;
	private int AnimatorId = 1;
	private float ChangedTime;
	private float TagTime;
	void Awake () {
		MyAnimation = transform.GetComponent<Animation> ();
	}

	// Use this for initialization
	void Start () {
		TagTime = GetRandom ();
		MyAnimation.SetSpeed (1);
	}
	
	void OnEnable() {
		ChangedTime = 0;
		if (GameTools.IsRole) {
			ChangeState ();
		} else {
			AnimatorId = 1;
		}
		TagTime = GetRandom ();
	}

	void Update () {
		ChangeByTime ();
	}

	void ChangeByTime () {
		if (AnimatorId == 1) {
			ChangedTime += Time.deltaTime;
			if (ChangedTime > TagTime) {
				ChangedTime = 0;
				TagTime = GetRandom ();
				ChangeState ();
			}
		}
		if (AnimatorId == 2) {
			if (MyAnimation.isPlaying) {
				return;
			}
			ChangeState ();
		}
	}

	void ChangeState () {
		if (AnimatorId == 1) {
			MyAnimation.CrossFade("idle2",time);
			AnimatorId = 2;
		} else {
			MyAnimation.CrossFade("idle",time);
			AnimatorId = 1;
		}
	}

	float GetRandom () {
		return Random.Range (3, 8);
	}

	public void PlayMusic () {
		print ("playmusic");
	}
}
