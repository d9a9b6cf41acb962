/*
 * Base component for UI screens. It hooks every child button to one click handler that raises
 * ButtonEvent with the button's name, and offers helpers to add, list and remove children. It
 * closes itself by matching its object against GameManager's UI slots. BeforAwake must be called
 * for the button wiring to happen, and OnClose resets to the menu state before raising CloseEvent.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBase : MonoBehaviour
{
	public delegate void MyVoidDelegate();

	[NonSerialized]
	public JsonData _data;

	[NonSerialized]
	public UnityEngine.Object _userObject;

	/// <summary>
	/// When false, ButtonClick drops clicks without raising ButtonEvent.
	/// </summary>
	public bool btnEventEable = true;

	/// <summary>
	/// Each access loads the atlas from Resources again; nothing is cached here.
	/// </summary>
	public UIAtlas CarViewAltas
	{
		get
		{
			return Resources.Load("Atlases/CarView/CarView", typeof(UIAtlas)) as UIAtlas;
		}
	}

	public UIAtlas itemAltas
	{
		get
		{
			return Resources.Load("Atlases/shopUI/shopUI", typeof(UIAtlas)) as UIAtlas;
		}
	}

	public UIAtlas weaponAltas
	{
		get
		{
			return Resources.Load("Atlases/WeaponUI/WeaponUI", typeof(UIAtlas)) as UIAtlas;
		}
	}

	public event Action<string> ButtonEvent;

	public event Action<string> CloseEvent;

	public void BeforAwake()
	{
		this.InitBg();
		this.InitButtonEvent();
		if (this._data != null)
		{
			GameLog.Log("data: " + this._data.ToJson());
		}
	}

	private void InitBg()
	{
	}

	protected virtual void InitButtonEvent()
	{
		// Includes inactive buttons. Each call adds ButtonClick again, so calling it twice makes
		// each click fire twice.
		UIButton[] componentsInChildren = base.gameObject.GetComponentsInChildren<UIButton>(true);
		if (componentsInChildren.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UIButton uIButton = componentsInChildren[i];
			UIEventListener listener = UIEventListener.Get(uIButton.gameObject);
			listener.onClick += new VoidDelegateGameObject(this.ButtonClick);
		}
		GameLog.Log("InitButtonEvent:" + base.gameObject.name);
	}

	public virtual void ButtonClick(GameObject go)
	{
		if (!this.btnEventEable)
		{
			return;
		}
		Debug.Log("click name:" + go.name);
		if (this.ButtonEvent != null)
		{
			this.ButtonEvent(go.name);
		}
	}

	/// <summary>
	/// Sets global state back to the main menu before notifying CloseEvent listeners with this
	/// object's name.
	/// </summary>
	public virtual void OnClose()
	{
		GameLog.Log("close name:" + base.gameObject.name);
		CInstance<GameManager>._instance._curGameState = GameState.EGameStateMenu;
		GameTools.IsMainVeiw = true;
		UIMainMenu.OpenMode();
		if (this.CloseEvent != null)
		{
			this.CloseEvent(base.gameObject.name);
		}
	}

	public GameObject AddChild(string path)
	{
		GameObject prefab = LsTools.LoadPrefab(path);
		return this.AddChild(prefab);
	}

	/// <summary>
	/// Returns null and logs an error when the prefab is null, as when a path given to the string
	/// overload fails to load.
	/// </summary>
	public GameObject AddChild(GameObject go)
	{
		GameObject result = null;
		if (base.gameObject != null && go != null)
		{
			result = LsTools.AddChild(base.gameObject, go);
		}
		else
		{
			Debug.LogError(string.Concat(new object[]
			{
				"Error In addChild: go:",
				go,
				" parent:",
				base.gameObject
			}));
		}
		return result;
	}

	/// <summary>
	/// Lists only direct children, in transform order.
	/// </summary>
	public List<Transform> GetChildren()
	{
		List<Transform> list = new List<Transform>();
		list.Clear();
		foreach (Transform item in base.gameObject.transform)
		{
			list.Add(item);
		}
		return list;
	}

	public void RemoveAllChildren()
	{
		LsTools.DestoreAllChildren(base.gameObject);
	}

	public void RemoveChild(GameObject go)
	{
		LsTools.SafeDestory(go);
	}

	public void RemoveChildByName(string name)
	{
		GameObject gameObjectInChild = LsTools.GetGameObjectInChild(base.gameObject, name);
		this.RemoveChild(gameObjectInChild);
	}

	public void SetActive(bool state)
	{
		NGUITools.SetActive(base.gameObject, state);
	}

	public bool GetActive()
	{
		return NGUITools.GetActive(base.gameObject);
	}

	/// <summary>
	/// Calls the GameManager close method for whichever slot holds this object; if none matches,
	/// nothing happens.
	/// </summary>
	public void Close()
	{
		if (base.gameObject == CInstance<GameManager>.GetInstance().uiMain)
		{
			CInstance<GameManager>.GetInstance().CloseMainUI();
		}
		else if (base.gameObject == CInstance<GameManager>.GetInstance().uiSecond)
		{
			CInstance<GameManager>.GetInstance().CloseSecondUI();
		}
		else if (base.gameObject == CInstance<GameManager>.GetInstance().uiThird)
		{
			CInstance<GameManager>.GetInstance().CloseThirdUI();
		}
		else if (base.gameObject == CInstance<GameManager>.GetInstance().uiGuidance)
		{
			CInstance<GameManager>.GetInstance().CloseGuidance();
		}
		else if (base.gameObject == CInstance<GameManager>.GetInstance().uiDialog)
		{
			CInstance<GameManager>.GetInstance().CloseDialogUI();
		}
		else if (base.gameObject == CInstance<GameManager>.GetInstance().uiLoading)
		{
			CInstance<GameManager>.GetInstance().CloseLoadingUI();
		}
	}
}
