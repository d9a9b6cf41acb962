/*
 * Mail window that only closes itself, through UIBase.Close, when its exit button is clicked.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;

public class MailUI : UIBase
{
    void Start()
    {
        var closeButton = transform.Find("Btn_Exit").GetComponent<UIButton>();
        UIEventListener.Get(closeButton.gameObject).onClick = CloseMailUI;
    }

    private void CloseMailUI(GameObject obj)
    {
        Close();
    }
}
