/*
 * Builds the weapon list of a car-port screen and handles selecting, unlocking, equipping and
 * strengthening weapon mountings. Start fills a grid with one toggle per shown weapon mounting and
 * marks rows as owned or equipped from DataManager. Turning a toggle on stores it and its mounting
 * ID in shared fields. SetFrameInfo then either opens the unlock frame or fills the info frame,
 * works out the strengthen cost and equips the weapon. Unlocking runs callBackCopmlete,
 * receiveUnlock and Equip_Button in that order. Strengthening raises the owned weapon's level and
 * writes the JSON files, and StopEffect restores the controls 1.3 seconds later.
 */
using UnityEngine;
using LitJson;


public class CarWeapon : UIBase {

		/// <summary>
		/// Grid that holds the instantiated weapon rows.
		/// </summary>
		private UIGrid UIGrid_Weapon;


		private CarPort carPort;
		private UIMainMenu menu;

		/// <summary>
		/// Mounting ID of the toggle last turned on. Equip_Button, Strengthen_Button and
		/// callBackCopmlete all read it, so a selection must happen before any of them runs.
		/// </summary>
		private int selectMountigID;

		/// <summary>
		/// Toggle last turned on. changeMountig, receiveUnlock and Strengthen_Button act on this
		/// row.
		/// </summary>
		private UIToggle currentTog;

		/// <summary>
		/// Cost item ID for the next strengthen. SetFrameInfo writes it from the cost table and
		/// Strengthen_Button charges it.
		/// </summary>
		private int costItemID;

		private int costItemCount;

		/// <summary>
		/// Strengthen effect instance; StopEffect destroys it.
		/// </summary>
		private GameObject EffectGo;

		/// <summary>
		/// Object shown while the strengthen effect plays. It is hidden in Start and again in
		/// StopEffect.
		/// </summary>
		private GameObject parryGo;

		public CarWeapon ()
		{
		}



		void Start ()
		{
				// carPort and menu must be fetched first, because every later Find on carPort and
				// every charge through menu uses them.
				carPort = CInstance<GameManager>.GetInstance ()._panelSecond.GetComponentInChildren<CarPort> ();

				menu = CInstance<GameManager>.GetInstance ()._panelMain.GetComponentInChildren<UIMainMenu> ();


				parryGo = transform.Find ("BOTFrame/MainFrame/Scroll View_CarWeapon/Parry").gameObject;
				parryGo.SetActive (false);

				UIGrid_Weapon = transform.Find ("BOTFrame/MainFrame/Scroll View_CarWeapon/Btn_Jiguanqiang").GetComponent<UIGrid> ();


				// The strengthen button belongs to carPort's InfoFrame, not to this panel. For
				// that reason Strengthen_Button first checks portFrameName against this object's
				// name.
				UIButton StrengthenBT = carPort.InfoFrame.transform.Find ("Btn_Strengthen").GetComponent<UIButton> ();
				EventDelegate.Add (StrengthenBT.onClick, Strengthen_Button);

				UIButton backBT = carPort.transform.Find ("CarStrengthen/Pic_StrengthenFrame/Btn_Fanhui").GetComponent<UIButton> ();
				UIEventListener.Get (backBT.gameObject).onClick = Strengthen_Close;
		
				// Car whose Weapon.ID decides which owned row shows the Equip marker.
				CarData carData = CInstance<DataManager>.GetInstance ().GetCarIdByState ();

				var prefab = AssetTool.LoadByPath ("Prefabs/UI/Item_Carport");
				foreach (var item in CInstance<DataManager>.GetInstance().read.MountingDict) {
						// Only mountings of the three weapon types with isShow == 1 get a row.
						if (item.Value.type == MountingType.TYPE_WEPON1
								|| item.Value.type == MountingType.TYPE_WEPON2
								|| item.Value.type == MountingType.TYPE_WEPON3) {

								if (item.Value.isShow == 1) {

										GameObject newInfo = Instantiate (prefab) as GameObject;

										UIToggle newTog = newInfo.GetComponent<UIToggle> ();

										EventDelegate.Add (newTog.onChange, ItemTogChange);

										// Every row shares toggle group 77, so only one can be on
										// at a time. AllUItoggleSetFalse finds the active toggle
										// through this group.
										newTog.group = 77;
										
										

										UIGrid_Weapon.AddChild (newInfo.transform);

										UISlider star = newTog.transform.Find ("Slid_Star").GetComponent<UISlider> ();
										// Star fill is star / 5; for example, star 3 gives 0.6.
										// For owned weapons, the level overwrites this value
										// further down.
										star.value = item.Value.star / 5f;

										newInfo.transform.localScale = new Vector3 (1, 1, 1);

										// The mounting key is stored as user data, and
										// ItemTogChange, SetFrameInfo and AllUItoggleSetFalse
										// parse it back with int.Parse.
										newTog.SetUserData (item.Key);
							
										newTog.transform.Find ("Lab_Name").GetComponent<UILabel> ().text = item.Value.name;
										UISprite son = newInfo.transform.Find ("Pic_Item").GetComponent<UISprite> ();
										son.spriteName = item.Value.img;

										// Matching the key against weaponList marks the row as
										// owned: the UnLock marker is hidden, UnEquip is shown and
										// the stars come from lv / 5. When the weapon is the car's
										// current one, Equip replaces UnEquip. Rows with no match
										// keep the markers as the prefab sets them.
										for (int i = 0; i < CInstance<DataManager>.GetInstance().weaponList.Count; i++) {

												if (CInstance<DataManager>.GetInstance().weaponList [i].ID == item.Key) {
														newInfo.transform.Find ("Pic_Btn_UnEquip").gameObject.SetActive (true);
														newInfo.transform.Find ("Pic_Btn_Equip").gameObject.SetActive (false);

														newInfo.transform.Find ("Pic_Btn_UnLock").gameObject.SetActive (false);

														star.value = CInstance<DataManager>.GetInstance().weaponList [i].lv / 5.0f;


														if (item.Key == carData.Weapon.ID) {
																newInfo.transform.Find ("Pic_Btn_UnEquip").gameObject.SetActive (false);
																newInfo.transform.Find ("Pic_Btn_Equip").gameObject.SetActive (true);

														}
												}

										}



								}






						}
				}


		}


		/// <summary>
		/// Hides the CarStrengthen panel under carPort; the clicked object is not used.
		/// </summary>
		void Strengthen_Close (GameObject go)
		{
				carPort.transform.Find ("CarStrengthen").gameObject.SetActive (false);

		}


		/// <summary>
		/// Writes selectMountigID as the weapon of the car from GetCarIdByState, both on the
		/// CarData object and in the carData JSON, then saves and redraws the markers. The JSON
		/// entry is carDict[index - 1], so car index 1 maps to element 0.
		/// </summary>
		void Equip_Button (GameObject go)
		{

				CarData carData = CInstance<DataManager>.GetInstance ().GetCarIdByState ();

				carData.Weapon.ID = selectMountigID;


				Debug.Log (CInstance<DataManager>.GetInstance ().carData ["carDict"] [carData.index - 1] ["weapon"].ToJson ());
				CInstance<DataManager>.GetInstance ().carData ["carDict"] [carData.index - 1] ["weapon"] ["id"] = selectMountigID;

				CInstance<DataManager>.GetInstance ().SaveCarDict ();




				changeMountig (null);


		}

		/// <summary>
		/// Clears every Equip marker, then marks currentTog; the data argument is ignored.
		/// </summary>
		void changeMountig (JsonData data)
		{
				AllTogSetActiveFalse ();
				SetItemEquip (currentTog);


		}



		void Strengthen_Button ()
		{
				// Several panels may listen to the shared button, and only the one named in
				// portFrameName acts.
				if (carPort.portFrameName != name)
						return;
				// Cost item 10001 is charged through setAddMoney and 10003 through setAddGold. A
				// true result from either ends the method with nothing changed. Any other cost ID
				// is not charged.
				if (costItemID == 10001) {
						if (menu.setAddMoney (-costItemCount)) {
								return;
						}
				} else if (costItemID == 10003) {
						if (menu.setAddGold (-costItemCount)) {
								return;
						}
				}

				// The button and carPort stay disabled, with parryGo shown, until the delayed
				// StopEffect runs.
				carPort.InfoFrame.transform.Find ("Btn_Strengthen").GetComponent<UIButton> ().isEnabled = false;
				carPort.SetEnable (false);

				parryGo.SetActive (true);


				// A new effect is added only when InfoFrame has no child named effect_qianghua.
				// Its sound volume follows the player's musicValue.
				if (carPort.InfoFrame.transform.Find ("effect_qianghua") == null) {
						EffectGo = LsTools.AddChild (carPort.InfoFrame, "Effect/UIEffect/effect_qianghua");
						EffectGo.transform.localPosition = new Vector3 (0, 60);
						EffectGo.GetComponentInChildren<AudioSource> ().volume = CInstance<DataManager>.GetInstance ().playerData.musicValue;
				}

				Invoke ("StopEffect", 1.3f);

				int weaponCount = 0;

				// Finds the owned weapon with the selected ID and increments its lv, and the star
				// slider becomes lv / 5; for example, lv 4 gives 0.8. weaponDict is written at the
				// same index i, so its order must match weaponList.
				for (int i = 0; i < CInstance<DataManager>.GetInstance().weaponList.Count; i++) {
						if (CInstance<DataManager>.GetInstance().weaponList [i].ID == selectMountigID) {
								weaponCount = i;
								CInstance<DataManager>.GetInstance().weaponList [i].lv++;

								UISlider star = currentTog.transform.Find ("Slid_Star").GetComponent<UISlider> ();
								star.value = CInstance<DataManager>.GetInstance().weaponList [i].lv / 5.0f;

								CInstance<DataManager>.GetInstance().weaponDate ["weaponDict"] [weaponCount] ["lv"] = CInstance<DataManager>.GetInstance().weaponList [i].lv;


								//其他地方改变武器的星星的地方
								CarData carData = CInstance<DataManager>.GetInstance ().SeleteCar;
								// The level is copied into carDict.json only when the weapon is
								// equipped on SeleteCar.
								if (selectMountigID == carData.Weapon.ID) {
										carData.Weapon.lv = CInstance<DataManager>.GetInstance().weaponList [i].lv;
										CInstance<DataManager>.GetInstance ().carData ["carDict"] [carData.index - 1] ["weapon"] ["lv"] = carData.Weapon.lv;
										LsTools.WriteFile ("carDict.json", CInstance<DataManager>.GetInstance ().carData);

								}

								break;

						}


				}


				// SetFrameInfo re-reads the new star value, so the next cost uses the raised level
				// and the button hides at full stars. weaponDict.json is written after every
				// successful strengthen.
				SetFrameInfo (currentTog);
				LsTools.WriteFile ("weaponDict.json", CInstance<DataManager>.GetInstance ().weaponDate);
		}


		/// <summary>
		/// Undoes what Strengthen_Button set before its Invoke.
		/// </summary>
		void StopEffect ()
		{
				Destroy (EffectGo);
				carPort.InfoFrame.transform.Find ("Btn_Strengthen").GetComponent<UIButton> ().isEnabled = true;
				carPort.SetEnable (true);
				parryGo.SetActive (false);


		}


		/// <summary>
		/// onChange also fires when a toggle turns off, and only the toggle turning on acts.
		/// currentTog and selectMountigID are set before SetFrameInfo because its Equip_Button call
		/// reads both of them.
		/// </summary>
		void   ItemTogChange ()
		{
				UIToggle tog = UIToggle.current;

				if (tog.value) {

						currentTog = tog;
						selectMountigID = int.Parse(currentTog.GetUserData());
						SetFrameInfo (tog);
						




						menu.ChangeWeapon(selectMountigID);
					
				}
		}


		/// <summary>
		/// Turns off the active toggle in group 77, then walks the rows. Each row showing Equip is
		/// switched to UnEquip. Each row not showing Equip whose ID equals the current car's weapon
		/// is switched to Equip.
		/// </summary>
		public void AllUItoggleSetFalse ()
		{

				if (UIToggle.GetActiveToggle (77) != null)
						UIToggle.GetActiveToggle (77).Set (false);
				

				UIGrid items = transform.Find ("BOTFrame/MainFrame/Scroll View_CarWeapon/Btn_Jiguanqiang").GetComponent<UIGrid> ();


				for (int childIndex = 0; childIndex < items.GetChildList ().Count; childIndex++) {

						if (items.GetChild (childIndex).Find ("Pic_Btn_Equip").gameObject.activeSelf) {

								items.GetChild (childIndex).Find ("Pic_Btn_Equip").gameObject.SetActive (false);
								items.GetChild (childIndex).Find ("Pic_Btn_UnEquip").gameObject.SetActive (true);
						} else {

								UIToggle items_Table = items.GetChild (childIndex).GetComponent<UIToggle> ();

								int itemID = int.Parse(items_Table.GetUserData());

								if (itemID == CInstance<DataManager>.GetInstance ().GetCarIdByState ().Weapon.ID) {

										items.GetChild (childIndex).Find ("Pic_Btn_Equip").gameObject.SetActive (true);
										items.GetChild (childIndex).Find ("Pic_Btn_UnEquip").gameObject.SetActive (false);

								}



						}



		
				}
	




		
		}

		/// <summary>
		/// Turns the bought row from locked to owned, so SetFrameInfo now takes the owned branch,
		/// and then equips it.
		/// </summary>
		void receiveUnlock (JsonData data)
		{

		
				currentTog.transform.Find ("Pic_Btn_UnLock").gameObject.SetActive (false);
				currentTog.transform.Find ("Pic_Btn_UnEquip").gameObject.SetActive (true);

				SetFrameInfo (currentTog);

				Equip_Button (null);


		
		}


		/// <summary>
		/// Swaps every visible Equip marker for UnEquip and leaves other rows as they are.
		/// </summary>
		private void AllTogSetActiveFalse ()
		{
			
				UIGrid items = transform.Find ("BOTFrame/MainFrame/Scroll View_CarWeapon/Btn_Jiguanqiang").GetComponent<UIGrid> ();
			
				for (int childIndex = 0; childIndex < items.GetChildList ().Count; childIndex++) {
					
						if (items.GetChild (childIndex).Find ("Pic_Btn_Equip").gameObject.activeSelf) {
							
								items.GetChild (childIndex).Find ("Pic_Btn_Equip").gameObject.SetActive (false);
								items.GetChild (childIndex).Find ("Pic_Btn_UnEquip").gameObject.SetActive (true);
						}
			

				}
		

		}


		private void SetItemEquip (UIToggle tog)
		{

				tog.transform.Find ("Pic_Btn_UnEquip").gameObject.SetActive (false);
				tog.transform.Find ("Pic_Btn_Equip").gameObject.SetActive (true);
		
		}





		/// <summary>
		/// The visibility of the row's UnLock marker chooses the branch: the unlock frame for
		/// locked weapons, or the info frame and cost for owned ones.
		/// </summary>
		void SetFrameInfo (UIToggle tog)
		{
				int mouintID = int.Parse(tog.GetUserData());
				Mountig m = CInstance<DataManager>.GetInstance ().read.GetMountingById (mouintID);
				UISlider star = tog.transform.Find ("Slid_Star").GetComponent<UISlider> ();

				if (tog.transform.Find ("Pic_Btn_UnLock").gameObject.activeSelf) {
						carPort.InfoFrame.SetActive (false);
						carPort.transform.Find ("UnLockFrame").gameObject.SetActive (true);
						// carPort calls callBackCopmlete when the player confirms the purchase.
						carPort.UnLockFrame (m.buyType, callBackCopmlete, m.buyText);
					
				} else {
						carPort.InfoFrame.SetActive (true);
						carPort.transform.Find ("UnLockFrame").gameObject.SetActive (false);

						// An owned weapon is equipped as soon as its info is shown.
						Equip_Button (null);

						GameObject frame = carPort.InfoFrame;
						frame.transform.Find ("Lab_NameFrame/Lab_Name").GetComponent<UILabel> ().text = m.name;
						frame.transform.Find ("Lab_FeatureFrame").GetComponent<UILabel> ().text = m.AttName;
						frame.transform.Find ("Lab_FeatureFrame/Slid_Feature/Lab_FeatureNum").GetComponent<UILabel> ().text = m.AttValue.ToString ();


						// power is the row's star fill, lv / 5, so 1 means five of five stars.
						float power = star.value;
						frame.transform.Find ("icon").GetComponent<UISlider> ().value = power;
						frame.transform.Find ("icon").GetComponent<UISprite> ().spriteName = m.img;

						frame.transform.Find ("explain").GetComponent<UILabel> ().text = m.describe;
						frame.transform.Find ("name").GetComponent<UILabel> ().text = m.name;
						// At full stars the strengthen button and price are hidden, and Lab_Title
						// is shown in their place.
						if (power >= 1) {
								carPort.InfoFrame.transform.Find ("Btn_Strengthen").gameObject.SetActive (false);
								carPort.InfoFrame.transform.Find ("money").gameObject.SetActive (false);
								carPort.InfoFrame.transform.Find ("Lab_Title").gameObject.SetActive (true);
						} else {
								carPort.InfoFrame.transform.Find ("Btn_Strengthen").gameObject.SetActive (true);
								carPort.InfoFrame.transform.Find ("money").gameObject.SetActive (true);
								carPort.InfoFrame.transform.Find ("Lab_Title").gameObject.SetActive (false);
				
				



								UILabel cost = carPort.InfoFrame.transform.Find ("money/Lab_number").GetComponent<UILabel> ();
								UISprite costSprite = carPort.InfoFrame.transform.Find ("money").GetComponent<UISprite> ();



								MoutigUpCost moutigCost = CInstance<DataManager>.GetInstance ().read.GetMoutigCoseByID (mouintID);
								// (int)(power * 5) recovers the level; for example, 0.6 gives
								// entry 3. CoseValue therefore needs an entry for every level
								// below 5.
								MoutigUpCostValue moutigCostValue = moutigCost.CoseValue [(int)(power * 5)];

								cost.text = moutigCostValue.costCount.ToString ();
								costItemID = moutigCostValue.costID;
								costItemCount = moutigCostValue.costCount;

								// Cost IDs other than 10001 and 10003 leave the previous sprite in
								// place.
								if (moutigCostValue.costID == 10001) {
										costSprite.spriteName = "BattleFinishUI_Dollar";
								} else if (moutigCostValue.costID == 10003) {
										costSprite.spriteName = "BattleFinshUI_Gold";
								}
						}
				}
		}



		/// <summary>
		/// The id argument is ignored, and the price comes from the mounting for selectMountigID.
		/// buyType 2 charges through setAddMoney and buyType 3 through setAddGold, and a true
		/// result stops the purchase. Other buy types are not charged.
		/// </summary>
		void callBackCopmlete (int id)
		{
		
		





				Mountig m = CInstance<DataManager>.GetInstance ().read.GetMountingById (selectMountigID);

				if (m.buyType == 2) {
						if (menu.setAddMoney (-m.buy)) {
								return;
						}
				} else if (m.buyType == 3) {
						if (menu.setAddGold (-m.buy)) {
								return;
						}
			
				}


		
				CInstance<DataManager>.GetInstance ().AddWeaponByWeaponID (selectMountigID);
		
				carPort.transform.Find ("UnLockFrame").gameObject.SetActive (false);

		
				receiveUnlock (null);
		
		}


}
