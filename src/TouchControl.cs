using UnityEngine;

/// <summary>
/// Swipe input: a press must hit the touch layer to start, and the horizontal drag from that point
/// is tracked while held.
/// </summary>
public class TouchControl : MonoBehaviour
{

    void Awake()
    {
        TouchCamera = GetComponentInChildren<Camera>();
        isTouchDown = false;
        TouchLayerMask = LayerMask.GetMask(new string[] { DefineLayerName.TouchLayerName});
    }

    private Camera TouchCamera;
	// Update is called once per frame
	void Update () {
        _CheckTouchUpdate();
	}

    private bool isTouchDown = false;
    private Vector3 TouchDownPos;
    private float OarDistanceCount = 0;

    private int TouchLayerMask;
    private float TouchDuration;
    /// <summary>
    /// 检查滑动屏幕
    /// </summary>
    private void _CheckTouchUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!isTouchDown)
            {
                Vector3 tempPos = Input.mousePosition;
                Ray ray = TouchCamera.ScreenPointToRay(tempPos);
                RaycastHit hit;
                bool isCol = Physics.Raycast(ray, out hit, 1000, TouchLayerMask);

                if (isCol)
                {
                    TouchDownPos = hit.point;
                    isTouchDown = true;
                    Debug.Log("TouchPos ==>" + TouchDownPos);
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 tempPos = Input.mousePosition;
            Ray ray = TouchCamera.ScreenPointToRay(tempPos);
            RaycastHit hit;
            bool isCol = Physics.Raycast(ray, out hit, 1000, TouchLayerMask);

            if (isCol && isTouchDown)
            {
                OarDistanceCount = hit.point.x - TouchDownPos.x;
                _ChangeRot_ByRoll();

            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // The drag distance is checked, but releasing only resets the state, with or without
            // a player car.
            if (Mathf.Abs(OarDistanceCount) > 0.4f)
            {
                CarBase car = CInstance<BattleFieldManager>.GetInstance().PlayerCar;
            }
            OarDistanceCount = 0;
            isTouchDown = false;
            TouchDuration = 0;
        }
    }

    private void _ChangeRot_ByRoll()
    {
        TouchDuration += Time.deltaTime;
        // The player car rolls forward only after the drag has been held for more than 0.35
        // seconds of hit frames, and only while there is a player car.
        if (TouchDuration > 0.35f)
        {
            CarBase car = CInstance<BattleFieldManager>.GetInstance().PlayerCar;
            if (car != null)
            {
                car.GetRotateControl().RollUpdate(DefineEnum.RotateDirection.Front);
            }
        }
    }
}
