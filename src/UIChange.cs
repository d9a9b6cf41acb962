/*
 * Redeems gift codes from the CDkey table. A code must be non-empty, present in the table and
 * absent from GameData.GifKey, a semicolon-separated list of used codes; each failed check shows
 * its own dialog and stops. A valid code shows a result dialog, grants up to two items from its
 * row and is appended to that list.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class UIChange : MonoBehaviour {
	private UIInput Input;
	private Dictionary<string,Dictionary<string,string>> Table;

	void Start () {
		GameTools.PrintDictionKey(LocalData.AllTable);
		Table = LocalData.GetTable ("CDkey");
		Input = transform.FindChild ("pic_bg/pic_frame").GetComponent<UIInput>();
		GameObject sure = transform.FindChild ("pic_bg/but_yes").gameObject;
		GameObject close = transform.FindChild ("pic_bg/but_close").gameObject;
		EventTriggerListener.Get (sure).onClick = ClickSure;
		EventTriggerListener.Get (close).onClick = ClickClose;
	}

	void ClickSure (GameObject button) {
		print ("clicksure");
		var key = Input.value;
		var data = new JsonData();
		if (string.IsNullOrEmpty (key)) {
			data ["Data"] = "请输入兑换码!";
			GameManager.GetInstance ().AddGameState(GameState.EGameStateDiaglg,data);
			return;
		}
		if (!Table.ContainsKey(key)) {
			data ["Data"] = "兑换码错误";
			GameManager.GetInstance ().AddGameState(GameState.EGameStateDiaglg,data);
			return;
		}
		// Each used entry is compared whole, so a code that is only part of another used code is
		// not blocked.
		var use = GameData.GetInstance ().GifKey.Split (';');
		foreach (string str in use) {
			if (str == key) {
				data ["Data"] = "兑换码已被兑换!";
				GameManager.GetInstance ().AddGameState(GameState.EGameStateDiaglg,data);
				return;
			}
		}

		var line = Table [key];
		var item1 = GetInt(line ["item1"]);
		var item2 = GetInt(line ["item2"]);
		var item1Count = GetInt (line ["item1Count"]);
		var item2Count = GetInt (line ["item2Count"]);
		// The result dialog is queued before the goods are added.
		data ["Data"] = "恭喜你获得: \n\n" + "[FFF700FF]" + item1Count + "金币"  + item2Count + "钻石!";
		GameManager.GetInstance ().AddGameState (GameState.EGameStateDiaglg, data);
		AddGood (item1, item1Count);
		AddGood (item2, item2Count);
		CacheAddKey (key);
	}

	void CacheAddKey (string key) {
		if (!string.IsNullOrEmpty (GameData.GetInstance().GifKey)) {
			// The separator is added only when the list is non-empty: "" becomes "A", then "A;B".
			GameData.GetInstance().GifKey += ";";
		}
		GameData.GetInstance().GifKey += key;
	}

	int GetInt (string target) {
		// An empty table cell becomes -1, which AddGood treats as nothing to grant.
		if (string.IsNullOrEmpty(target)) {
			return -1;
		}
		return int.Parse (target);
	}

	void AddGood (int goodId,int num) {
		if (goodId == -1) {
			return;
		}
		if (num == -1) {
			return;
		}
		// Only ids 10001 and 10003 grant anything, through AddMoney and AddGold respectively; any
		// other id is ignored.
		if (goodId == 10001) {
			GameData.GetInstance ().AddMoney (num);
		}
		if (goodId == 10003) {
			UIMainMenu mainMenu = GameManager.GetInstance().uiMain.GetComponentInChildren<UIMainMenu>();
			GameData.GetInstance ().AddGold (num);
		}
	}

	void ClickClose (GameObject button) {
		Destroy (gameObject);
	}
}
