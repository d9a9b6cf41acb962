/*
 * Shows or hides a two-button dialog. Either button first hides the dialog through its own handler
 * and then runs the callback that the caller attached.
 */
using UnityEngine;

public class SDKPayDialog : MonoBehaviour {
    public GameObject confirmBtn;
    public GameObject cancleBtn;

	// Use this for initialization
	void Start () 
    {
	}

    void ButtonOK(GameObject go)
    {
        gameObject.SetActive(false);
    }

    void ButtonCancle(GameObject go)
    {
        gameObject.SetActive(false);
    }

    public void SetVisible(bool b)
    {
        gameObject.SetActive(b);
    }

    /// <summary>
    /// Each add method assigns with "=", which drops any handlers already on that button before
    /// adding cb. Calling it twice leaves only the latest callback.
    /// </summary>
    public void addConfirmCB(VoidDelegateGameObject cb)
    {
        UIEventListener.Get(confirmBtn).onClick = ButtonOK;
        UIEventListener.Get(confirmBtn).onClick += cb;
    }

    public void addCancleCB(VoidDelegateGameObject cb)
    {
        UIEventListener.Get(cancleBtn).onClick = ButtonCancle;
        UIEventListener.Get(cancleBtn).onClick += cb;
    }
}
