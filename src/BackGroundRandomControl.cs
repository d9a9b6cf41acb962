/*
 * Scatters random decorations across a scrolling background layer. Translate moves the layer's
 * sprites left by the given distance times SpeedScale, and returns one that has passed x -20 to
 * PrefabRetrieveManager. It also counts the distance travelled. Each time that count reaches a
 * random threshold between RandomDistance.x and RandomDistance.y, a random prefab from
 * SpriteResPool is taken from PrefabRetrieveManager or instantiated, then placed at local x 15.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackGroundRandomControl : BackGroundControl
{
    public Vector2 RandomDistance = new Vector2(20, 30);
    public List<GameObject> SpriteResPool;

    float NextDistanceMax;
    float CurrentDistance;

    protected override void Init()
    {
        NextDistanceMax = Random.Range(RandomDistance.x, RandomDistance.y);
        CurrentDistance = 0;
    }

    public override void Translate(float ChangeDistance)
    {
        for (int i = 0; i < SpriteList.Count; i++)
        {
            SpriteList[i].transform.Translate(-ChangeDistance * SpeedScale, 0, 0);
            if (_CirculateSpr(SpriteList[i]))
            {
                // The loop stops after the first retired sprite, so at most one is retired per
                // call. Sprites after it in the list are not moved on that call.
                break;
            }
        }
        _DistanceUpdate(ChangeDistance);
    }

    void _DistanceUpdate(float ChangeDistance)
    {
        // The count uses the unscaled distance. Example: with a threshold of 24 and 0.5 per call,
        // a sprite spawns on the 48th call.
        CurrentDistance += ChangeDistance;
        if (CurrentDistance >= NextDistanceMax)
        {
            NextDistanceMax = Random.Range(RandomDistance.x, RandomDistance.y);

            // The int overload of Random.Range excludes the upper bound, so the index stays in
            // range as long as SpriteResPool is not empty.
            GameObject RandomSpriteRes = SpriteResPool[Random.Range(0, SpriteResPool.Count)];
            GameObject SpriteGameObj = PrefabRetrieveManager.GetInstance().GetGameObject(RandomSpriteRes.name);

            if (SpriteGameObj == null)
            {
                SpriteGameObj = GameObject.Instantiate(RandomSpriteRes);
                // Only new instances get this object's layer and parent; reused ones keep their
                // own.
                SpriteGameObj.layer = gameObject.layer;
                SpriteGameObj.transform.parent = transform;
            }
            
            SpriteGameObj.transform.localPosition = new Vector3(15, 0, 0);
            SpriteGameObj.SetActive(true);

            SpriteList.Add(SpriteGameObj.transform);
            CurrentDistance = 0;
        }
    }

    private bool _CirculateSpr(Transform t)
    {
        if (t.position.x < -20)
        {
            PrefabRetrieveManager.GetInstance().AddGameObject(t.gameObject);
            SpriteList.Remove(t);
            return true;
        }
        return false;
    }
}
