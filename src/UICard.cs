/*
 * Runs a card-matching mini game on twelve cards laid out from the saved BaseCardData. Each flip
 * spends a chance; two face-up cards with the same sprite name score 20 and stay open, while
 * mismatches turn back after 0.4 seconds. Start must call InitGameObject, Init, AddListen and
 * SetReward in that order, because Init decides from saved matches whether the start preview runs
 * and SetReward needs the table and effect objects. Flip coroutines share openSum, endOpenSum and
 * ChooseOpen. The score is stored in Data.score and fills a slider whose three thresholds come
 * from the gamereward table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICard : MonoBehaviour {

	public float MoveSpeed = 2;
	public int Speed = 280;
	/// <summary>
	/// openSum rises when a face-up flip starts and falls when a turn-back starts, and ClickItem
	/// ignores clicks once it reaches 2; endOpenSum does the same when flips finish and decides
	/// when a pair is compared.
	/// </summary>
	public int openSum = 0;
	/// <summary>
	/// Blocks card clicks during the start preview and is cleared once every preview card has
	/// turned back.
	/// </summary>
	private bool IsMoveing = true;
	public int endOpenSum = 0;
	public int Score;
	private Transform[] Cards = new Transform[12];
	private Transform Grid;
	private Transform ChooseOpen;
	private UILabel NumLab;
	private BaseCardData Data;
	private UISprite RewardSlider;
	private GameObject RewardButton;
	private GameObject RewardButtonMask;
	private Dictionary<string,Dictionary<string,string>> Table;
	/// <summary>
	/// Cleared in Init when any saved card is already matched, which skips the start preview.
	/// </summary>
	private bool IsNeedStart = true;
	private GameObject[] CardEffects = new GameObject[2];
	private GameObject[] PointEffects = new GameObject[2];
	private GameObject[] RewardEffects = new GameObject[3];
	private Transform MoveTarget;
	private GameObject Tip;
	public UILabel BuyChanceLab;
	public UILabel UseGoldLab;
	private GameObject StartButton;
	public GameObject Add,Cut,Sure,Close,FinishLab;
	private int num;


	void OnEnable(){
		GameData.GetInstance ().LoginDayIsChange ();
	}

	void Start () {
		InitGameObject ();
		Init ();
		AddListen ();
		SetReward ();
	}
	
	void ClickStart (GameObject button) {
		print ("ClickStart");
		IsMoveing = true;
		// Every card flips face up and turns back after 1.5 seconds; 12 finished flips raise
		// endOpenSum to 12, and the 12 turn-backs bring it to 0, which clears IsMoveing.
		MoveAll ();
		button.transform.parent.gameObject.SetActive(false);
	}

	void ClickGetReward (GameObject button) {
		print ("ClickGetReward");
		// Rewards are checked in order 1 to 3, and only the first reached, unclaimed one is paid
		// per click.
		for (int i = 0; i < 3; i ++) {
			if (Data.isOvers[i]) {
				continue;
			}
			if (!Data.isOks[i]) {
				continue;
			}
			Data.isOvers[i] = true;
			GetReward ((i + 1).ToString());
			RewardEffects[i].SetActive(false);
			SetRewardButtonMask();
			return;
		} 
		// Nothing was claimable, so the button is masked.
		RewardButtonMask.SetActive (true);
	}

	void SetRewardButtonMask () {
		for (int i = 0; i < 3; i ++) {
			if (Data.isOks[i] && !Data.isOvers[i]) {
				RewardButtonMask.SetActive (false);
				return;
			}
		}
		RewardButtonMask.SetActive (true);
	}
	
	void ClickOpenAdd (GameObject button) {      
		print ("ClickOpenAdd");
		Tip.SetActive (true);
	}

	void ClickAdd (GameObject button) {
		print ("ClickAdd");
		// The purchase amount stays within 0 to 99, and the cost label is five gold per chance, so
		// 3 chances cost 15.
		if (int.Parse (BuyChanceLab.text) >= 99) {
			return;
		}
		BuyChanceLab.text = (int.Parse (BuyChanceLab.text) + 1).ToString ();
		UseGoldLab.text =  (int.Parse (BuyChanceLab.text) * 5).ToString ();
	}

	void ClickCut (GameObject button) {
		print ("ClickCut");
		if (int.Parse (BuyChanceLab.text) <= 0) {
			return;
		}
		BuyChanceLab.text = (int.Parse (BuyChanceLab.text) - 1).ToString ();
		UseGoldLab.text = (int.Parse (BuyChanceLab.text) * 5).ToString ();
	}
	
	void ClickBuy (GameObject button) {
		print ("ClickBuy");
		// UseGold reports whether the payment went through; only then are the chances added and
		// the dialog closed.
		if (GameData.GetInstance ().UseGold (int.Parse(UseGoldLab.text))) {
			Data.haveBuyNum += int.Parse (BuyChanceLab.text);
			ShowNumLab ();
			Tip.SetActive(false);
		}
	}

	void ClickClose (GameObject button) {
		Tip.SetActive(false);
	}

	void ClickCloseAll (GameObject button) {
		gameObject.SetActive (false);
		GameManager.GetInstance ().uiMain.gameObject.SetActive (true);
	}

	void GetReward (string id) {
		print ("领取第" + id + "个奖励");
		// Reward rows are keyed "1" to "3", and each gives an item id and an amount.
		Dictionary<string,string> line = Table [id];
		int goodId = int.Parse (line ["rewardID"]);
		int num = int.Parse (line ["rewardNum"]);
		GameTools.OpenGetGoodTip (goodId,num,"积分奖励");
		GameManager.GetInstance ().GetGood (goodId,num);
	}
	
	public int GetNum (int index) {
		if (index == 0) {
			return 1;
		}
		if (index == 1) {
			return 1;
		}
		// Indexes 0 and 1 give 1, and each later value is the sum of the two before it, so
		// GetNum(4) is 5.
		return GetNum (index - 1) + GetNum (index - 2);
	}
	
	
	private void InitGameObject () {
		NumLab = transform.FindChild ("num/Lab_num").GetComponent<UILabel> ();
		RewardSlider = transform.FindChild ("column/pic_bg/pic_slide").GetComponent<UISprite>();
		RewardButton = transform.FindChild ("column/btn_get/btn_get").gameObject;
		RewardButtonMask = transform.FindChild ("column/btn_get/pic_di").gameObject;
		CardEffects [0] = transform.FindChild ("cardEffect0").gameObject;
		CardEffects [1] = transform.FindChild ("cardEffect1").gameObject;
		PointEffects [0] = transform.FindChild ("pointEffect0").gameObject;
		PointEffects [1] = transform.FindChild ("pointEffect1").gameObject;
		RewardEffects [0] = transform.FindChild ("column/pic_bg/reward/reward1/effect").gameObject;
		RewardEffects [1] = transform.FindChild ("column/pic_bg/reward/reward2/effect").gameObject;
		RewardEffects [2] = transform.FindChild ("column/pic_bg/reward/reward3/effect").gameObject;
		MoveTarget = transform.FindChild ("column/pic_bg");
		Tip = transform.FindChild ("tip").gameObject;
		FinishLab = transform.FindChild ("pic_bg/start/Lab_finish").gameObject;
		StartButton = transform.FindChild ("pic_bg/start/start").gameObject;
	}

	private void AddListen () {
		GameObject Back = transform.FindChild ("pic_bg/back").gameObject;
		GameObject openAdd = transform.FindChild ("num/btn_add").gameObject;
		if (!IsNeedStart) {
			StartButton.transform.parent.gameObject.SetActive(false);
			IsMoveing = false;
		}
		EventTriggerListener.Get (StartButton).onClick = ClickStart;
		EventTriggerListener.Get (RewardButton).onClick = ClickGetReward;
		EventTriggerListener.Get (openAdd).onClick = ClickOpenAdd;
		EventTriggerListener.Get (Add).onClick = ClickAdd;
		EventTriggerListener.Get (Cut).onClick = ClickCut;
		EventTriggerListener.Get (Sure).onClick = ClickBuy;
		EventTriggerListener.Get (Close).onClick = ClickClose;
		EventTriggerListener.Get (Back).onClick = ClickCloseAll;
	}

	void Init () {		
		Table = LocalData.GetTable ("gamereward");
		Grid = transform.FindChild ("pic_bg/Card"); 
		Data = GameData.GetInstance ().CardDataInfo;
		Score = Data.score;
		for (int i = 0; i < Grid.childCount; i ++) {
			Cards[i] = Grid.GetChild (i);
			// ClickItem parses the clicked object's name as a 1-based card number, so the name "5"
			// maps to index 4.
			EventTriggerListener.Get (Cards[i].GetChild (0).gameObject).onClick = ClickItem;
		}
		for (int i = 0; i < 12; i ++) {
			// Slots fill four per row, 140 apart across and 130 down, so pos 6 lands at (280,
			// -130).
			Cards[i].transform.localPosition = new Vector2 (Data.CardDatas [i].pos % 4 * 140, -Data.CardDatas [i].pos / 4 * 130);
			if (Data.CardDatas [i].isOk) {
				// A matched card is restored face up, while unmatched ones keep their prefab
				// rotation.
				Cards[i].rotation = Quaternion.Euler (-90,0,0);
				IsNeedStart = false;
			}
		} 
		// A full slider is 120 points, so a score of 60 fills half of it.
		RewardSlider.fillAmount = Data.score / 120f;
		ShowNumLab ();
	}

	void CutNum () {
		// Free chances are spent before bought ones.
		if (Data.haveCardNum > 0) {
			Data.haveCardNum --;
		} else {
			Data.haveBuyNum --;
		}
		ShowNumLab ();
	}

	void AddScore (int num) {
		// Score is the displayed value and lags Data.score, which was already raised when the
		// match was found; the slider animates from the old value to the new one.
		StartCoroutine (SmoothSlider (Score / 120f,(Score + num)/120f));
		Score += num;
		SetReward ();
	}

	void SetReward () {  
		for (int i = 0; i < 3; i ++) {
			// A reward becomes ready when the saved score reaches its integral value and it is
			// unclaimed. Because isOks[2] stays true, the view stays finished even after the third
			// reward is claimed.
			if (Data.score >= int.Parse(Table [(i + 1).ToString()]["integral"]) && !Data.isOvers[i]) {
				Data.isOks[i] = true;
				RewardEffects [i].SetActive(true);
				RewardButtonMask.SetActive(false);
				if (i == 2) {
					AllRewardIsGet();
				}
			}
		}
		if (Data.isOks [2]) {
			AllRewardIsGet();
		}
	}
	
	void AllRewardIsGet () {
		StartButton.SetActive (false);
		StartButton.transform.parent.gameObject.SetActive (true);
		FinishLab.SetActive (true);
	}
	
	IEnumerator SmoothSlider (float begin,float end) {
		while (true) {
			// The fill advances 0.01 per frame, so going from 0.5 to 0.6 takes about ten frames;
			// an end below begin is set on the first frame.
			begin += 0.01f;
			RewardSlider.fillAmount = begin;
			if (begin >= end) {
				RewardSlider.fillAmount = end;
				yield break;
			}
			yield return null;
		}
	}
	
	void ShowNumLab () {
		NumLab.text = (Data.haveCardNum + Data.haveBuyNum).ToString ();
	}

	void MoveAll () {
		for (int i = 0; i < 12; i ++) {
			StartCoroutine (MoveBgToFg (Grid.GetChild (i),i,true));
		}
	}
	
	IEnumerator MoveFgToBg (Transform item,int id) {
		// Turns the card from 0 to 180 degrees about Y at Speed degrees per second, which takes
		// about 0.64 seconds at 280.
		openSum --;
		Data.CardDatas [id].isMoving = true;
		Data.CardDatas [id].isBg = true;
		float rotationY = 0;

		while (true) {
			rotationY += Speed * Time.deltaTime;
			item.rotation = Quaternion.Euler (-90,rotationY,0);
			if (rotationY >= 180) {
				endOpenSum --;
				// The last preview card to turn back reopens card clicks.
				if (endOpenSum == 0) {
					IsMoveing = false;
				}
				Data.CardDatas [id].isMoving = false;
				item.rotation = Quaternion.Euler (-90,180,0);
				yield break;
			}
			yield return null;
		}
	}

	IEnumerator MoveBgToFg (Transform item,int id,bool isMoveAll = false) {
		openSum ++;
		Data.CardDatas [id].isMoving = true;
		Data.CardDatas [id].isBg = false;
		float rotationY = 180;
		
		while (true) {
			rotationY -= Speed * Time.deltaTime;
			item.rotation = Quaternion.Euler (-90,rotationY,0);
			if (rotationY <= 0) {
				endOpenSum ++;
				// When a second card finishes opening outside the preview, it is compared by
				// sprite name with ChooseOpen, the card that opened before it.
				if (endOpenSum >= 2 && !isMoveAll) {
					if (item.GetChild (0).GetComponent<UISprite> ().spriteName == ChooseOpen.GetChild (0).GetComponent<UISprite> ().spriteName) {
						// Resetting both counters frees input for the next pair, and both cards
						// are flagged as matched, so they ignore clicks and reload face up.
						openSum = 0;
						endOpenSum = 0;
						Data.score += 20;
						Data.CardDatas [id].isOk = true;
						Data.CardDatas [int.Parse(ChooseOpen.name) - 1].isOk = true;
						SetOKEffect(item.GetChild (0),ChooseOpen.GetChild (0));
					} else {
						// After a short look both cards turn back, and each turn-back lowers the
						// counters again.
						yield return new WaitForSeconds (0.4f);
						StartCoroutine (MoveFgToBg(item,id));
						StartCoroutine (MoveFgToBg(ChooseOpen,int.Parse (ChooseOpen.name) - 1));
					}
				}

				if (isMoveAll) {
					yield return new WaitForSeconds (1.5f);
					StartCoroutine (MoveFgToBg(item,id));
				}
				// This card becomes the reference for the next comparison.
				ChooseOpen = item;
				Data.CardDatas [id].isMoving = false;
				yield break;
			}
			yield return null;
		}
	}

	void SetOKEffect (Transform first,Transform second) {
		SetEffectPos (CardEffects,first,second);
		// After 0.2 seconds the card effects are switched off and on again. The point effects then
		// start at the two cards and fly to the slider, each adding 10 points on arrival, 20 in
		// all.
		AssetTool.Instance.Wait (0.2f,delegate() {
			CardEffects[0].SetActive (false);
			CardEffects[1].SetActive (false);
			CardEffects[0].SetActive (true);
			CardEffects[1].SetActive (true);
			SetEffectPos (PointEffects,first,second);
			StartCoroutine (MoveToTarget (PointEffects[0].transform));
			StartCoroutine (MoveToTarget (PointEffects[1].transform));
		});

	}

	void SetEffectPos (GameObject[] effects,Transform first,Transform second) {
		effects[0].SetActive (true);
		effects[1].SetActive (true);
		// The effects are parented to the cards and reset to local origin and unit scale, so they
		// follow the cards.
		effects [0].transform.parent = first;
		effects [0].transform.localPosition = Vector3.zero;
		effects [1].transform.parent = second;
		effects [1].transform.localPosition = Vector3.zero;
		effects [0].transform.localScale = Vector3.one;
		effects [1].transform.localScale = Vector3.one;
	}

	IEnumerator MoveToTarget (Transform go) {
		while (true) {
			// MoveSpeed is in units per second, and arriving within 0.1 hides the effect.
			go.transform.position = Vector2.MoveTowards (go.position,MoveTarget.position,MoveSpeed * Time.deltaTime);
			if (Vector2.Distance (go.position,MoveTarget.position) < 0.1f) {
				go.gameObject.SetActive (false);
				AddScore (10);
				yield break;
			}
			yield return null;
		}
	}

	void ClickItem (GameObject item) {
		// Checks run in order: preview running, two cards already open, card mid-flip, card
		// already matched, and finally no chances left, which opens the purchase dialog instead.
		int id = int.Parse (item.name) - 1;
		if (IsMoveing) {
			return;
		}
		if (openSum >= 2) {
			return;
		}
		if (Data.CardDatas [id].isMoving) {
			return;
		}
		if (Data.CardDatas [id].isOk) {
			return;
		}
		if (Data.haveCardNum <= 0 && Data.haveBuyNum <= 0) {
			ClickOpenAdd (item);
			return;
		}
		
		// A chance is spent on any flip, including turning a single open card back.
		CutNum ();
		if (Data.CardDatas [id].isBg) {
			StartCoroutine (MoveBgToFg (item.transform.parent, id));
		} else {
			StartCoroutine(MoveFgToBg (item.transform.parent, id));
		}
	}

}
