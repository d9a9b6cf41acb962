/*
 * Shows a looping scroll of challenge maps and lets the player start the unlocked map nearest the
 * screen centre. Start keeps the maps with IDs of 200 or more, counts the cleared ones, starts the
 * loop at the last cleared map and shows progress. While the view is dragged, and until
 * UICenterOnChild finishes, onMomentumMoveView runs each frame. It offsets and scales each item by
 * its distance from the centre, enables or disables the race button and stores SceneID.
 * EnterGame_Btn writes SceneID and a game mode to DataManager and then enters the battle state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Challenge : UIBase
{

		private UIMainMenu menu;

		private int LevelID;
		private List<MapData> mapList;
		private UIScrollView mapScrollView;
		private UICenterOnChild mapCenter;
		/// <summary>
		/// Stays true while the items need re-laying out each frame. Dragging sets it and the end
		/// of centering clears it.
		/// </summary>
		private bool isButtonClick;

		/// <summary>
		/// Map ID of the centred unlocked item; it stays 0 until an item is centred.
		/// </summary>
		private int SceneID;

		private int mapCount;//地图数量
		/// <summary>
		/// Starts at -1 so that, after counting, it indexes the last cleared map; for example, 3
		/// cleared maps give 2.
		/// </summary>
		private int clearLevelCount;//可以玩的关卡：已经玩过的

		public Challenge ()
		{


		}


		void Start ()
		{
			
				menu = CInstance<GameManager>.GetInstance ().uiMain.GetComponentInChildren<UIMainMenu> ();
				mapCount = 0;

				UIButton back = transform.Find ("TOP/Btn_Return").GetComponent<UIButton> ();
				UIEventListener.Get (back.gameObject).onClick = close;


				UIButton enterGame = transform.Find ("Btn_Race").GetComponent<UIButton> ();
				UIEventListener.Get (enterGame.gameObject).onClick = EnterGame_Btn;


                // Guidance step 15 opens the talk state on entry.
                if (CInstance<DataManager>.GetInstance().playerData.guidance == 15)
                {
                    CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameTalk);
                }
				mapList = new List<MapData> ();
				LevelID = 0;
				isButtonClick = false;
				SceneID = 0;
				clearLevelCount = -1;


				mapScrollView = transform.Find ("World Map/Scroll View_Map").GetComponent<UIScrollView> ();

				mapCenter = transform.Find ("World Map/Scroll View_Map/wrap centent").GetComponent<UICenterOnChild> ();

				mapCenter.onFinished = onMoveChildEnd;

				List<MapData> dataList = CInstance<DataManager>.GetInstance ().mapList;


				

				UnityEngine.Object mapItemgo = AssetTool.LoadByPath ("Prefabs/UI/MapItem");
				for (int childID = 0; childID < dataList.Count; childID++) {
						// Maps with IDs below 200 are skipped.
						if (dataList [childID].id < 200)
								continue;
					    if(dataList[childID].state == 1) clearLevelCount++;



						mapCount++;

						mapList.Add (dataList [childID]);

				}

				
	


				Syvenex_LoopScrollView loopItem = transform.Find ("World Map/Scroll View_Map").GetComponent<Syvenex_LoopScrollView> ();
				// The loop starts at the last cleared map, or at -1 when none is cleared.
				loopItem.startIndex = clearLevelCount;
		
				
				InitScrollview2 (loopItem, mapCount);


				// The first layout pass sizes the items before any drag.
				onMomentumMoveView ();



				UILabel clearMap = transform.Find ("TOP/Lab_amount").GetComponent<UILabel> ();
				// For example, clearLevelCount 2 and mapCount 5 show "3/5".
				clearMap.text = (clearLevelCount + 1) + "/" + mapCount;
				



		}
	
		/// <summary>
		/// Builds the items in mapList order, so item.dataIndex in OnItemInit2 indexes mapList
		/// directly.
		/// </summary>
		private void InitScrollview2 (Syvenex_LoopScrollView loopItem, int mapCount)
		{
				List<Syvenex_LoopItemData> dataList = new List<Syvenex_LoopItemData> ();
			
		
				
		
				for (int i = 0; i < mapCount; i++) {
						MapData mapData = CInstance<DataManager>.GetInstance ().read.GetMapDataById (mapList [i].id);

						dataList.Add (new mapItemLoopData (mapData));
						
				}
						
						

				loopItem.Init (dataList,
			               OnItemInit2);
		}
		
		private void OnItemInit2 (Syvenex_LoopItemObject item, Syvenex_LoopItemData data)
		{
				mapItemLoopData myData = data as mapItemLoopData;
				mapItemLoop itemWidget = item.widget.GetComponent<mapItemLoop>();
				// Each item's state comes from mapList, not from the table copy.
				itemWidget.SetMapItemConfig (myData.mapData, mapList[item.dataIndex].state);
				Debug.Log("item.dataIndex" + item.dataIndex);

		}








	
		private void SetDragTrue (GameObject go, Vector2 point)
		{
				isButtonClick = true;
		}
	
		/// <summary>
		/// Runs one final layout pass after the centering stops.
		/// </summary>
		private void onMoveChildEnd ()
		{
				isButtonClick = false;
				onMomentumMoveView ();
		}	
	
		void Update ()
		{

				if (mapScrollView.isDragging)
						isButtonClick = true;
				
				if (isButtonClick) {
						onMomentumMoveView ();
				}
				
		}
	
		/// <summary>
		/// tempX is an item's screen distance from the centre. The Y offset is -(638 - tempX) *
		/// 0.05, so tempX 0 gives -31.9. Within 110 pixels, a locked item disables the race button
		/// and an unlocked one sets SceneID.
		/// </summary>
		private void onMomentumMoveView ()
		{
		
		
				

				
				
				mapItemLoop[] mapItemArray = mapCenter.GetComponentsInChildren<mapItemLoop> ();
		
				for (int i = 0; i < mapItemArray.Length; i++) {
			
						GameObject curObj = mapItemArray [i].gameObject;

						float x = CInstance<GameManager>.GetInstance ()._uiCamera.WorldToScreenPoint (curObj.transform.position).x;
				
						int mapItemID = int.Parse(curObj.GetUserData().ToString());
						if (curObj.activeSelf) {
					
								float tempX = Mathf.Abs (Screen.width / 2 - x);
								float butY = (-(638f - tempX)) * 0.05f;
								curObj.transform.localPosition = new Vector3 (curObj.transform.localPosition.x, butY, 0);
					
								if (tempX < 110) {
										if (curObj.transform.Find ("Pic_Lock").gameObject.activeSelf) {
												transform.Find ("Btn_Race").GetComponent<UIButton> ().isEnabled = false;
										} else {
												if (transform.Find ("Btn_Race")) {
												transform.Find ("Btn_Race").GetComponent<UIButton> ().isEnabled = true;
											SceneID = mapItemID;
														
												
												} else {
														SceneID = 201;
												}
										}


								}
					
								// Screen.width / 2 is integer division. At width 1280 and tempX
								// 640, the scale is |1 - 640 * 0.15 / 640| = 0.85. A result above
								// 1 becomes 0.
								float scale = 0.15f / (Screen.width / 2);
								float temp = Mathf.Abs (1 - tempX * scale);
								if (temp > 1)
										temp = 0.0f;
								curObj.transform.localScale = new Vector2 (temp, temp);
					
								curObj.transform.localScale = new Vector2 (temp, temp);
				
						}
				}
		
		}
	
	
		private void EnterGame_Btn (GameObject go)
		{
		
	MonoBehaviour.print ("===================EnterGame_Btn");
		CInstance<DataManager>.GetInstance().SceneID = SceneID;
		MapData map = CInstance<DataManager>.GetInstance().read.GetMapDataById(SceneID);
		// Map types 7 and 8 use DISTANCE_MODE; every other type uses CHALLENGE_MODE.
		if(map.type == 7 || map.type == 8){
			CInstance<DataManager>.GetInstance().mode = GameMode.DISTANCE_MODE;
		}else{
			CInstance<DataManager>.GetInstance().mode = GameMode.CHALLENGE_MODE;

		}

		CInstance<GameManager>.GetInstance ().AddGameState (GameState.EGameStateBattle);


		}
	
		private void close (GameObject go)
		{
				// Shows the main menu again before this panel closes.
				menu.gameObject.SetActive(true);
				Close();
				
		}
	


}
