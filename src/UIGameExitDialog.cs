/*
 * Quit confirmation dialog that freezes the game while it is enabled. OnEnable sets timeScale to 0
 * and pauses battle or menu music, and OnDisable restores both; the yes button quits the
 * application and the other two buttons just close the dialog.
 */
using UnityEngine;

public class UIGameExitDialog : UIBase {

	public UIGameExitDialog()
    {
	}

    void Awake()
    {
        BeforAwake();
    }

    private void OnEnter()
    {

    }

    void Start() 
    {
		// Shifts the dialog 1200 units along negative local z each time Start runs.
		this.transform.localPosition -= new Vector3(0f, 0f, 1200f);
        GameObject close = transform.FindChild("pic_bg/but_close").gameObject;
        EventTriggerListener.Get(close).onClick = ClickClose;

        GameObject yes = transform.FindChild("pic_bg/but_yes").gameObject;
        EventTriggerListener.Get(yes).onClick = ClickSure;

        GameObject no = transform.FindChild("pic_bg/but_no").gameObject;
        EventTriggerListener.Get(no).onClick = ClickNo;
	}

	public void OnDisable()
	{
		Time.timeScale = 1;
		if(BattleFieldManager.GetInstance().MainUI != null){
			BattleFieldManager.GetInstance().MainUI._PauseUI(true);
		} else {
			GameManager.GetInstance().ResumeBGM();
		}

	}
	
	public void OnEnable()
	{	
		Time.timeScale = 0f;
		
		if(BattleFieldManager.GetInstance().MainUI!=null){
			BattleFieldManager.GetInstance().ChangeMusicState(true, false);
		}else{
			GameManager.GetInstance().PauseBGM();
		}
	}

    public void ClickClose(GameObject button)
    {
        Close();
    }

    public void ClickSure(GameObject button)
    {
        // Has no effect when running inside the Unity editor.
        Application.Quit();
    }

    public void ClickNo(GameObject button)
    {
        Close();
    }
}
