using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the loaded terrain groups end to end along the course, keeping the road built ahead of the
/// player's car: a level's groups in order up to its End group, an endless track's at random (the
/// boss terrain while a boss runs).
/// </summary>
public class TerrainCreateControl : MonoBehaviour
{
    /// <summary>
    /// Length of one terrain group along x.
    /// </summary>
    public float GroupLength = 60f;

    /// <summary>
    /// How far ahead of the car the road is kept built.
    /// </summary>
    public float CreateAhead = 120f;

    /// <summary>
    /// Where a boss comes in, from the player's car.
    /// </summary>
    public Vector3 BossOffset = new Vector3(60, 0, 0);

    private bool isRunning;

    private bool isFinished;

    private float nextX;

    private int groupIndex;

    void Awake()
    {
        BattleFieldManager.GetInstance().TerrainCreateCtrl = this;
    }

    public void Begin()
    {
        isRunning = true;
        isFinished = false;
        groupIndex = 0;
        nextX = GetCarPosition().x - GroupLength / 2;
        CreateAheadOfCar();
    }

    void Update()
    {
        if (isRunning)
        {
            CreateAheadOfCar();
        }
    }

    public Vector3 GetBossPos()
    {
        return GetCarPosition() + BossOffset;
    }

    private Vector3 GetCarPosition()
    {
        CarBase car = BattleFieldManager.GetInstance().PlayerCar;
        return car == null ? Vector3.zero : car.transform.position;
    }

    private void CreateAheadOfCar()
    {
        while (!isFinished && nextX < GetCarPosition().x + CreateAhead)
        {
            CreateNext();
        }
    }

    private void CreateNext()
    {
        BattleFieldManager manager = BattleFieldManager.GetInstance();
        GameObject prefab;
        if (manager.CompleteCondition.isEndlessMap)
        {
            prefab = manager.GetRandomTerrainPrefab();
        }
        else
        {
            List<GameObject> groups = manager.GetDISTANCEGAMETYPETerrains();
            if (groupIndex >= groups.Count)
            {
                isFinished = true;
                return;
            }
            prefab = manager.GetRandomTerrainPrefab(groupIndex);
        }
        groupIndex++;
        GameObject group = Instantiate(prefab);
        group.transform.parent = transform;
        group.transform.position = new Vector3(nextX, 0, 0);
        nextX += GroupLength;
    }
}
