/*
 * Holds one task row read from a string-keyed table: SetTask parses its columns into the public
 * fields, and the progress fields (num, isOk, isOver) are then changed by the task checks and by
 * claiming.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BaseTask {
	public int  taskId;
	public int taskType;
	public int gotoUI;
	public string titleNameType;
	public string titleName;
	public bool isGetMax;
	public int num;
	public int overNeedNum;
	public int overId;
	public string des;
	public int goodId;
	public int goodNum;
	public int isOk;
	public int isOver;
	public int checkPropOverId;
	public int refreshTimeType;
	
	public BaseTask(){}
	
	public void SetTask( Dictionary<string,string> table  ){
		taskId = int.Parse( table["ID"] ) ;
		taskType = int.Parse( table["taskType"] );
		titleName = table["taskName"];
		gotoUI = int.Parse( table["interfaceID"] );
		// Only the exact text "0" sets isGetMax; any other value clears it.
		if( table["logType"] == "0" ){
			isGetMax = true;
		}else{
			isGetMax = false;
		}
		titleNameType = table["modelType"];
		overNeedNum = int.Parse( table["maxNumber"] );
		goodId = int.Parse( table["goodID"] );
		goodNum = int.Parse( table["moneyCount"] );
		
		des = table["taskDescribe"];
		
		overId = int.Parse( table["finishTerm"]);
		checkPropOverId = int.Parse( table["termpropID"] );
	}
	
}
