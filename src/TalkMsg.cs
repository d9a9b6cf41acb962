/*
 * Runs a step-by-step guided talk over the current UI. Each step's record is looked up by id and
 * its text is typed on a plain label or beside a Spine NPC. An optional target widget is lifted
 * under this object with raised depths and pointed at by a finger sprite. Start plays the saved
 * step, PlayTalkByID and setActivitePic lay it out and wire the tap, and TalkEnd marks typing
 * done. CompleteButton then either speeds the typing or restores the target and advances the id,
 * and SendGuidance saves it and decides from the id and the screen root whether to close or play
 * on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TalkMsg : UIBase
{
	private GameObject finger;

	private GameObject NPC;

	private GameObject NoneDialog;

	private GameObject NPCModelLB;

	private GameObject NPCModelRM;

	private GameObject NPCModelLM;

	/// <summary>
	/// Set by TalkEnd once the typewriter finishes; CompleteButton only advances while it is true,
	/// otherwise it just speeds up the typing.
	/// </summary>
	private bool isTalkEnd;

	private Spine.Unity.SkeletonAnimation npcAni;

	private int playId;

	private UIButton ShadeButton;

	/// <summary>
	/// Target widget lifted by setActivitePic, or null when the step has none; CompleteButton puts
	/// it back.
	/// </summary>
	private GameObject tempGo;

	/// <summary>
	/// Screen root searched for the step's target: the second UI if open, else the main UI, keeping
	/// its old value when neither exists.
	/// </summary>
	private GameObject StateGo;

	private TypewriterEffect tempLabelEffect;

	/// <summary>
	/// Collider of a button-step target, kept disabled until TalkEnd so the target can't be tapped
	/// mid-typing.
	/// </summary>
	private BoxCollider NextButton;

	public Action onCompleteTalk;

	/// <summary>
	/// Target's activeSelf before it was forced active, restored when the step completes.
	/// </summary>
	private bool isActivite;

	/// <summary>
	/// Raised depths of the target's sprites and labels in GetComponentsInChildren order; only
	/// LaborderList is read back, by index, in CompleteButton.
	/// </summary>
	private List<int> SprorderList = new List<int>();

	private List<int> LaborderList = new List<int>();

	private void Start()
	{
		// The saved guidance value is the id of the step to show now.
		this.playId = CInstance<DataManager>.GetInstance().playerData.guidance;
		this.finger = base.transform.Find("Pic_Shouzhi").gameObject;
		this.NoneDialog = base.transform.Find("Lab_Dialog").gameObject;
		this.NPCModelLB = base.transform.Find("NPCModelLB").gameObject;
		this.NPCModelRM = base.transform.Find("NPCModelRM").gameObject;
		this.NPCModelLM = base.transform.Find("NPCModelLM").gameObject;
		GameObject npc = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/NPC/yingdao")) as GameObject;
		this.npcAni = npc.GetComponent<Spine.Unity.SkeletonAnimation>();
		this.npcAni.GetComponent<UnityEngine.Renderer>().sortingOrder = 41;
		this.ShadeButton = base.transform.Find("Pic_Shade").GetComponent<UIButton>();
		this.PlayTalkByID(this.playId);
	}

	private void TalkEnd()
	{
		EventDelegate.Remove(this.tempLabelEffect.onFinished, new EventDelegate.Callback(this.TalkEnd));
		if (this.NextButton)
		{
			this.NextButton.enabled = true;
		}
		this.isTalkEnd = true;
	}

	private void PlayTalkByID(int id)
	{
		// Ids past talkDict.Count are ignored: with 12 talks, id 13 shows nothing.
		if (id >= CInstance<DataManager>.GetInstance().read.talkDict.Count + 1)
		{
			return;
		}
		// Every layout is hidden first so only the one chosen for this step shows.
		this.finger.SetActive(false);
		this.NoneDialog.SetActive(false);
		this.NPCModelLB.SetActive(false);
		this.NPCModelRM.SetActive(false);
		this.NPCModelLM.SetActive(false);
		GameObject parent = null;
		Talk talkByID = CInstance<DataManager>.GetInstance().read.GetTalkByID(id);
		this.isTalkEnd = false;
		if (CInstance<GameManager>.GetInstance().uiSecond)
		{
			this.StateGo = CInstance<GameManager>.GetInstance().uiSecond;
		}
		else if (CInstance<GameManager>.GetInstance().uiMain)
		{
			this.StateGo = CInstance<GameManager>.GetInstance().uiMain;
		}
		UILabel component;
		// npcToward "0" means the plain dialog label with the finger and no NPC; any other value
		// names the child that holds the NPC and its label.
		if (talkByID.npcToward.Trim() == "0")
		{
			this.finger.SetActive(true);
			parent = this.NoneDialog;
			component = this.NoneDialog.GetComponent<UILabel>();
			this.tempLabelEffect = this.NoneDialog.GetComponent<TypewriterEffect>();
			this.npcAni.gameObject.SetActive(false);
			this.NoneDialog.SetActive(true);
		}
		else
		{
			// isButton 0 steps advance by tapping the shade, so the finger is hidden; isButton 1
			// steps advance by tapping the target the finger points at.
			if (talkByID.isButton == 0)
			{
				this.finger.SetActive(false);
				EventDelegate.Add(this.ShadeButton.onClick, new EventDelegate.Callback(this.CompleteButton));
			}
			else
			{
				this.finger.SetActive(true);
			}
			parent = base.transform.Find(talkByID.npcToward).gameObject;
			component = parent.transform.Find("Lab_Dialog").GetComponent<UILabel>();
			// The single NPC instance is moved under whichever side is used and reset to unit
			// scale at a fixed offset.
			this.npcAni.transform.parent = parent.transform;
			if (talkByID.npcAni == "0")
			{
				this.npcAni.gameObject.SetActive(false);
			}
			else
			{
				this.npcAni.gameObject.SetActive(true);
				this.npcAni.state.SetAnimation(0, talkByID.npcAni, true);
			}
			this.npcAni.transform.localScale = Vector3.one;
			this.npcAni.transform.localPosition = new Vector3(173f, -2f, parent.transform.localPosition.z);
			parent.SetActive(true);
			this.tempLabelEffect = component.GetComponent<TypewriterEffect>();
		}
		// Typing starts at 10 chars per second; CompleteButton raises it to 45 on a tap before
		// typing ends.
		this.tempLabelEffect.charsPerSecond = 10;
		this.setActivitePic(talkByID);
		// TalkEnd is hooked before the text is assigned, so the finish callback is in place while
		// the text types out.
		EventDelegate.Add(this.tempLabelEffect.onFinished, new EventDelegate.Callback(this.TalkEnd));
		component.text = talkByID.info;
	}

	/// <summary>
	/// Aims the finger, then lifts the step's target widget into this object and wires the tap that
	/// completes the step.
	/// </summary>
	private void setActivitePic(Talk talk)
	{
		// Direction letters map to finger rotations T 0, L 90, D 180, R -90 degrees; any other
		// value keeps the last rotation.
		if (talk.direction == "T")
		{
			this.finger.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
		else if (talk.direction == "L")
		{
			this.finger.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		}
		else if (talk.direction == "D")
		{
			this.finger.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
		}
		else if (talk.direction == "R")
		{
			this.finger.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		}
		// With no target, returns before any tap handler is added and clears tempGo so
		// CompleteButton skips the restore.
		if (talk.UIimg == "0")
		{
			this.tempGo = null;
			return;
		}
		// If the target isn't under the current screen root, the main UI becomes the root and is
		// searched instead.
		Transform element = this.StateGo.transform.Find(talk.UIimg);
		if (element == null)
		{
			this.StateGo = CInstance<GameManager>.GetInstance().uiMain;
		}
		element = this.StateGo.transform.Find(talk.UIimg);
		// Reparenting moves the target into this object; CompleteButton rebuilds its old parent
		// from the UIimg path.
		element.parent = base.transform;
		this.isActivite = element.gameObject.activeSelf;
		element.gameObject.SetActive(true);
		UISprite[] sprites = element.GetComponentsInChildren<UISprite>();
		this.SprorderList.Clear();
		this.LaborderList.Clear();
		// Sprites rise by 700 and labels by 800, e.g. a sprite at depth 5 goes to 705; each widget
		// is toggled off and on so the new depth is picked up.
		for (int i = 0; i < sprites.Length; i++)
		{
			UISprite uISprite = sprites[i];
			uISprite.depth += 700;
			this.SprorderList.Add(uISprite.depth);
			uISprite.enabled = false;
			uISprite.enabled = true;
		}
		UILabel[] labels = element.GetComponentsInChildren<UILabel>();
		for (int j = 0; j < labels.Length; j++)
		{
			UILabel uILabel = labels[j];
			uILabel.depth = 800 + uILabel.depth;
			this.LaborderList.Add(uILabel.depth);
			uILabel.enabled = false;
			uILabel.enabled = true;
		}
		// On the battlefield screen every button under the target loses its collider for the
		// length of the step.
		if (this.StateGo.name == "BattleFieldMainUI(Clone)")
		{
			UIButton[] buttons = element.GetComponentsInChildren<UIButton>();
			for (int k = 0; k < buttons.Length; k++)
			{
				buttons[k].GetComponent<BoxCollider>().enabled = false;
			}
		}
		if (talk.isButton == 1)
		{
			// The target's own collider becomes the advance button, disabled until TalkEnd; a
			// UIButton target gets CompleteButton on onClick, otherwise its listener's onClick is
			// replaced with UItoggleChange.
			this.NextButton = element.GetComponent<BoxCollider>();
			this.NextButton.enabled = false;
			if (this.NextButton.GetComponent<UIButton>())
			{
				EventDelegate.Add(element.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.CompleteButton));
			}
			else
			{
				UIEventListener.Get(element.gameObject).onClick = new VoidDelegateGameObject(this.UItoggleChange);
			}
		}
		else
		{
			EventDelegate.Add(this.ShadeButton.onClick, new EventDelegate.Callback(this.CompleteButton));
		}
		if (element.gameObject)
		{
			this.tempGo = element.gameObject;
		}
		// The finger sits at the target's position plus the step's arrows offset, both in this
		// object's space: a target at (100, 50) with arrows (0, -80) puts it at (100, -30).
		this.finger.transform.localPosition = new Vector3(element.localPosition.x + talk.arrows.x, element.localPosition.y + talk.arrows.y, 0f);
		// The plain dialog label is then placed at the finger's position plus the frame offset.
		if (talk.npcToward.Trim() == "0")
		{
			this.NoneDialog.transform.localPosition = new Vector3(this.finger.transform.localPosition.x + talk.frame.x, this.finger.transform.localPosition.y + talk.frame.y, 0f);
		}
	}

	private void UItoggleChange(GameObject go)
	{
		this.CompleteButton();
	}

	/// <summary>
	/// A tap while typing only speeds the text to 45 chars per second; a tap after TalkEnd finishes
	/// the step.
	/// </summary>
	private void CompleteButton()
	{
		if (this.isTalkEnd)
		{
			EventDelegate.Remove(this.ShadeButton.onClick, new EventDelegate.Callback(this.CompleteButton));
			if (this.tempGo)
			{
				// The element's own tap handler from a button step is taken off too.
				if (this.tempGo.GetComponent<UIButton>())
				{
					EventDelegate.Remove(this.tempGo.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.CompleteButton));
				}
				else if (this.tempGo.GetComponent<UIEventListener>())
				{
					this.tempGo.GetComponent<UIEventListener>().onClick -= new VoidDelegateGameObject(this.UItoggleChange);
				}
				// The target's old parent is the UIimg path without its last segment: "A/B/Btn"
				// goes back under "A/B", and a name with no slash goes under the screen root
				// itself.
				string parent = string.Empty;
				Talk talkByID = CInstance<DataManager>.GetInstance().read.GetTalkByID(this.playId);
				int num = talkByID.UIimg.LastIndexOf('/');
				if (num == -1)
				{
					this.tempGo.transform.parent = this.StateGo.transform;
				}
				else
				{
					parent = talkByID.UIimg.Substring(0, num);
					this.tempGo.transform.parent = this.StateGo.transform.Find(parent);
				}
				// Sprites drop by 700; labels are set from the saved raised depths by index, so
				// the target must still hold the same labels in the same order.
				UISprite[] sprites = this.tempGo.GetComponentsInChildren<UISprite>();
				for (int i = 0; i < sprites.Length; i++)
				{
					UISprite uISprite = sprites[i];
					uISprite.depth -= 700;
					uISprite.enabled = false;
					uISprite.enabled = true;
				}
				UILabel[] labels = this.tempGo.GetComponentsInChildren<UILabel>();
				for (int j = 0; j < labels.Length; j++)
				{
					UILabel uILabel = labels[j];
					uILabel.depth = this.LaborderList[j] - 800;
					uILabel.enabled = false;
					uILabel.enabled = true;
				}
				if (this.StateGo.name == "BattleFieldMainUI(Clone)")
				{
					UIButton[] buttons = this.tempGo.GetComponentsInChildren<UIButton>();
					for (int k = 0; k < buttons.Length; k++)
					{
						buttons[k].GetComponent<BoxCollider>().enabled = true;
					}
				}
				// Restores whatever active state the target had before it was shown.
				this.tempGo.gameObject.SetActive(this.isActivite);
			}
			this.isTalkEnd = false;
			// Advances and stores the next id; past the last talk playId becomes -1, while
			// playerData keeps Count + 1 until SendGuidance overwrites it.
			this.playId++;
			CInstance<DataManager>.GetInstance().playerData.guidance = this.playId;
			LitJson.JsonData jsonData = new LitJson.JsonData();
			if (this.playId >= CInstance<DataManager>.GetInstance().read.talkDict.Count + 1)
			{
				jsonData["guidance"] = -1;
				this.playId = -1;
			}
			else
			{
				jsonData["guidance"] = this.playId;
			}
			this.SendGuidance(null);
		}
		else
		{
			this.tempLabelEffect.charsPerSecond = 45;
		}
	}

	/// <summary>
	/// Runs the save and routing of SendGuidance for the current id without advancing it.
	/// </summary>
	public void SetEndData()
	{
		this.SendGuidance(null);
	}

	private void SetNameUI(int a)
	{
		UIMainMenu componentInChildren = CInstance<GameManager>.GetInstance().uiMain.GetComponentInChildren<UIMainMenu>();
	}

	/// <summary>
	/// Saves the guidance value, then decides by playId and the screen root whether the talk closes
	/// or plays the next step.
	/// </summary>
	private void SendGuidance(LitJson.JsonData data)
	{
		CInstance<DataManager>.GetInstance().SaveUser("guidance", CInstance<DataManager>.GetInstance().playerData.guidance);
		// -1 marks the whole sequence finished and is saved over the value stored just above.
		if (this.playId == -1)
		{
			CInstance<DataManager>.GetInstance().playerData.guidance = -1;
			CInstance<DataManager>.GetInstance().SaveUser("guidance", -1);
			this.Close();
			return;
		}
		// Ids 16, 17 and 8 close on any screen; 8 also queues the exit-fight state.
		if (this.playId == 16 || this.playId == 17)
		{
			this.Close();
			return;
		}
		if (this.playId == 8)
		{
			this.Close();
			LitJson.JsonData jsonData = new LitJson.JsonData();
			jsonData["name"] = "None";
			CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameStateExitFight, jsonData);
			return;
		}
		// Other stop points depend on the screen: the main UI closes for ids 3 to 15, the copy UI
		// above 5, the battlefield at 6, and at 7 after calling onCompleteTalk. For example, id 4
		// closes on the main UI but plays on in the copy UI.
		if (this.StateGo != null)
		{
			if (this.StateGo.name == "UI-Main(Clone)")
			{
				if (this.playId > 2 && this.playId < 16)
				{
					this.Close();
					return;
				}
			}
			else if (this.StateGo.name == "UI-Copy(Clone)")
			{
				if (this.playId > 5)
				{
					this.Close();
					return;
				}
			}
			else if (this.StateGo.name == "BattleFieldMainUI(Clone)")
			{
				if (this.playId == 6)
				{
					this.Close();
					return;
				}
				if (this.playId == 7)
				{
					if (this.onCompleteTalk != null)
					{
						this.onCompleteTalk();
					}
					this.Close();
					return;
				}
			}
		}
		// No stop point matched, so the next step plays at once; PlayTalkByID ignores ids past the
		// last talk.
		this.PlayTalkByID(this.playId);
	}
}
