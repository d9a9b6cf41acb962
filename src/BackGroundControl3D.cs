/*
 * Scrolls an endless background made of three tiles. Awake collects the children BG1, BG2 and BG3
 * and uses the gap between the first two as the tile width. Each FixedUpdate, any tile the camera
 * has left behind by more than DistanceOfDestroy jumps forward by three widths. The camera is the
 * first one found under this object's parent, so the tiles leapfrog each other as that camera
 * moves toward positive x.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackGroundControl3D : MonoBehaviour 
{
    public float DistanceOfDestroy;

    protected Transform BackGroundCamera;
    protected List<Transform> SpriteList;

    float SpriteWidth;

    void Awake()
    {
        SpriteList = new List<Transform>();
        BackGroundCamera = transform.parent.GetComponentInChildren<Camera>().transform;
        Init();
    }

    protected virtual void FixedUpdate()
    {
        _CirculateSpr();
    }

    protected virtual void _CirculateSpr()
    {
        for (int i = 0; i < SpriteList.Count; i++)
        {
            float DistanceBetween = BackGroundCamera.GetPositionX() - SpriteList[i].GetPositionX();

            if (DistanceOfDestroy == 350)
            {
                GameLog.Log("====>Background " + DistanceBetween);
            }
            
            if (DistanceBetween > DistanceOfDestroy)
            {
                if (DistanceOfDestroy == 350)
                {
                    GameLog.Log("");
                }
                // Example: width 100, tiles at 0, 100 and 200, DistanceOfDestroy 350 and the
                // camera at 360. The first tile is 360 behind, which exceeds 350, so it moves to
                // 300, ahead of the others. A tile makes at most one jump per FixedUpdate.
                float NewPosX = SpriteList[i].GetPositionX() + SpriteWidth * 3;

                SpriteList[i].transform.position = new Vector3(NewPosX, SpriteList[i].transform.position.y,
                                                                        SpriteList[i].transform.position.z);
            }
        }
    }

    protected virtual void Init()
    {
        for (int i = 0; i < 3; ++i)
        {
            SpriteList.Add(transform.FindChild("BG" + (i + 1)));
        }
        // This treats the tiles as evenly spaced in BG order.
        SpriteWidth = SpriteList[1].transform.GetPositionX() - SpriteList[0].transform.GetPositionX();
    }
}
