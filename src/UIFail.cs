/*
 * Wires the finish frame's two buttons. The back button adds the battle game state to GameManager,
 * and the next button adds the exit-fight state with a JSON parameter whose name field is "None".
 */
using UnityEngine;
using LitJson;

public class UIFail : MonoBehaviour {

	public GameObject Btn_Back;
	public GameObject Btn_Next;

	// Use this for initialization
	void Start () {

		Btn_Back = transform.FindChild("FinishFrame/BOT/Btn_Back").gameObject;
		EventTriggerListener.Get(Btn_Back).onClick = ClickBtn_Back;
		
		Btn_Next = transform.FindChild("FinishFrame/BOT/Btn_Next").gameObject;
		EventTriggerListener.Get(Btn_Next).onClick = ClickBtn_Next;
		
	}

	public void ClickBtn_Back(GameObject button){

		GameLog.Log("ClickBtn_Back");
		CInstance<GameManager>.GetInstance ().AddGameState (GameState.EGameStateBattle);

	}
	
	public void ClickBtn_Next(GameObject button){

		GameLog.Log("ClickBtn_Next");
		// Only the exit state gets a parameter object; the battle state is added without one.
		JsonData param = new JsonData ();
		param ["name"] = "None";
		CInstance<GameManager>.GetInstance ().AddGameState (GameState.EGameStateExitFight, param);

	}

}
