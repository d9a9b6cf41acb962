/*
 * Gives a background camera parallax. Each Update measures how far the main camera moved since the
 * previous frame and moves this object's child camera along x by that amount times
 * CameraSpeedScale. Awake also registers that child camera as the main camera's BackGroundCamera.
 * Nothing moves while the player controller's isUniforMotioin is true.
 */
using UnityEngine;


public class BackGroundGroup3D : MonoBehaviour
{
    public float CameraSpeedScale;
    BackGroundControl3D[] BGControlArray;
    Transform MainCameraTransform;
    Transform CameraTransform;

    Vector3 MainCameraPos_Old;

    void Awake()
    {
        BGControlArray = GetComponentsInChildren<BackGroundControl3D>();
        CameraTransform = GetComponentInChildren<Camera>().transform;
        BattleFieldManager.GetInstance().MainCamera.BackGroundCamera = GetComponentInChildren<Camera>();//背景引用加入MainCamera
    }

    Transform _GetMainCamera()
    {
        if (MainCameraTransform == null)
        {
            MainCameraTransform = BattleFieldManager.GetInstance().MainCamera.transform;
            MainCameraPos_Old = MainCameraTransform.position;
        }
        return MainCameraTransform;
    }

    void Update()
    {
        _RollBgUpdate();
    }

    void _RollBgUpdate()
    {
        if (BattleFieldManager.GetInstance().PlayerCtr.isUniforMotioin)
        {
            // The baseline is not updated while this returns early, so the first frame after
            // resuming applies all the movement made in the meantime.
            return;
        }

        Transform CameraPos = _GetMainCamera();

        if (CameraPos != null)
        {
            Vector3 PosX = CameraPos.position - MainCameraPos_Old;
            MainCameraPos_Old = CameraPos.position;

            // Example: the main camera moves 2 in x with CameraSpeedScale 0.5, so the background
            // camera moves 1. Movement in y and z is ignored.
            CameraTransform.Translate(PosX.x * CameraSpeedScale, 0, 0);
        }
    }
}
