/*
 * Feeds the player car's x movement to every BackGroundControl under this object. Each Update
 * takes how far the car's x changed since the previous frame and passes that to each control's
 * Translate.
 */
using UnityEngine;


public class BackGroundGroup : MonoBehaviour
{
    BackGroundControl[] BGControlArray;
    Transform CarTransform;
    float PosX_Old;

    void Awake()
    {
        BGControlArray = GetComponentsInChildren<BackGroundControl>();
    }

    Transform _GetCar()
    {
        // The car is fetched from BattleFieldManager and cached. On first fetch its x becomes the
        // baseline, so that frame passes 0.
        if (CarTransform == null)
        {
            CarTransform = BattleFieldManager.GetInstance().PlayerCar.transform;
            PosX_Old = CarTransform.GetPositionX();
        }
        return CarTransform;
    }

    void Update()
    {
        _RollBgUpdate();
    }

    void _RollBgUpdate()
    {
        Transform CameraPos = _GetCar();

        if (CameraPos != null)
        {
            float PosX = CameraPos.GetPositionX() - PosX_Old;
            PosX_Old = CameraPos.GetPositionX();

            foreach (BackGroundControl item in BGControlArray)
            {
                item.Translate(PosX);
            }
        }
    }
}
