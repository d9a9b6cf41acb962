/*
 * Shows a 3D role model under this object and lets the player spin it by dragging.
 * ChangeOnPlayRole and ChangeRole look up the model and cover music in a LocalData table, may play
 * the music, and then call ChangeModel. ChangeModel replaces the children and, at the end of the
 * frame, records each child and its rest rotation. OnDrag turns the recorded children, and while
 * no drag is active Update eases them back, with OnDragStart and OnDragEnd switching between the
 * two.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拖拽旋转组件
/// </summary>
public class RotateAroundByDrag : BaseMonoBehaviour
{
    /// <summary>
    /// Taken from the parent in Start and used only by OnClick.
    /// </summary>
    private UIMainMenu UIMianScript;
    private bool isDraging = false;
    public float rotateSpeed = 1.0f;
    private List<Transform> rotaObject = new List<Transform> { };
    private List<Vector3> OriginalRotas = new List<Vector3> { };

    void Awake()
    {

    }

    void Start()
    {
        UIMianScript = transform.parent.GetComponent<UIMainMenu>();
    }

    public void ChangeOnPlayRole(bool isShowMusic = true)
    {
        var tableName = GameData.GetInstance().NewRoleData._tableName;
        print(tableName);
        // Table rows are keyed by the role index plus 40001, so index 0 reads row "40001".
        var id = (GameData.GetInstance().NewRoleData.OnPlayId + 40001).ToString();
        var model = LocalData.GetValue(tableName, id, "initModel");
        var musicKey = LocalData.GetValue(tableName, id, "showMusic");
        print(musicKey);
        // Music plays only if a GameMusic instance exists, the role view is active, level or
        // endless selection is not in progress, and the caller allows it.
        if (GameMusic.Instance && GameTools.IsRole && !GameTools.IsChooseLevel
                && !GameTools.IsChooseEndLess && isShowMusic)
            GameMusic.Instance.PlayCover(musicKey, 2);
        ChangeModel(model);
    }

    public void ChangeRole()
    {
        var tableName = GameData.GetInstance().NewRoleData._tableName;
        var id = (GameData.GetInstance().NewRoleData.ChooseId + 40001).ToString();
        var model = LocalData.GetValue(tableName, id, "initModel");
        var musicKey = LocalData.GetValue(tableName, id, "showMusic");
        if (GameMusic.Instance && GameTools.IsRole && !GameTools.IsChooseLevel
                && !GameTools.IsChooseEndLess)
            GameMusic.Instance.PlayCover(musicKey, 2);
        ChangeModel(model);
    }


    public void ChangeModel(string modelName)
    {
        // On an inactive object nothing changes, and the old model and recorded rotations stay as
        // they were.
        if (!gameObject.activeSelf)
            return;
        DestroyChild(transform);
        var model = Resources.Load(modelName) as GameObject;
        AddItem(transform, model);
        rotaObject.Clear();
        OriginalRotas.Clear();
        // The lists are cleared now but filled only in the EndFrame callback, so until then Update
        // and OnDrag have nothing to act on.
        StartCoroutine(EndFrame(delegate
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                rotaObject.Add(transform.GetChild(i).transform);
                // Each child's local rotation (as Euler angles) is saved as its rest rotation.
                OriginalRotas.Add(transform.GetChild(i).localEulerAngles);
            }
        }));
    }

    void Update()
    {
        if (!isDraging)
        {
            for (int i = 0; i < rotaObject.Count; i++)
            {
                var after = Quaternion.Euler(OriginalRotas[i]);
                // The model eases back toward its rest rotation. At 30 fps this covers about 17%
                // of the remaining angle each frame.
                rotaObject[i].localRotation = Quaternion.Slerp(rotaObject[i].localRotation, after, Time.deltaTime * 5);
            }
        }
    }

    // 拖拽开始
    public void OnDragStart()
    {
        isDraging = true;
    }

    // 拖拽
    public void OnDrag(Vector2 delta)
    {
        for (int i = 0; i < rotaObject.Count; i++)
        {
            // Each child spins about its own up axis by -0.5 degrees per pixel of horizontal drag;
            // a drag of 10 pixels at speed 1 turns it -5 degrees.
            rotaObject[i].RotateAround(rotaObject[i].position, rotaObject[i].up, -0.5f * delta.x * rotateSpeed);
        }
    }

    // 拖拽结束
    public void OnDragEnd()
    {
        isDraging = false;
    }

    // 点击
    public void OnClick()
    {
        // Only the instance named "ModelStage(Clone)" passes the click to the main menu.
        if (gameObject.name == "ModelStage(Clone)")
        {
            UIMianScript.ClickMode(gameObject);
        }
    }

    void OnDestroy()
    {
        // Stops a pending EndFrame callback so that it does not run after the object is destroyed.
        StopAllCoroutines();
    }
}
