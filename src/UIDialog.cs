/*
 * Popup dialog that wires its OK, close and optional confirm buttons on Start and shows a price
 * under a real-money or gold block. Taps and frames are forwarded to delegates the caller sets. OK
 * runs OnClickColseFunc and may switch to the shop, close destroys the dialog, and confirm runs
 * OnClickOKFunc through FinishPay.
 */
using System;
using UnityEngine;

public class UIDialog : UIBase
{
	public UIBase.MyVoidDelegate OnStartFunc;

	public UIBase.MyVoidDelegate OnUpdateFunc;

	public UIBase.MyVoidDelegate OnClickColseFunc;

	public UIBase.MyVoidDelegate OnClickOKFunc;

	public UILabel _label;

	public GameObject _button;

	public UILabel _btnLabel;

	public GameObject _confirm;

	public GameObject RMBGameObject;

	public GameObject GoldGameObject;

	public string PayCode = "-1";

	private void Start()
	{
		base.transform.localPosition -= new Vector3(0f, 0f, 500f);
		EventTriggerListener.Get(this._button).onClick = new EventTriggerListener.VoidDelegate(this.ButtonOK);
		LsTools.ButtonAddBoxCollider(this._button);
		GameObject gameObject = base.transform.FindChild("Control - Background/btn_close").gameObject;
		// Close destroys the dialog object without calling any of the delegates.
		EventTriggerListener.Get(gameObject).onClick = delegate(GameObject button)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		};
		if (this._confirm)
		{
			EventTriggerListener.Get(this._confirm).onClick = new EventTriggerListener.VoidDelegate(this.ConfirmBtn);
		}
	}

	/// <summary>
	/// money is in hundredths: 600 shows as 6 and 650 as 6.5, in whichever block isRMB picks, while
	/// the other block is hidden.
	/// </summary>
	public void SetBuyType(bool isRMB, float money)
	{
		if (isRMB)
		{
			if (this.RMBGameObject != null)
			{
				this.RMBGameObject.SetActive(true);
				float num = money / 100f;
				this.RMBGameObject.transform.Find("Lab_number").GetComponent<UILabel>().text = num.ToString();
			}
			if (this.GoldGameObject != null)
			{
				this.GoldGameObject.SetActive(false);
			}
		}
		else
		{
			if (this.RMBGameObject != null)
			{
				this.RMBGameObject.SetActive(false);
			}
			if (this.GoldGameObject != null)
			{
				this.GoldGameObject.SetActive(true);
				this.GoldGameObject.transform.Find("Lab_number").GetComponent<UILabel>().text = (money / 100f).ToString();
			}
		}
	}

	private void Update()
	{
		if (this.OnUpdateFunc != null)
		{
			this.OnUpdateFunc();
		}
	}

	/// <summary>
	/// Does not close the dialog. Each set flag is cleared, the main UI is shown and the shop state
	/// is queued; IsClickGold ends false for the gold flag and true for the money flag.
	/// </summary>
	private void ButtonOK(GameObject go)
	{
		if (this.OnClickColseFunc != null)
		{
			this.OnClickColseFunc();
		}
		if (GameTools.IsUsedGold)
		{
			GameTools.IsUsedGold = false;
			CInstance<DataManager>.GetInstance().IsClickGold = false;
			CInstance<GameManager>.GetInstance().uiMain.SetActive(true);
			CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameShop);
		}
		if (GameTools.IsUsedMoney)
		{
			GameTools.IsUsedMoney = false;
			CInstance<DataManager>.GetInstance().IsClickGold = true;
			CInstance<GameManager>.GetInstance().uiMain.SetActive(true);
			CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameShop);
		}
	}

	private void ConfirmBtn(GameObject go)
	{
		this.FinishPay();
	}

	/// <summary>
	/// Callable directly as well as through the confirm button; it only logs when OnClickOKFunc is
	/// unset.
	/// </summary>
	public void FinishPay()
	{
		UnityEngine.Debug.Log("FinishPay");
		if (this.OnClickOKFunc != null)
		{
			this.OnClickOKFunc();
		}
	}
}
