/*
 * Shows a single reward popup. Init shows any item with a caption and only a close button.
 * InitGrade shows a chapter reward in one of three states, depending on whether the gift is
 * already claimed and whether it can be claimed now. Claiming goes through ClickSure, which grants
 * the good through GetTaskGood, calls the stored Finish callback, and destroys the popup half a
 * second later.
 */
using UnityEngine;

public class UIReward : MonoBehaviour
{
	GameTools.Finish Finish;
	public int RewardIndex;
	public int GoodId;
	public int GoodNum;
	void Start ()
	{
	
	}

	void Close (GameObject button)
	{
		print ("Close");
		Destroy (gameObject);
	}

	public void Init (int goodId, int goodNum, string msc = "物品奖励")
	{
		gameObject.name = "UI-reward";
		// The item's image and name come from whichever local table the task data maps the good id
		// to.
		string tableName = GameData.GetInstance ().TaskData.GetTableNameById (goodId);
		string itemPic = LocalData.GetValue (tableName, goodId.ToString (), "img");
		string itemName = LocalData.GetValue (tableName, goodId.ToString (), "name");
		transform.FindChild ("msc").GetComponent<UILabel> ().text = msc;
		transform.FindChild ("Lab_num").GetComponent<UILabel> ().text = "数量 " + goodNum;
		transform.FindChild ("Label").GetComponent<UILabel> ().text = "恭喜获得" + itemName;
		
		transform.FindChild ("pic_light/reward").GetComponent<UISprite> ().spriteName = itemPic;

		// The sure button is nested under a parent with the same name, hence the doubled path.
		GameObject sure = transform.FindChild ("btn_sure/btn_sure").gameObject;
		
		EventTriggerListener.Get (sure).onClick = Close;
	}

	public void InitGrade (int goodId, int goodNum, bool isCanGet, GameTools.Finish finish, int rewardIndex)
	{
		RewardIndex = rewardIndex;
		// The finish callback and reward index are stored here because ClickSure and GetTaskGood
		// use them later. ClickSure is hooked up only in this method.
		Finish = finish;
		
		GoodId = goodId;
		GoodNum = goodNum;
		string tableName = GameData.GetInstance ().TaskData.GetTableNameById (goodId);
		string itemPic = LocalData.GetValue (tableName, goodId.ToString (), "img");
		string itemName = LocalData.GetValue (tableName, goodId.ToString (), "name");
		transform.FindChild ("msc").GetComponent<UILabel> ().text = "章节奖励";
		transform.FindChild ("Lab_num").GetComponent<UILabel> ().text = itemName + " " + goodNum;
		transform.FindChild ("pic_light/reward").GetComponent<UISprite> ().spriteName = itemPic;
		
		GameObject sure = transform.FindChild ("btn_sure/btn_sure").gameObject;
		
		
		// Already claimed: shows the claimed text and the queding sprite, and the button only
		// closes. Otherwise the button becomes a claim button (lingqu) or, before the star count
		// is reached, a return button (fanghui).
		if (GameData.GetInstance ().GetChooseGrade ().isGetGifts [rewardIndex]) {
			
			transform.FindChild ("Label").GetComponent<UILabel> ().text = itemName + "已领取";
			
			EventTriggerListener.Get (sure).onClick = Close;
			sure.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "queding";
		} else {
			if (isCanGet) {
				transform.FindChild ("Lab_explain").GetComponent<UILabel> ().text = string.Empty;
				transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Empty;
				
				EventTriggerListener.Get (sure).onClick = ClickSure;
				sure.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "lingqu";
			} else {
				transform.FindChild ("Lab_explain").GetComponent<UILabel> ().text = "达到星星数量后可获得";
				transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Empty;
				
				EventTriggerListener.Get (sure).onClick = Close;
				sure.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "fanghui";
			}
		}
	}

	void ClickSure (GameObject button)
	{
		// A second tap before the popup is destroyed finds the reward already claimed.
		if (GameData.GetInstance ().GetChooseGrade ().isGetGifts [RewardIndex]) {
			return;
		}
		// The claim is granted before Finish runs, so the callback already sees the gift flagged
		// as claimed.
		GetTaskGood (GoodId, GoodNum);
		Finish ();
		// The popup is destroyed after a 0.5 second wait. The claimed-flag check above stops a
		// second grant during that time.
		AssetTool.Instance.Wait (0.5f, () => {
			Destroy (gameObject);
		});
	}

	public void GetTaskGood (int id, int num)
	{
		GameTools.OpenGetGoodTip (id, num, "章节奖励");
		// Flags the gift as claimed before anything is added.
		GameData.GetInstance ().GetChooseGrade ().isGetGifts [RewardIndex] = true;

		// Ids 10001 and 10003 are added with AddMoney and AddGold. Any other id is added only when
		// its table name is car or role. For goods in other tables, only the tip is shown and the
		// flag is set.
		if (id == 10001) {
			GameData.GetInstance ().AddMoney (num);
		} else if (id == 10003) {
			GameData.GetInstance ().AddGold (num);
		} else {

			string name = GameData.GetInstance ().TaskData.GetTableNameById (id);
			if (name.Equals ("car")) {
				GameData.GetInstance ().AddCar (id);
			}
			if (name.Equals ("role")) {
				GameData.GetInstance ().AddRole (id);
			}

		}
	}

}
