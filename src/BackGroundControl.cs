/*
 * Scrolls a row of three child sprites named BG1 to BG3 left by a scaled distance and moves any
 * sprite that passes x = -25 three spacings ahead, so the row repeats endlessly. Init must run
 * first, since it fills the list and measures the spacing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackGroundControl : MonoBehaviour {
    public float SpeedScale;

    protected List<Transform> SpriteList;
    float SpriteWidth;

    // Use this for initialization
    void Awake() {
        SpriteList = new List<Transform>();
        Init();
    }

    protected virtual void Init() {
        for(int i = 0; i < 3; ++ i) {
            SpriteList.Add(transform.FindChild("BG" + (i + 1)));
        }
        // The spacing is the x gap between BG1 and BG2, and it is used for all three sprites.
        SpriteWidth = SpriteList[1].transform.GetPositionX() - SpriteList[0].transform.GetPositionX();
    }

    void _CirculateSpr(Transform t) {
        if(t.GetPositionX() < - 25) {
            float Old_X = t.GetPositionX();
            // E.g. spacing 10 and x = -26 gives 4.
            float New_X = Old_X + SpriteWidth * 3;
            t.transform.position = new Vector3(New_X, t.transform.position.y, t.transform.position.z);
        }
    }

    public virtual void Translate(float ChangeDistance) {
        foreach (Transform item in SpriteList) {
            item.transform.Translate(-ChangeDistance * SpeedScale, 0, 0);
            _CirculateSpr(item.transform);
        }
    }
}
