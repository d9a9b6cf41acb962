/*
 * Runs the login screen. Start requests login data from DataManager, starts the menu music, shows
 * the enDX-only buttons, wires the enter and guide-close buttons, and reveals the login frame with
 * its Animator after 0.2 seconds. Entering, by button click or the ButtonEvent name "Enter", runs
 * requestLoginData. That method resets the stored daily and monthly reward flags on a date change
 * and applies the saved music volume. It then starts a challenge-mode battle on scene 201 while
 * the guide is unfinished, or else loads the main menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UILogin : UIBase
{
	public AudioClip effectAudio;

	public int num = 0;
	
	private static VoidDelegateInt deserializeCallback;
	
	private static Dictionary<string, int> accountInfo;
	
	public UILogin()
	{

	}

	private void Start()
	{
		// The callback only prints the returned id.
		CInstance<GameManager>.GetInstance().GetPersonal(19, (id) => {
			print("-----------------"+id);
		});
        GameTools.IsFirstLogin = true;
        GameData.GetInstance().LoginDayIsChange();
		SetDXPlaform();
		//按钮 点击检测
		this.ButtonEvent += this.OnButtonClick;
		this.btnEventEable = true;
		
		DataManager.GetInstance().ReceiveData (NetCommand.ELoginUser, null);
		GameMusic.Instance.PlayBGM(effectAudio);
        GameObject enter = transform.FindChild("Pic_LoginFrame/Enter").gameObject;
        EventTriggerListener.Get(enter).onClick = ClickEnter;

        GameObject close = transform.FindChild("closeguide").gameObject;
        EventTriggerListener.Get(close).onClick = CloseGuide;

        StartCoroutine(Wait());
	}
	
	private void SetDXPlaform()
	{
		GameObject MoreGame = transform.FindChild("moregame").gameObject;
		GameObject about = transform.FindChild("about").gameObject;
		zSDKInterface.SDKPlatform platform = CInstance<GameManager>.GetInstance().GetSDKPlatform();
		if (platform == zSDKInterface.SDKPlatform.enDX)
        {
			MoreGame.SetActive(true);
			about.SetActive(true);
			EventTriggerListener.Get(MoreGame).onClick = ClickMoreGame;
			EventTriggerListener.Get(about).onClick = ClickAbout;
		}
        else
        {
			MoreGame.SetActive(false);
			about.SetActive(false);
		}
	}

	private void ClickMoreGame(GameObject button)
	{
		print("clickMoreGame");
		GameManager.GetInstance().SDKMoreGame();
	}

	private void ClickAbout(GameObject button)
	{
		print("ClickAbout");
		// Loads and adds a new instance on every click; the close button's closure destroys only
		// that instance.
		GameObject about = Resources.Load("prefabs/UI/UI-about") 
								as GameObject;
		about = NGUITools.AddChild(gameObject, about);
		about.transform.localScale = Vector3.one;
		about.transform.localPosition = Vector3.zero;
		// Forced visible here, since this handler is only wired on the enDX platform.
		about.transform.FindChild("pic_bg/Lab_exeception").gameObject.SetActive(true);
        GameObject close = about.transform.FindChild("pic_bg/but_close").gameObject;
        EventTriggerListener.Get(close).onClick = (go)=>
        {
			print("close");
            Destroy(about);
        };
	}

    public void CloseGuide(GameObject button)
    {
        num++;
        // The fifth click and every later one turns the guide off; num is never reset in this
        // class.
        if (num > 4)
        {
            GameData.GetInstance().IsGuide = false;
            GameData.GetInstance().IsCloseAllGuide = true;
        }

    }
	
	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.2f);
		transform.FindChild ("Pic_LoginFrame").gameObject.SetActive (true);
		GetComponent<Animator>().enabled = true; 
	}
	
	public void OnButtonClick(string name)
	{
		switch (name)
		{
			case "Enter":requestLoginData();break;
			case "QQLogin":break;
			case "WetChatLogin":break;
			default:break;
		}
	}

	public void ClickEnter(GameObject button)
	{
        requestLoginData();
	}

    void requestLoginData()
    {
        // A new day number or a new month resets the daily rewards; the month check below then
        // saves the month.
        if (System.DateTime.Now.Day != DataManager.GetInstance().playerData.dayOfMonth
            || System.DateTime.Now.Month != DataManager.GetInstance().playerData.month)
        {
            DataManager.GetInstance().SaveUser("dayOfMonth", DateTime.Now.Day);
            DataManager.GetInstance().SaveUser("DailyIsReward", 0);
            DataManager.GetInstance().SaveUser("monthIsReward", 0);
            DataManager.GetInstance().playerData.SetJsonData(DataManager.GetInstance().userDate);
        }
        // Month is not saved in the block above, so after its reload playerData.month still holds
        // the old value and this check still fires for a month change.
        if (System.DateTime.Now.Month != DataManager.GetInstance().playerData.month)
        {
            DataManager.GetInstance().SaveUser("month", DateTime.Now.Month);
            DataManager.GetInstance().playerData.SetJsonData(DataManager.GetInstance().userDate);
        }
        float value = DataManager.GetInstance().playerData.musicValue;
        GameManager.GetInstance().changeValueMusic(value);
        MusicManager.GetInstance().ChangeVolume(value);
        // True routes a player still in the guide into the battle; otherwise
        // GameTools.IsGoToMainUI tells the next loading screen to show its model stage.
        if (GetBool())
        {
            DataManager.GetInstance().SceneID = 201;
            DataManager._instance.mode = GameMode.CHALLENGE_MODE;
            GameManager.GetInstance().SDKToLevel();
            GameManager.GetInstance().AddGameState(GameState.EGameStateBattle);
            GameTools.IsGoToMainUI = false;
        }
        else
        {
            GameTools.IsGoToMainUI = true;
            GameManager.GetInstance().SDKToMainView();
            GameManager.GetInstance().AddGameState(GameState.EGameLoadingMenu);
        }
    }

    /// <summary>
    /// Returns false when the guide is off or guide entry 6 is recorded as true, and true when the
    /// guide is on and entry 6 is missing or false.
    /// </summary>
    private bool GetBool()
    {
        if (!GameData.GetInstance().IsGuide)
            return false;
        if (!GameData.GetInstance().GuideDatas.ContainsKey(6))
            return true;
        if (GameData.GetInstance().GuideDatas[6])
            return false;
        return true;
    }

}
