/*
 * Shows the achievement list as a screen under the main menu. Each time it is shown, it raises the
 * frame rate and refreshes task progress. It then updates the main menu's marker for claimable
 * achievements and fills one grid row per achievement, one row per frame. Claiming a reward marks
 * the task over, grants the reward, lowers the claimable count and redraws the sorted list.
 * Closing lowers the frame rate, reopens the main menu mode and saves when GameTools allows it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAchieve : BaseMonoBehaviour {


	public GameObject Btn_close;
	public GameObject Grid;
	
	private UIMainMenu MainMenu;
	
	private Dictionary<string, Dictionary<string, string>> TaskTable;
	private List<string> Succes = new List<string>();
	
	
	/// <summary>
	/// Chooses between building rows from the template and reusing the rows already in the grid.
	/// </summary>
	private bool IsFirstTask = true;

	
	private void InitGameObject ( Transform myTran ){
		Btn_close = myTran.FindChild("pic_bg/top/close").gameObject;
		Grid = myTran.FindChild("pic_bg/Taskbar/ScrollView/grid").gameObject;
	}
	// 添加按钮监听
	private void AddListen(){

		EventTriggerListener.Get( Btn_close ).onClick = ClickBtn_close;
	}



	// close
	public void ClickBtn_close( GameObject button ){
		GameLog.Log("ClickBtn_close");
		GameTools.IsMainVeiw = true;
		CloseUI();
	}
	
	private void CloseUI(){
		// Restores the lower frame rate that OnEnable raised to 60 while the view is open.
		Application.targetFrameRate = 30;
		gameObject.SetActive( false);

		UIMainMenu.OpenMode();
		
		if( GameTools.IsCanSave ){
			GameData.GetInstance().SaveAll();
		}
	}
	
	private void Awake(){
		// Fields must be found before AddListen uses Btn_close. Unity runs Awake before the first
		// OnEnable, so ClickBegin is set before any row is drawn.
		InitGameObject( transform );
		
		Init();
		AddListen();
		
	}

// view load  method   --------------------------------------
	void OnEnable(){
		Application.targetFrameRate = 60;
		// Progress is refreshed before the marker and rows are drawn, so both show current counts.
		GameData.GetInstance().TaskData.RefreshTask();

		CheckHavePoint();
		InitTask();
	}

	private void CheckHavePoint(){
		// The marker is shown only while at least one achievement is claimable.
		transform.parent.GetComponent<UIMainMenu>().HaveSucceTaskOk( GameData.GetInstance().SucceTaskOKNum != 0);
	}


	private void Init(){
		MainMenu = transform.parent.GetComponent<UIMainMenu>() ; 
		TaskManager.ClickBegin = MainMenu.ClickBegin;
		// OnDestroy removes this handler again, so the event keeps no reference to a destroyed
		// view.
		GameTools.MoneyChangEvent += ShowMoney;
	}

	private void InitTask(){
		TaskManager.GetInstance().SortSuccTask();
		
		if( IsFirstTask ){
			IsFirstTask = false;
			// The first opening builds the rows. Later openings reuse them and add any row still
			// missing, as when the view was closed before the first build ended.
			StartCoroutine( AddAndSetTask(Grid.transform , GameData.GetInstance().TaskData.SucceTasks ) );
		}
		else{
			StartCoroutine( SetTask(Grid.transform , GameData.GetInstance().TaskData.SucceTasks ) );
		}
	}
	
	// 刚开打时如果要添加数量
	IEnumerator AddAndSetTask( Transform father , Dictionary<int, BaseTask> datas ){
		UIGrid grid = father.GetComponent<UIGrid>();
		// The grid's first child serves as the template and also becomes the first row. Further
		// rows come from AddItem.
		GameObject prefab = father.GetChild(0).gameObject;
		bool isFirst = true;
		foreach( var dic in datas ){
			GameObject item;
			if( isFirst ){
				isFirst= false;
				item = prefab;
			}else{
				item = AddItem( father , prefab );
			}

			GameData.GetInstance().TaskData.SetTaskItem( item.transform , dic.Value );
			GameObject ok = item.transform.FindChild("item").GetChild(1).gameObject;
			EventTriggerListener.Get(ok).onClick = ClickTaskOK;
			grid.Reposition();
			// Yielding after each row spreads the work over frames, one row per frame.
			yield return null;
		}
	}
	
	private IEnumerator SetTask( Transform father, Dictionary<int,BaseTask> datas ){
		int index = 0;
		foreach( var dic in datas ){
			// Reuses existing children by index and adds a row only when the index runs past them.
			// For example, 3 rows and 5 tasks add rows 4 and 5.
			if( index == father.childCount ){
				GameObject ok = AddItem( father , father.GetChild(0).gameObject ).transform.FindChild("item").GetChild(1).gameObject;
				EventTriggerListener.Get(ok).onClick = ClickTaskOK;
				father.GetComponent<UIGrid>().Reposition();
			}
			GameObject item = father.GetChild( index ++ ).gameObject;
			GameData.GetInstance().TaskData.SetTaskItem( item.transform , dic.Value );
			yield return null;
		}
	}

	public void ClickTaskOK( GameObject go ){
		// The button's name holds the task id that SetTaskItem wrote.
		int id = int.Parse((go.name));

		BaseTask task = GameData.GetInstance().TaskData.SucceTasks[id];
		// Setting isOver before InitTask makes the re-sort place the task last and draw it in the
		// claimed state.
		task.isOver = 1 ;
		GameData.GetInstance().TaskData.OverTasks[ task.taskId ]= 1;
		GameData.GetInstance().TaskData.GetTaskGood(task.goodId , task.goodNum);
		// 显示图片  失去功能

		Transform myTran = go.transform.parent;
		go.SetActive(false);
		GameData.GetInstance().TaskData.CutSucceTaskOKNum();
		CheckHavePoint();

		myTran.FindChild("over").gameObject.SetActive(true);

		// Re-sorts and redraws the rows, so the claimed row moves to the end.
		InitTask();
	}


	private void ShowMoney(){
		transform.parent.FindChild("UI-Main_new(Clone)/top/pic_gold/Lab_number").GetComponent<UILabel>().text =  GameData.GetInstance().GetMoney().ToString();
		transform.parent.FindChild("UI-Main_new(Clone)/top/pic_gem/Lab_number").GetComponent<UILabel>().text = GameData.GetInstance().GetGold().ToString();
	}
	
	void OnDestroy(){
		// Pairs with the subscription in Init.
		GameTools.MoneyChangEvent -= ShowMoney;
	}
}
