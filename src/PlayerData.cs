/*
 * Player profile filled from a LitJson object by SetJsonData, which overrides a Data member. Every
 * value is read by key and converted with ToString and then int.Parse or float.Parse, so a missing
 * key or a non-numeric value makes the load throw partway through. vipLv and energy are not
 * assigned there. After parsing, guidance is forced to -1, and it is saved through DataManager
 * only when the loaded value reached 18.
 */
using System;
using UnityEngine;
using LitJson;

 
public class PlayerData : Data
{
		/// <summary>
		/// NonSerialized applies to these seven fields only, so serializers that honour the
		/// attribute store just the flags and settings declared below them.
		/// </summary>
		[NonSerialized]
		public string UUID;

		[NonSerialized]
		public string Name;

		[NonSerialized]
		public int vipLv;

		[NonSerialized]
		public int lv;

		[NonSerialized]
		public int money;

		[NonSerialized]
		public int gold;

		[NonSerialized]
		public int energy;

		public int guidance;

		public int DailyIsReward;

		public int month;

		public int dayOfMonth;

		public int dayCount;

		public int monthIsReward;

		public int monthRewardCount;

		public int monthIsBuy;

		public int dailyRewardCount;

		public string versions;

		public int isBuyChenshen;

		public int isYimao;

		public float musicValue;

		//子弹模式
		public int gameMode;

		//按钮位置排序
		public int ButtonName;

		//改内购图片显示方式  0支援显示原图 1为缩放显示
		public int GifSort;

		//购买方式   0总价购买  1点数购买
		public int PriceType;

		//按钮是否宝石夺宝显示
		public int ButtonClickScan;

		//返回城镇部分车辆Bug		0正常逻辑  10-9-0点击返回
		public int RoleToBack;

		//战斗试玩结束时，选车
		public int BattleToChoose;

		//战斗试玩结束时
		public int BattleOver;

		//战中复活
		public int BattleRevive;

		//战中飞行
		public int BattleFly;

		//翼猫系列
		public int YiMao;

		//进入战斗开始引导
		public int FingerIsShow;

		//进入战斗结束引导
		public int FingerIsMiddle;

		//物品栏是否显示铭心系列
		public int MscIsShow;

		//买起的界面铭心系列
		public int PriceMscIsShow;

		//无限模式
		public int EndLessToChoose;

		//支付界面点击按钮弹转
		public int ButtonPriceShow;

		//物品栏试玩
		public int IsOnTrial;

		//新手引导动态图片
		public int GuideGif;

		public PlayerData ()
		{
		}

		//登陆获取用户信息

		public override void SetJsonData (LitJson.JsonData jData)
		{
				// Going through ToString before parsing accepts values stored either as JSON
				// numbers or as numeric strings. The first failing key throws and leaves every
				// field after it unassigned.
				UUID = jData ["uuid"].ToString ();
				Name = jData ["name"].ToString ();
				money = int.Parse (jData ["money"].ToString ());
				gold = int.Parse (jData ["gold"].ToString ());
				lv = int.Parse (jData ["lv"].ToString ());
				guidance = int.Parse (jData ["guidance"].ToString ());
				DailyIsReward = int.Parse (jData ["DailyIsReward"].ToString ());
				month = int.Parse (jData ["month"].ToString ());
				dayOfMonth = int.Parse (jData ["dayOfMonth"].ToString ());
				// Some JSON keys differ from the field names: DayCount, monthisBuy, isBuyCheshen
				// and isBuyYimao feed dayCount, monthIsBuy, isBuyChenshen and isYimao.
				dayCount = int.Parse (jData ["DayCount"].ToString ());
				monthIsReward = int.Parse (jData ["monthIsReward"].ToString ());
				monthRewardCount = int.Parse (jData ["monthRewardCount"].ToString ());
				monthIsBuy = int.Parse (jData ["monthisBuy"].ToString ());
				dailyRewardCount = int.Parse (jData ["dailyRewardCount"].ToString ());
				versions = jData ["versions"].ToString ();
				musicValue = float.Parse (jData ["musicValue"].ToString ());
				isBuyChenshen = int.Parse (jData ["isBuyCheshen"].ToString ());
				isYimao = int.Parse (jData ["isBuyYimao"].ToString ());
				gameMode = int.Parse (jData ["gameMode"].ToString ());
				ButtonName = int.Parse (jData ["ButtonName"].ToString ());
				GifSort = int.Parse (jData ["GifSort"].ToString ());
				PriceType = int.Parse (jData ["PriceType"].ToString ());
				ButtonClickScan = int.Parse (jData ["ButtonClickScan"].ToString ());
				RoleToBack = int.Parse (jData ["RoleToBack"].ToString ());
				BattleToChoose = int.Parse (jData ["BattleToChoose"].ToString ());
				BattleOver = int.Parse (jData ["BattleOver"].ToString ());
				BattleRevive = int.Parse (jData ["BattleRevive"].ToString ());
				BattleFly = int.Parse (jData ["BattleFly"].ToString ());
				YiMao = int.Parse (jData ["YiMao"].ToString ());
				FingerIsShow = int.Parse (jData ["FingerIsShow"].ToString ());
				FingerIsMiddle = int.Parse (jData ["FingerIsMiddle"].ToString ());
				MscIsShow = int.Parse (jData ["MscIsShow"].ToString ());
				PriceMscIsShow = int.Parse (jData ["PriceMscIsShow"].ToString ());
				EndLessToChoose = int.Parse (jData ["EndLessToChoose"].ToString ());
				ButtonPriceShow = int.Parse (jData ["ButtonPriceShow"].ToString ());
				IsOnTrial = int.Parse (jData ["IsOnTrial"].ToString ());
				GuideGif = int.Parse (jData ["GuideGif"].ToString ());
			// A loaded guidance of 18 or more is written back as -1 through SaveUser. For example,
			// 20 is saved as -1, while 5 is not saved at all.
			if (guidance >= 18) {
				guidance = -1;
				CInstance<DataManager>.GetInstance ().SaveUser ("guidance", -1);
			}
			// Whatever value was loaded, guidance ends as -1 in memory, but only the branch above
			// persists that value.
			guidance = -1; 	//新手引导临时位置 指定为战斗状态
		}
}
