/*
 * Fills a per-day login reward panel from dayRewardDict and lets the player claim the day after
 * the last claimed one. For each reward, Start sets the icon and count and marks the days already
 * claimed. When today's reward is still open, Start adds a click handler and an effect to the next
 * day. rewardButton_Btn grants that reward, disables the button and plays a scale tween. It then
 * saves the higher claim count and sets DailyIsReward so that later calls to Start attach no
 * handler.
 */
using UnityEngine;
using DG.Tweening;

public class Daily : UIBase
{
		/// <summary>
		/// Effect on the claimable day, destroyed when that day is claimed.
		/// </summary>
		private GameObject effect;

		public Daily ()
		{
		}


		void Start ()
		{

				foreach (DayReward dayReward in CInstance<DataManager>.GetInstance().read.dayRewardDict.Values) {

						// Number of days already claimed; days with weekOfDay up to this value
						// show pic_get.
						int index = CInstance<DataManager>.GetInstance ().playerData.dailyRewardCount;
						int RewardId = dayReward.RewardId;
						int RewardCount = dayReward.RewardCount;
					
						string tableName = GameData.GetInstance ().TaskData.GetTableNameById (RewardId);

						string Random_IconName = LocalData.GetValue (tableName, RewardId.ToString(), GameData.GetInstance ().TaskData.itemIcon);
						string Random_GoodName = LocalData.GetValue (tableName, RewardId.ToString(), GameData.GetInstance ().TaskData.itemName);


						UISprite curReward = transform.Find ("pic_" + dayReward.weekOfDay + "/award").GetComponent<UISprite> ();
						curReward.spriteName = Random_IconName;
					
						UILabel numlabel = curReward.transform.parent.FindChild ("name").GetComponent < UILabel> () ;


		
						// The count label stays empty for a single item.
						if (RewardCount > 1) {
								numlabel.text = string.Empty + RewardCount;
						} else {
								numlabel.text = string.Empty;		
						}

						if (index >= dayReward.weekOfDay) {
								transform.Find ("pic_" + dayReward.weekOfDay + "/pic_get").gameObject.SetActive (true);
						} else {

								// Only day index + 1 gets a handler, and only while DailyIsReward
								// is not 1.
								if (index + 1 == dayReward.weekOfDay && CInstance<DataManager>.GetInstance ().playerData.DailyIsReward != 1) {
										GameObject rewardButton = transform.Find ("pic_" + (index + 1)).gameObject;

										EventTriggerListener.Get (rewardButton).onClick = rewardButton_Btn;

										rewardButton.SetUserData (dayReward.weekOfDay);

										// Day 7 gets its own effect and transform.
										if ((index + 1) == 7) {
												effect = LsTools.AddChild (transform.Find ("pic_" + (index + 1)).gameObject, "Effect/UIEffect/effect_denglujiangli1");
												effect.transform.localPosition = new Vector3 (-1.5f, 5, 0);
												effect.transform.localScale = new Vector3 (500, 500, 0);
			
										} else {
												effect = LsTools.AddChild (transform.Find ("pic_" + (index + 1)).gameObject, "Effect/UIEffect/effect_denglujiangli");
												effect.transform.localPosition = new Vector3 (0, 7, 0);
												effect.transform.localScale = new Vector3 (700, 700, 0);
										}
								}

								transform.Find ("pic_" + dayReward.weekOfDay + "/pic_get").gameObject.SetActive (false);
				

						}

				}

                // Guidance step 17 opens the talk state.
                if (CInstance<DataManager>.GetInstance().playerData.guidance == 17)
                {
                    CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameTalk);
                }
		
		}
	
		private void rewardButton_Btn (GameObject go)
		{
		Destroy (effect); 
						
		// The day number is the last character of the object's name; for example, "pic_3" gives 3.
		// This works only for single-digit day numbers.
		int dayValue = int.Parse (go.name.Substring (go.name.Length - 1));
			
		DayReward dayReward = CInstance<DataManager>.GetInstance ().read.dayRewardDict [dayValue];

		int RewardId = dayReward.RewardId;
		int  RewardCount = dayReward.RewardCount;




					
		GameData.GetInstance ().TaskData.GetTaskGood (RewardId, RewardCount, "每日领取");
		


		
		// Disabling the collider stops a second claim while this panel stays open.
		go.GetComponent<BoxCollider>().enabled = false;
		go.transform.Find ("pic_get").gameObject.SetActive (true);	
		// From() starts pic_get at scale 6 and eases it to its set scale over 0.5 seconds.
		go.transform.Find ("pic_get").DOScale (6, 0.5f).From().SetEase (Ease.InOutQuint);
		
		// The pre-increment makes the saved value the new count.
		CInstance<DataManager>.GetInstance ().SaveUser ("dailyRewardCount", ++CInstance<DataManager>.GetInstance ().playerData.dailyRewardCount);
				
		CInstance<DataManager>.GetInstance ().playerData.DailyIsReward = 1;

		CInstance<DataManager>.GetInstance ().SaveUser ("DailyIsReward", 1);

		}
}
