/*
 * Tracks player statistics and the day and achievement task lists, and shows tasks in UI rows.
 * InitTask must run first: it creates the dictionaries and loads tasks from the "Task" table.
 * Around each run, BeginPlay clears the run counters. LevelPlaySucces, LevelFail or EndLessFail
 * then fold them into running totals and maxima, and call RefreshTask. RefreshTask re-checks every
 * task against the statistic chosen by its overId and recounts the claimable tasks into GameData.
 * SetTaskItem draws one task into a row, storing the task id and jump target in GameObject names
 * for the click handlers to read back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TaskManager  {

	/// <summary>
	/// Shared singleton; SetInstance can swap in another instance, such as one built from saved
	/// data.
	/// </summary>
	private static TaskManager Instance;

	public delegate void HaveTaskOk(bool isHave);
	public int GetAllMoney;
	public int GetAllGold;
	public int UsedAllMoney;
	public int UsedAllGold;

	public int HaveRoles;
	public int HaveCars;

	public int SumOverDayTask;
	public int SumOverAchieveTask;

	public int IsCanGetOther;
	public int IsGetOther;

	/// <summary>
	/// Keyed by task number from 1 to LocalData.TaskNum. The count of OkTasks tells SetTaskFirst
	/// how many tasks already exist.
	/// </summary>
	public Dictionary<int,int> OkTasks;
	public Dictionary<int,int> OverTasks;
	public Dictionary<int,BaseTask> DayTasks = new Dictionary<int, BaseTask>();
	public Dictionary<int,BaseTask> SucceTasks = new Dictionary<int, BaseTask>();
	
	public int MaxConAtEndLess;
	public int MaxConAtLevel;
	public int MaxDistanceAtEndLess;
	
	public int SumKills;
	public int MaxConInOnce;
	public int PassLevels;
	public int SumGameUseGoods;
	public int SumChanges;
	public int OKMaxLevelScene;

	/// <summary>
	/// Item use counts summed over all runs, per item id; GoodUses holds counts for the current run
	/// only.
	/// </summary>
	public Dictionary<int,int> GameGoodUses;
	// 以下这些为临时变量  登陆时缓存获取  和初始化
	public int OnScene;
	public bool IsPlayLevel;
	public int Distance;
	public int Kills;
	public int ConInOnce;
	public Dictionary<int,int> GoodUses;
	public int Changes;

	public string CacheTaskName = "TaskData.txt";

	// 物品表中图标和名字的列名
	public string itemIcon = "img";
	public string itemName = "name";

	private TaskManager(){
	}
	// 得到任务管理
	public static TaskManager GetInstance()
	{
		// Created lazily on the first call, so every later caller gets the same object until
		// SetInstance replaces it.
		if(Instance == null)
		{
			Instance = new TaskManager();
		}
		return Instance;
	}
	
	// 设置任务管理
	public static void SetInstance(TaskManager taskdata)
	{
		Instance = taskdata;
	}

// new  课题  =============================================
	public void SetDic(){
		// Replaces all four dictionaries with empty ones, dropping any counts they held.
		OkTasks = new Dictionary<int, int>();
		OverTasks = new Dictionary<int, int>();
		GameGoodUses = new Dictionary<int, int>();
		GoodUses = new Dictionary<int, int>();
	}

	public void InitTask(){
		// Only OkTasks is tested, so a loaded instance that has OkTasks keeps its existing
		// dictionaries.
		if(OkTasks == null){SetDic();}
		GameLog.Log(OkTasks.Count);
		SetTaskFirst();
	}

	/// <summary>
	/// Clears the per-run counters and the per-run item use counts that the end-of-run methods fold
	/// into totals.
	/// </summary>
	public void BeginPlay( bool isPlayLevel ){
		GameLog.Log("beginPlay");
		IsPlayLevel = isPlayLevel;
		Distance = 0;
		Kills = 0;
		ConInOnce = 0;
		if(GoodUses != null){
			GoodUses.Clear();
		}
	}
	// 玩过关成功
	public void LevelPlaySucces(){
		GameLog.Log("战场过关成功");
		// A win adds one to PassLevels. All three end methods keep the larger of the run's value
		// and the stored maximum.
		Sum( 1 , ref PassLevels );
		SetMax( ConInOnce , ref MaxConAtLevel );
		SetMax (OnScene ,ref OKMaxLevelScene );
		AllPlayOk();
	}
	// 玩过关失败
	public void LevelFail(){
		GameLog.Log("战场过关失败");
		SetMax( ConInOnce , ref MaxConAtLevel );
		AllPlayOk();
	}
	// 玩无尽失败
	public void EndLessFail(){
		GameLog.Log("无尽模式结算");
		SetMax( ConInOnce , ref MaxConAtEndLess );
		SetMax( Distance , ref MaxDistanceAtEndLess );
		AllPlayOk();
	}

	// 玩两种模式都执行的方法
	private void AllPlayOk(){
		// Totals must be updated before RefreshTask, because the checks read these totals and not
		// the raw run counters.
		GameLog.Log("所有模式战斗结束");
		SetMax( ConInOnce , ref MaxConInOnce );
		Sum( Kills ,ref SumKills );
		SetGameGoodUsesAndSum();
		Sum( Changes , ref SumChanges );

		RefreshTask();
	}
	// 一天到头了  重新刷新任务
	public void ReSetDayTask(){
		// Only the entries' objects change here, not the dictionary itself, so changing them
		// inside the foreach is allowed.
		foreach(var a in DayTasks){
			DayTasks[a.Key].num = 0;
			DayTasks[a.Key].isOk = 0;
		    DayTasks[a.Key].isOver = 0;
		}

		if( GoodUses != null )
		{
			GoodUses.Clear();
		}
		PassLevels = 0;
		Distance = 0;
		Kills = 0;
		ConInOnce = 0;
		MaxConAtEndLess = 0;
		SumOverDayTask = 0;
		IsCanGetOther = 0;
		MaxDistanceAtEndLess = 0;
		
		// Writes through GameData's task data rather than through this object's own IsGetOther
		// field.
		GameData.GetInstance().TaskData.IsGetOther=0;

	}

	public void RefreshTask(){
		CheckDayTasks();
		CheckSucceTasks();
	}
		
	private void CheckDayTasks(){
		// The count is zeroed first so that each refresh recounts from scratch. A task counts if
		// it is ready to claim (isOk 1) and not yet claimed (isOver 0).
		GameData.GetInstance().DayTaskOKNum = 0;

	    foreach(var a in DayTasks){
			CheckTask(a.Value);
			if( a.Value.isOk == 1 && a.Value.isOver == 0 )
			{
				AddDayTaskOKNum();
			}
		}
	}
	private void CheckSucceTasks(){
		GameData.GetInstance().SucceTaskOKNum = 0;
		
		foreach(var a in SucceTasks){
			CheckTask(a.Value);
			if( a.Value.isOk == 1 && a.Value.isOver == 0 )
			{
				AddSucceTaskOKNum();
			}
		}
	}
		
	//  重新排序显示任务顺序
	public void SortDataTask(){
		DayTasks = SortTask( DayTasks );
	}
	public void SortSuccTask(){
		SucceTasks = SortTask( SucceTasks ) ;
	}
	/// <summary>
	/// Builds a new dictionary in three groups: claimable tasks, tasks in progress, then claimed
	/// tasks. Each task meets exactly one group's test, so every entry is copied once.
	/// </summary>
	private Dictionary<int,BaseTask> SortTask(Dictionary<int,BaseTask> baseTasks ){
		Dictionary<int,BaseTask> temp = new Dictionary<int, BaseTask>();
		
		foreach(var a in baseTasks){
			if( a.Value.isOk == 1 && a.Value.isOver != 1){
				temp.Add( a.Key , a.Value );
			}
		}
		foreach(var a in baseTasks){
			if( a.Value.isOk != 1 && a.Value.isOver != 1){
				temp.Add( a.Key , a.Value );
			}	
		}
		foreach(var a in baseTasks){
			if( a.Value.isOver == 1 ){
				temp.Add( a.Key , a.Value );
			}	
		}
		
		return temp;
	}
		
	public void AddDayTaskOKNum(){
		GameData.GetInstance().DayTaskOKNum ++;
	}
	public void AddSucceTaskOKNum(){
		GameData.GetInstance().SucceTaskOKNum ++;
	}
	public void CutDayTaskOKNum(){
		Debug.Log("可领取减少一个");
		GameData.GetInstance().DayTaskOKNum --;
	}
	public void CutSucceTaskOKNum(){
		Debug.Log("可领取减少一个");
		GameData.GetInstance().SucceTaskOKNum --;
	}
	
// task check =============================================================	
		
	private void CheckTasks(Dictionary<int,BaseTask> datas ){
		foreach(var a in datas){
			CheckTask( a.Value );
		}
	}
	// 检查这个任务
	private void CheckTask(BaseTask task){
		// Chooses which statistic the task is measured against. An overId with no case here, such
		// as 9, leaves the task unchanged.
		switch( task.overId ){
		// 单局玩的最远距离
		case 0:
			Check0(task);
			break;
			// 单局收集物体个数
		case 1:
			Check1(task);
			break;
			// 单局杀怪数
		case 2:
			Check2(task);
			break;
			// 累计通过关数
		case 3:
			Check3(task);
			break;
			// 使用道具 单局
		case 4:
			Check4(task);
			break;
		    // 总金币
		case 5:
			Check5(task);
			break;
			//  使用金币
		case 6:
			Check6(task);
			break;
			// 解锁车
		case 7:
			Check7(task);
			break;	
			// 解锁人物
		case 8:
			Check8(task);
			break;
		
			// 称号星级
		case 12:
			Check12(task);
			break;
			// 道具使用次数
	    case 13:
			Check13(task);
			break;
		}
	}
	private void Check0(BaseTask task){
		CheckMax( task , MaxDistanceAtEndLess );
	}
	private void Check1(BaseTask task){
		CheckMax( task, MaxConAtEndLess );
	}
	private void Check2(BaseTask task){
		CheckMax( task , Kills );
	}
	private void Check3(BaseTask task){
		CheckMax( task , PassLevels );
	}
	/// <summary>
	/// A checkPropOverId of -1 marks no item. Case 4 reads the all-run totals in GameGoodUses,
	/// while case 13 reads the current run's GoodUses.
	/// </summary>
	private void Check4(BaseTask task){
		Debug.Log( task.checkPropOverId );
		if( task.checkPropOverId == -1 ) {
			return;
		}
		if(GameGoodUses.ContainsKey( task.checkPropOverId )){
			CheckMax( task , GameGoodUses[ task.checkPropOverId ] );
		}
	}
	
	private void Check5(BaseTask task){
		CheckMax( task , GetAllMoney );
	}
	private void Check6(BaseTask task){
		CheckMax( task , UsedAllGold );
	}
	private void Check7(BaseTask task){
		CheckMax( task , GameData.GetInstance().GetCarNum() );
	}
	private void Check8(BaseTask task){
		CheckMax( task , GameData.GetInstance().GetRoleNum() );
	}
	
	private void Check12(BaseTask task){
		CheckMax( task ,GameData.GetInstance().GetTitleStarNum );
	}
	private void Check13(BaseTask task){
		if( task.checkPropOverId == -1 ) {
			return;
		}
		if(GoodUses.ContainsKey( task.checkPropOverId )){
			CheckMax( task , GoodUses[ task.checkPropOverId ] );
		}
	}
	// 用于检查任务
	private void CheckMax( BaseTask task , int max ){
		// num only ever rises. For example, with overNeedNum 5, a value of 3 sets num to 3 and
		// isOk to 0; a later 6 sets num to 6 and isOk to 1.
		if( max > task.num ){
			task.num = max;
		}


		// Once a task is ok or claimed, its flags are frozen, so a lower later value cannot revoke
		// it.
		if(task.isOver == 1 ){
			return;
		}
		if( task.isOk == 1 ){
			return;
		}
		if( max >= task.overNeedNum ){
			task.isOk = 1;
		}
		else{
			task.isOk = 0;
		}
	}
	
// 一些直接设定值的方法
	private void SetMax( int target , ref int max ){
		if( target > max ){
			max = target;
		}
	}
	private void Sum( int target ,ref int sum ){
		sum+=target;
	}
	private void SetGameGoodUsesAndSum(){
		// Merges the run's counts into the totals per item and adds them to SumGameUseGoods. For
		// example, run {7:2} with total {7:3} gives {7:5}, and the sum grows by 2.
		foreach( var a in GoodUses){
			Debug.Log("-------------"+GoodUses.Count);
			if(GameGoodUses.ContainsKey( a.Key )){
				GameGoodUses[ a.Key ] += GoodUses[ a.Key ];
			}
			else{
				GameGoodUses.Add( a.Key ,GoodUses[a.Key] );
			}
			SumGameUseGoods += GoodUses[ a.Key ];
		}
	}

	public void SetTaskItem( Transform myTran , BaseTask taskData ){
		SetImage( myTran , taskData );
		SetTitleAndDes( myTran , taskData );

		// The claim button is named with the task id so that ClickTaskOK can parse it back to find
		// the task.
		GameObject ok = myTran.FindChild("item").GetChild(1).gameObject;
		ok.name = taskData.taskId.ToString();
		
		SetTaskState( myTran , taskData );

		// A claimed task shows the over state and an ok task shows the claim button. Otherwise the
		// row shows the go button.
		if( taskData.isOver == 1 ){
			TaskIsOver( myTran );
		}else if( taskData.isOk == 1 ){
			TaskIsOk( myTran , taskData.taskId);
		}else{
			SetButton( myTran );
			SetTaskBegin( myTran , taskData );
		}

	}
	private void SetButton(Transform myTran ){
		myTran.FindChild("item").GetChild(0).gameObject.SetActive(true);
		myTran.FindChild("item").GetChild(1).gameObject.SetActive(false);
		myTran.FindChild("item").GetChild(2).gameObject.SetActive(false);
	}
	public void SetImage ( Transform myTran , BaseTask taskData  ){
		UISprite sprite = myTran.FindChild("image").GetComponent<UISprite>();
		UILabel spriteNum = myTran.FindChild("image/Lab_number").GetComponent<UILabel>();

		sprite.spriteName = GetTableLine( taskData.goodId)["img"];
		spriteNum.text = taskData.goodNum.ToString();
	}
	public void SetTitleAndDes ( Transform myTran , BaseTask taskData ){
		UILabel titile = myTran.FindChild("title").GetComponent<UILabel>();
		UILabel des = myTran.FindChild("title/des").GetComponent<UILabel>();

		titile.text = taskData.titleName;
		// Replaces the "MAX" placeholder with the target. For example, "kill MAX" with a target of
		// 50 reads "kill 50".
		des.text = taskData.des.Replace( "MAX" , taskData.overNeedNum.ToString() );
	}
	public void SetTaskState( Transform myTran , BaseTask taskData ){
		UILabel lab = myTran.FindChild("item/begin/Label").GetComponent<UILabel>();
		UISlider slider = myTran.FindChild("item/begin/slider").GetComponent<UISlider>();

		lab.text = taskData.num + "/" + taskData.overNeedNum;
		// Float division gives, for example, 3/5 = 0.6. num can exceed the target, so the value
		// can go above 1.
		slider.value = ((float)taskData.num / (float)taskData.overNeedNum);

	}
	//  可领取状态
	public void TaskIsOk( Transform myTran , int taskId ){
		GameObject taskBegin = myTran.FindChild("item/begin").GetChild(2).gameObject;
		GameObject ok = myTran.FindChild("item").GetChild(1).gameObject;
		GameObject taskOver = myTran.FindChild("item/over").gameObject;

		ok.name = taskId.ToString();

		taskBegin.SetActive( false);
		ok.SetActive(true);
		taskOver.SetActive(false);
	}
	// 完成状态
	public void TaskIsOver( Transform myTran ){
		GameObject taskBegin = myTran.FindChild("item/begin").GetChild(2).gameObject;
		GameObject ok = myTran.FindChild("item").GetChild(1).gameObject;
		GameObject taskOver = myTran.FindChild("item/over").gameObject;

		taskBegin.SetActive( false);
		ok.SetActive(false);
		taskOver.SetActive(true);
	}

	// 进行状态 跳转
	public static EventTriggerListener.VoidDelegate ClickBegin;
	public static void SetTaskBegin( Transform myTran ,BaseTask taskData ){
		GameObject taskBegin = myTran.FindChild("item/begin").GetChild(2).gameObject;
		taskBegin.SetActive(true);
		// The button name carries gotoUI for the ClickBegin handler to read. UIAchieve.Init
		// assigns that handler.
		taskBegin.name = taskData.gotoUI.ToString();
		EventTriggerListener.Get( taskBegin ).onClick = ClickBegin;
	}

	public static EventTriggerListener.VoidDelegate ClickTaskOk;
	// 领取奖励  打开对话框
	public void GetTaskGood( int id , int num , string str =  "任务完成" ){

		GameTools.OpenGetGoodTip( id , num , str );
		// Ids 10001 and 10003 add money or gold directly and skip the table lookup.
		if( id == 10001){
			GameData.GetInstance().AddMoney( num );
			return;
		}
		if( id == 10003 ){
			GameData.GetInstance().AddGold( num );
			return;
		}
		// Other ids are routed by id range: "car" adds a car and "role" adds a role. "cargood" and
		// unmatched ids get only the tip.
		string name = GetTableNameById( id );
		if( name.Equals( "car" )){
			GameData.GetInstance().AddCar( id );
		}
		
		if( name.Equals( "role" )){
			GameData.GetInstance().AddRole( id );
		}

	}

	public Dictionary<string,string> GetTableLine( int goodId ){
		return LocalData.GetTableLine( GetTableNameById( goodId ) ,goodId.ToString() );
	}
	public string GetTableNameById( int goodId){
		// The bounds are exclusive: 1001–4999 is car, 10001–10999 is cargood and 40001–49999 is
		// role. For example, 5000 falls through to an empty name.
		if( goodId > 1000 && goodId <5000 ){
			return "car";
		}if( goodId > 10000 && goodId < 11000 ){
			return "cargood";
		}if( goodId > 40000 && goodId < 50000 ){
			return "role";
		}
		return string.Empty;
	} 
	
	
	private void SetTaskFirst(){
		// Starting at the current count adds only tasks that are not yet stored. For example, with
		// 10 stored and TaskNum 12, tasks 11 and 12 are added.
		int num = OkTasks.Count;
		GameLog.Log( num );
		for( int i=num ; i < LocalData.TaskNum ; i++){
			OkTasks.Add( i+1 , 0);
			OverTasks.Add( i+1 , 0);
		}
		// Rows are looked up by number as text ("11"). Dictionary.Add throws if a task id is
		// already present.
		Dictionary<string, Dictionary<string,string>> AllTask = LocalData.GetTable("Task");
		
		for( int i= num; i < LocalData.TaskNum ; i++){
			BaseTask task = new BaseTask();
			task.SetTask( AllTask[ (i+1).ToString() ] );
			// Type 1 goes to the day tasks and type 0 to the achievements. Tasks of any other type
			// are parsed but kept nowhere.
			if( task.taskType == 1 ){
				GameData.GetInstance().TaskData.DayTasks.Add( task.taskId , task );
			}
			if( task.taskType == 0){
				GameData.GetInstance().TaskData.SucceTasks.Add( task.taskId , task );
			}
		}
	}

}
