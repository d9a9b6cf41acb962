/*
 * Scroll view built on UIScrollView that recycles a fixed set of child items. When the leading
 * child passes a threshold, it is shifted by the full row width to the other end, and a page
 * counter is stepped and reported through ChangePageEvent. Init caches the children and then wires
 * the parent's UIMap.SetItems to that event, so the parent must carry a UIMap.
 */
using UnityEngine;

public class LoopScroll : UIScrollView {
	private int Index = 2;
	public int MaxIndex = 3;
	private float DistanceX;
	private float TopX;
	private float BottomX;
	private int ChildNum;
	private Transform[] ChildTrans;

	private int First;
	private int Last;
	private bool IsFirst = true;
	private Vector2 FirstPos;
	private Vector2 LastPos;
	private Vector3 ChangePos;
	public ChangePage ChangePageEvent;
	public int MaxRightDitance;


	private void Awake () {
		InitUIScrollView ();
	}

	// Use this for initialization
	void Start () {
		// This is the leftmost allowed local x: with MaxIndex 3 it is -2000, and SetMaxIndex keeps
		// the same formula.
		MaxRightDitance = -1000 * MaxIndex+1000;
		list.Add (this);
		if (mStarted) {
		if (Application.isPlaying)
		{
			CheckScrollbars();
		}
		}
		Init ();
		
	}


	public void SetMaxIndex(int max) {
		MaxIndex = max;
		MaxRightDitance = -1000 * MaxIndex+1000;
		print (MaxIndex);
	}




	void Init () {
		GetChildTransforms (transform);
		ChangePageEvent+=transform.parent.GetComponent<UIMap> ().SetItems;
		transform.parent.GetComponent<UIMap> ().SetItems(Index);
	}

	void GetChildTransforms (Transform grid) {
		ChildNum = grid.childCount;
		// The page counter starts at the child count, which is also the floor that
		// ChangeLastToFirst stops at; at least two children are needed to measure the spacing.
		Index = ChildNum;
		ChildTrans = new Transform[ChildNum];
		for (int i = 0; i < ChildNum; i++) {
			ChildTrans[i] = grid.GetChild(i);
		}

		First = 0;
		Last = ChildNum - 1;
		LastPos = ChildTrans [ChildNum - 1].position;
		
		DistanceX = ChildTrans[1].position.x - ChildTrans[0].position.x;
		// For example, children at world x 0, 1 and 2 give a spacing of 1, a FirstPos x of -1, a
		// LastPos x of 2 and a recycling shift of 3.
		FirstPos = ChildTrans [0].position - new Vector3 (DistanceX, 0, 0);
 
		DistanceX = DistanceX * ChildNum;
		ChangePos = new Vector3 (DistanceX, 0, 0);
	}


	void Update () {
		OnValueChanged ();
	}

	void OnValueChanged () {
		// Panel restriction is off only while local x lies between -500 and MaxRightDitance, so
		// dragging is free in the middle and clamped near both ends.
		if (transform.localPosition.x < -500 && transform.localPosition.x > MaxRightDitance) {
			restrictWithinPanel = false;
		} else {
			restrictWithinPanel = true;
		}
		
		if (ChildTrans [First].position.x <= FirstPos.x) {
			ChangeFirstToLast ();
		}
		if (ChildTrans [Last].position.x > LastPos.x) {
			ChangeLastToFirst ();			
		}
	}
	
	public void ChangeFirstToLast () {
		// At MaxIndex no child is recycled and the counter stays put.
		if (Index == MaxIndex) {
			IsFirst = false;
			return;
		}
		Index ++;
		if (ChangePageEvent != null) {
			ChangePageEvent(Index);
		}
		// The moved child becomes Last, and First advances, wrapping from the last slot back to 0.
		ChildTrans [First].position += ChangePos;
		Last = First;
		if (First == ChildNum - 1) {
			First = 0;
		} else {
			First ++;
		} 
	}

	public delegate void ChangePage (int page);

	public void ChangeLastToFirst () {
		if (Index == ChildNum) {
			IsFirst = true;
			return;
		}
		Index --;
		if (ChangePageEvent != null) {
			// The event gets the already decremented counter minus one, unlike the forward case,
			// which passes the counter itself.
			ChangePageEvent(Index - 1);
		}
		ChildTrans [Last].position -= ChangePos;
		First = Last;
		if (Last == 0) {
			Last = ChildNum - 1;
		} else {
			Last --;
		}
	}
}
