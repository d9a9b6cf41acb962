/*
 * Sets up an about panel when Start runs. A label under pic_bg is shown only on the enDX SDK
 * platform, the close button's click closes the panel through UIBase, and UIMainMenu.CloseMode is
 * called.
 */
using UnityEngine;

public class About : UIBase
{
    public About()
    {

    }

    void Start()
    {
        zSDKInterface.SDKPlatform platform = CInstance<GameManager>.GetInstance().GetSDKPlatform();
        if (platform == zSDKInterface.SDKPlatform.enDX)
        {
            transform.FindChild("pic_bg/Lab_exeception").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("pic_bg/Lab_exeception").gameObject.SetActive(false);
        }

        UIButton but_close = transform.Find("pic_bg/but_close").GetComponent<UIButton>();
        UIEventListener.Get(but_close.gameObject).onClick = CloseUI;
        UIMainMenu.CloseMode();
    }

    private void CloseUI(GameObject go)
    {
        Close();
    }
}
