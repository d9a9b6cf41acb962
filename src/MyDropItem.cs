/*
 * A draggable NGUI handle that works as a left/right fire control. It can only slide horizontally,
 * within 75 units of its starting x, and its offset picks the player car's fire direction.
 * Releasing it snaps it back and turns firing off.
 */
using UnityEngine;

public class MyDropItem : UIDragDropItem {

    private Vector3 OffsetLimitV3;
    private float OffsetY;
    private float OffsetX;


    private void Start()
    {
        OffsetX = transform.localPosition.x;
    }


    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();

        OffsetY = transform.localPosition.y;
    }

    /// <summary>
    /// The position is clamped first and then read. Past 20 units right fires with direction 1,
    /// past 20 units left fires with -1, and the middle band turns fire off. Example: a drag to
    /// home+100 is clamped to home+75, which fires right.
    /// </summary>
    protected override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);
        _LimitOffset();
        Vector3 pos = transform.localPosition;
        if (pos.x > 20 + OffsetX)
        {
            BattleFieldManager.GetInstance().PlayerCar.ChangeFire(true, 1);
        }
        else if (pos.x < -20 + OffsetX)
        {
            BattleFieldManager.GetInstance().PlayerCar.ChangeFire(true, -1);
        }
        else
        {
            BattleFieldManager.GetInstance().PlayerCar.ChangeFire(false);
        }
    }

    protected override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
        _Reset();
    }


    private void _LimitOffset()
    {
        OffsetLimitV3 = transform.localPosition;
        if (OffsetLimitV3.x > 75 + OffsetX)
        {
            OffsetLimitV3.x = 75 + OffsetX;
        }
        else if (OffsetLimitV3.x < -75 + OffsetX)
        {
            OffsetLimitV3.x = -75 + OffsetX;
        }
        OffsetLimitV3.y = OffsetY;
        transform.localPosition = OffsetLimitV3;
    }


    private void _Reset()
    {
        OffsetLimitV3.x = OffsetX;
        OffsetLimitV3.y = OffsetY;
        transform.localPosition = OffsetLimitV3;
        BattleFieldManager.GetInstance().PlayerCar.ChangeFire(false);
    }
}
