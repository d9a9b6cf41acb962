/*
 * Keeps the layer names the battle code uses as string constants. GetEffectLayer turns the Effect
 * name into its layer index through LayerMask.NameToLayer, which returns -1 rather than throwing
 * when the project has no layer of that name.
 */
using UnityEngine;

/// <summary>
/// Names of the layers the battle puts its objects on.
/// </summary>
public static class DefineLayerName
{
    public const string TerrainLayerName = "Terrain";
    public const string PlayerLayerName = "Player";
    public const string PlayerHeadName = "PlayerHead";
    public const string PlayerWheelName = "PlayerWheel";
    public const string PlayerBulletName = "PlayerBullet";
    public const string ParticipantLayerName = "Participant";
    public const string ParticipantWheelName = "ParticipantWheel";
    public const string ParticipantHeadName = "ParticipantHead";
    public const string ParticipantBulletName = "ParticipantBullet";
    public const string ObstacleLayerName = "Obstacle";
    public const string TouchLayerName = "TouchLayer";
    public const string UILayerName = "UI";
    public const string UIEffectLayerName = "UIEffect";
    public const string EffectLayerName = "Effect";

    public static int GetEffectLayer()
    {
        return LayerMask.NameToLayer(EffectLayerName);
    }
}
