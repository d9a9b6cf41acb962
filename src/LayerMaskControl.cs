using UnityEngine;

/// <summary>
/// Keeps a part on its own layer when its car's layers are set all at once.
/// </summary>
public class LayerMaskControl : MonoBehaviour
{
    public string LayerName = DefineLayerName.ParticipantHeadName;

    public void _Reset()
    {
        gameObject.layer = LayerMask.NameToLayer(LayerName);
    }
}
