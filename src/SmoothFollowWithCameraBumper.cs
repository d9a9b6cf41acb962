using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the battle camera in towards the player's car when it dies, and back out on a revive.
/// </summary>
public class SmoothFollowWithCameraBumper : MonoBehaviour
{
    public float ZoomDistance = 5f;

    public float Duration = 0.5f;

    public void ZoomIn()
    {
        Zoom(ZoomDistance);
    }

    public void ZoomOut()
    {
        Zoom(0);
    }

    private void Zoom(float z)
    {
        Transform cameraTransform = BattleFieldManager.GetInstance().MainCamera.SelfCamera.transform;
        cameraTransform.DOLocalMoveZ(z, Duration).SetUpdate(true);
    }
}
