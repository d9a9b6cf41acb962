/*
 * Spawns randomly chosen background prefabs ahead of the background camera and hands back those
 * left far behind. Each FixedUpdate adds the camera's x movement to a running distance. Once that
 * distance reaches a threshold drawn from RandomDistance, one prefab from SpriteResPool is taken
 * from the PrefabRetrieveManager pool by name or instantiated. It is placed CreateDistance ahead,
 * added to SpriteList, and the distance restarts. _CirculateSpr returns sprites more than 35 units
 * behind the camera to that pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BackGroundRandomControl3D : BackGroundControl3D {
    public List<GameObject> SpriteResPool;
    public Vector2 RandomDistance = new Vector2(20, 30);
    public float CreateDistance = 50;
    public int LayerOrder = 0;

    float NextDistanceMax;
    float CurrentDistance;
    float CameraPosX_Old;

    protected override void Init() {
        NextDistanceMax = UnityEngine.Random.Range(RandomDistance.x, RandomDistance.y);
        CameraPosX_Old = BackGroundCamera.transform.GetPositionX();

        SpriteRenderer[] temp = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer item in temp) {
            SpriteList.Add(item.transform);
        }

        CurrentDistance = 0;
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        // This is the delta since the previous step, so moving back lowers the running distance.
        float ChangeDistance = BackGroundCamera.transform.GetPositionX() - CameraPosX_Old;
        CameraPosX_Old = BackGroundCamera.transform.GetPositionX();

        _DistanceUpdate(ChangeDistance);
    }

    void _DistanceUpdate(float ChangeDistance) {
        CurrentDistance += ChangeDistance;
        if(CurrentDistance >= NextDistanceMax) {
            NextDistanceMax = UnityEngine.Random.Range(RandomDistance.x, RandomDistance.y);
            GameObject SprRes = SpriteResPool[UnityEngine.Random.Range(0, SpriteResPool.Count)];
            GameObject NewObj = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(SprRes.name);
            if (NewObj == null) {
                NewObj = UnityEngine.Object.Instantiate(SprRes);
                NewObj.transform.parent = transform;
            }

            SpriteRenderer[] list = NewObj.GetComponentsInChildren<SpriteRenderer>();
            for(int i = 0; i < list.Length; ++ i){
                list[i].sortingOrder = LayerOrder;
            }

            // The object is placed at the camera's x plus CreateDistance, at y 0, keeping the
            // prefab's own z.
            NewObj.transform.localPosition = new Vector3(BackGroundCamera.transform.GetPositionX() + CreateDistance , 0, SprRes.transform.localPosition.z);
            NewObj.SetActive(true);

            SpriteList.Add(NewObj.transform);
            // The overshoot is dropped: with threshold 25 and distance 27, the count restarts at
            // 0.
            CurrentDistance = 0;
        }
    }

    protected override void _CirculateSpr() {
        for(int i = 0; i < SpriteList.Count; ++ i) {
            if(BackGroundCamera.GetPositionX() - SpriteList[i].GetPositionX() > 35) {
                CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(SpriteList[i].gameObject);
                SpriteList.Remove(SpriteList[i]);
                // Removing shifts later indices, so the loop stops and at most one sprite goes
                // back per call.
                break;
            }
        }
    }
}
