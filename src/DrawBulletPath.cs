/*
 * Shows a predicted throw arc as a row of PathPoint objects. Start builds PointCount points as
 * children and gives each its index and this owner; Awake registers the component with
 * BattleFieldManager as DBP. While DrawEnabled is true and Forces is non-zero, each frame places
 * point i where the projectile would be after i * Interval seconds, shows the first ShowCount,
 * then cuts ShowCount to the lowest index whose point reports terrain contact. Turning drawing off
 * resets every point.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawBulletPath : MonoBehaviour {
    public GameObject point;


     [HideInInspector]
    public Vector3 Forces;
    bool _drawEnabled;
	public int ShowCount;	
	/// <summary>
    /// 点实例的数量
    /// </summary>
	public int PointCount = 60;
	/// <summary>
    /// 时间间隔
    /// </summary>
	public float Interval = 0.02f;


	List<GameObject> pointList = new List<GameObject> ();
	/// <summary>
    /// 重量
    /// </summary>
	public float Mass = 1.0f;

	List<int> ColliderList = new List<int>();

	public bool DrawEnabled {
		get {
			return _drawEnabled;
		}
		set {
			// Acts only on a change: turning on restores the full count, turning off resets the
			// points.
			if (value != _drawEnabled) {
				if (!value) {
					Clean ();
				} else {
					ShowCount = PointCount;
				}
			}
			_drawEnabled = value;
		}


	}


	void Start()
	{
		NGUITools.DestroyChildren (transform);
		for (int i = 0; i < PointCount; i++) {
			GameObject go = UnityEngine.Object.Instantiate (point);

			go.transform.parent = transform;
			PathPoint pp = go.GetComponent<PathPoint> ();
			pp.ResetState ();
			pp.Index = i;
			pp.dbp = this;
			pointList.Add (go);
		}
		DrawEnabled = false;
		ShowCount = PointCount;
	}

	void CreateLine()
	{
		float cTime = 0;
		for (int i = 0; i < PointCount; i++) {
			GameObject go = pointList [i];

			// Forces divided by Mass acts as the launch velocity and gravity adds half g t
			// squared: with Forces (10, 10), Mass 1 and g -9.81, the point at t = 1 sits at (10,
			// 5.095).
			float lx = Forces.x / Mass * cTime;
			float ly = Forces.y * cTime/ Mass + Physics.gravity.y * cTime * cTime / 2.0f;

			go.transform.localPosition = new Vector3 (lx, ly, 0);

			PathPoint pp = go.GetComponent<PathPoint> ();
		
			if (i < ShowCount) {
			
				pp.Show ();
			} else {
			
				pp.Hide ();
			}
		
			cTime += Interval;
		}
	
	}

	void Awake()
	{
		CInstance<BattleFieldManager>.GetInstance ().DBP = this;
	}

    public void Update()
    {
        if (!_drawEnabled) {
		
			return;
		}
        if (Forces != Vector3.zero)
        {
			
			CreateLine ();

			CheckCollider ();

        }

    }

	private void CheckCollider()
	{
		for (int i = 0; i < PointCount; i ++)
		{
			
			PathPoint pp = pointList [i].GetComponent<PathPoint>();
			if (pp.ColliderTerrian)
			{
				ColliderList.Add(i);
			}
		}

		if (ColliderList.Count > 0)
		{
			ColliderList.Sort ();
			// After sorting, the first entry is the lowest touching index, so that point and all
			// after it are hidden from the next frame on.
			ShowCount = ColliderList[0];
			ColliderList.Clear();
		}
	}

	public void Clean()
	{
		for (int i = 0; i < PointCount; i++) {
			PathPoint pp = pointList [i].GetComponent<PathPoint> ();
			pp.ResetState ();
		}
	}
}
