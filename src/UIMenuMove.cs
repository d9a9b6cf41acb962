using UnityEngine;

/// <summary>
/// Parallax: the near layer moves at half the speed of the far scroll view.
/// </summary>
public class UIMenuMove : UIBase {

    public UIScrollView farView;
    public GameObject nearLayer;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Example: a far view at (200, -40) puts the near layer at (100, -20). z is always 0.
        nearLayer.transform.localPosition = new Vector3(farView.transform.localPosition.x / 2, farView.transform.localPosition.y / 2, 0);
    }

}
