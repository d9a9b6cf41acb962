/*
 * Holds inspector-set settings for the three game modes and for the gunsight prefab, textures,
 * enable distance and offset; it has no behaviour of its own.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    public GameModeConfig ChallengeModeConfig;
    public GameModeConfig EndlessModeConfig;
    public GameModeConfig DistanceModeConfig;

    public GameObject GunsightPrefab;
    public Texture2D GunsightNormal;
    public Texture2D GunsightSelect;
    public float GunsightEnableDistance;
    public float GunsightOffset = 12;


    void Start()
    {

    }
    void Update()
    {

    }
}
