/*
 * Loads the game's static tables from JSON resources into dictionaries keyed by int and serves
 * lookups over them. ReadLocalFile must run before any getter. It fills cars, mountings, mounting
 * upgrade costs, items and maps, fires the static SetEvent, then fills names, tutorial talks, shop
 * entries, bosses grouped by map, and day rewards. Each table's string keys are parsed to ints,
 * and each value is built by a private parser that reads fields by name and splits compound
 * strings on ':', ';' or a single quote. Most public getters return null for an unknown id, and
 * the classes after ReadCar are the plain records those parsers fill.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Globalization;

public class ReadCar
{
		/// <summary>
		/// Static hook called by ReadLocalFile once maps are loaded, so handlers can already read
		/// CarDataDict through MapDict. The name, talk, shop, boss and day reward tables are still
		/// empty at that moment.
		/// </summary>
		public delegate void SetMapStarDatas ();

		public static SetMapStarDatas SetEvent;

		public Dictionary<int, CarSeverData> CarDataDict = new Dictionary<int, CarSeverData> ();

		public Dictionary<int, Mountig> MountingDict = new Dictionary<int, Mountig> ();

		public Dictionary<int, MoutigUpCost> MountingCostDict = new Dictionary<int, MoutigUpCost> ();

		public Dictionary<int, ItemData> ItemDict = new Dictionary<int, ItemData> ();

		public Dictionary<int, MapData> MapDict = new Dictionary<int, MapData> ();

		/// <summary>
		/// Name fragments for GetName, stored as ItemData, with name holding frontName and img
		/// holding backName.
		/// </summary>
		public Dictionary<int, ItemData> nameDict = new Dictionary<int, ItemData> ();

		public Dictionary<int, Talk> talkDict = new Dictionary<int, Talk> ();

		public Dictionary<int, ShopData> shopDict = new Dictionary<int, ShopData> ();

		/// <summary>
		/// Bosses are grouped by the MapID field inside each row rather than by the JSON key, and
		/// each list keeps rows in the order Keys yields them.
		/// </summary>
		public Dictionary<int, List<MapBossData>> mapBossDict = new Dictionary<int, List<MapBossData>> ();

		public Dictionary<int, DayReward> dayRewardDict = new Dictionary<int, DayReward> ();

		public ReadCar ()
		{
		}

		/// <summary>
		/// The dictionaries are never cleared and filled with Add, so a second call throws
		/// ArgumentException on the first repeated id, as does a repeated id within one table.
		/// </summary>
		public void ReadLocalFile ()
		{
				LitJson.JsonData jCarData = LsTools.GetJsonByPath ("Data/Car");

				foreach (string str in jCarData.Keys) {

						// The parsed key is also passed to GetData as carID. A non-numeric key
						// makes int.Parse throw, which stops the load and leaves every later table
						// empty.
						CarDataDict.Add (int.Parse (str), GetData (jCarData [str], int.Parse (str)));
				}

				LitJson.JsonData jMountingData = LsTools.GetJsonByPath ("Data/Mounting");
				
				foreach (string str in jMountingData.Keys) {
						MountingDict.Add (int.Parse (str), GetMounting (jMountingData [str]));
				}

				LitJson.JsonData jCoseData = LsTools.GetJsonByPath ("Data/MountingLvUpCost");
				
				foreach (string str in jCoseData.Keys) {
						MountingCostDict.Add (int.Parse (str), GetMoutigCose (jCoseData [str]));
				}

				LitJson.JsonData jItemData = LsTools.GetJsonByPath ("Data/Item");

				foreach (string str in jItemData.Keys) {
					ItemDict.Add (int.Parse (str), GetItemByJson (int.Parse (str), jItemData [str]));	
				}
				
				LitJson.JsonData jMapData = LsTools.GetJsonByPath ("Data/Map");
				foreach (string str in jMapData.Keys) {
					MapDict.Add (int.Parse (str), GetMapByJson (int.Parse (str), jMapData [str]));
				}
				// Firing here, between maps and names, means handlers see only the five tables
				// loaded so far.
				if (SetEvent != null) {
						SetEvent ();
				}

				LitJson.JsonData jNameData = LsTools.GetJsonByPath ("Data/Name");

				foreach (string str in jNameData.Keys) {

						nameDict.Add (int.Parse (str), GetNameByJson (jNameData [str]));
				}

				LitJson.JsonData TalkData = LsTools.GetJsonByPath ("Data/NewPlayer");

				foreach (string str in TalkData.Keys) {
						talkDict.Add (int.Parse (str), GetTalkByJson (int.Parse (str), TalkData [str]));
				}

		 		LitJson.JsonData shopData = LsTools.GetJsonByPath ("Data/Shop");
		 		foreach (string str in shopData.Keys) {
						// Shops are keyed by the shopId inside each entry, not by the JSON key, so
						// two entries sharing a shopId make Add throw.
						ShopData sd = GetShopByJson (shopData [str]);
						shopDict.Add (sd.shopID, sd);	
				}

				LitJson.JsonData jBossData = LsTools.GetJsonByPath ("Data/Boss");
				foreach (string str in jBossData.Keys) {
						MapBossData bossData = GetBossByJson (jBossData [str]);
						// The first boss seen for a map creates its list, and later bosses for
						// that map are appended to it.
						if (mapBossDict.ContainsKey (bossData.MapID)) {
								mapBossDict [bossData.MapID].Add (bossData);
						} else {
								List<MapBossData> bossDatas = new List<MapBossData> ();
								bossDatas.Add (bossData);
								mapBossDict.Add (bossData.MapID, bossDatas);
						}
				}

				LitJson.JsonData jdayRewardData = LsTools.GetJsonByPath ("Data/DayReward");
				foreach (string key in jdayRewardData.Keys) {
						dayRewardDict.Add (int.Parse (key), GetDayRewardByJson (jdayRewardData [key]));
				}
		}

		/// <summary>
		/// reward has the form 'id:count'; for example, '3:50' gives RewardId 3 and RewardCount 50.
		/// The dayCont key feeds weekOfDay.
		/// </summary>
		private DayReward GetDayRewardByJson (LitJson.JsonData jData)
		{
				DayReward dayReward = new DayReward ();
				dayReward.weekOfDay = int.Parse (jData ["dayCont"].ToString ());
				string reward = jData ["reward"].ToString ();
				string[] rewards = reward.Split (':');
				dayReward.RewardId = int.Parse (rewards [0]);
				dayReward.RewardCount = int.Parse (rewards [1]);
				return dayReward;
		}

		/// <summary>
		/// Linear scan of the values for a matching weekOfDay. It returns the first match in
		/// dictionary enumeration order, or null when none matches.
		/// </summary>
		public DayReward GetDayRewardByDayCount (int count)
		{
				foreach (DayReward dayReward in dayRewardDict.Values) {
						if (count == dayReward.weekOfDay) {
								return dayReward;
						}
				}
				return null;
		}

		/// <summary>
		/// 获取商品信息
		/// </summary>
		private ShopData GetShopByJson (LitJson.JsonData jdata)
		{
				ShopData shopData = new ShopData ();
				shopData.name = jdata ["productName"].ToString ();
				shopData.shopID = int.Parse (jdata ["shopId"].ToString ());
				shopData.productId = int.Parse (jdata ["productId"].ToString ());
				shopData.shopType = int.Parse (jdata ["shopType"].ToString ());
				shopData.englishName = jdata ["englishName"].ToString ();
				// cost has the form 'id:count'. The string is split once for each part.
				shopData.costID = int.Parse (jdata ["cost"].ToString ().Split (':') [0]);
				shopData.costCount = int.Parse (jdata ["cost"].ToString ().Split (':') [1]);
				shopData.recommend = int.Parse (jdata ["recommend"].ToString ());
				shopData.ShopItem = new List<MoutigUpCostValue> ();
				// items holds 'id:count' pairs separated by ';'. For example, '1:10;2:5' yields
				// two entries, (1, 10) and (2, 5). An empty string splits into one empty part, and
				// int.Parse throws on it.
				string[] items = jdata ["items"].ToString ().Split (';');
				for (int i = 0; i < items.Length; i++) {
						MoutigUpCostValue mucv = new MoutigUpCostValue ();
						mucv.costID = int.Parse (items [i].ToString ().Split (':') [0]);
						mucv.costCount = int.Parse (items [i].ToString ().Split (':') [1]);
						shopData.ShopItem.Add (mucv);
				}
				// The msg key feeds both img and goodSpriteName.
				shopData.img = jdata ["msg"].ToString ();

				shopData.showmsg = jdata ["showMsg"].ToString ();

				shopData.payCode = jdata ["pay"].ToString ();

				shopData.goodAtlasPath = jdata ["msgWay"].ToString ();
				shopData.goodSpriteName = jdata ["msg"].ToString ();
				// Invariant culture keeps '.' as the decimal separator whatever the device locale
				// is.
				shopData.goodSpriteScan = float.Parse (jdata ["proportion"].ToString (), CultureInfo.InvariantCulture);

				shopData.msc = jdata ["msc"].ToString ();

				return shopData;
		}

		public ShopData GetShopByID (int id)
		{
				if (shopDict.ContainsKey (id)) {
						return shopDict [id];
				}
				return null;
		}

		/// <summary>
		/// When the Boss table has no rows for this id, a one-entry list is built from the map's
		/// bossName and bossPrefabPath on every call, leaving BossID, MapID and Point unset. If
		/// neither table knows the id, an error is logged and null is returned.
		/// </summary>
		public List<MapBossData> GetMapBossDataByID (int ID)
		{
				if (mapBossDict.ContainsKey (ID)) {  
						return mapBossDict [ID]; 
				} else if (MapDict.ContainsKey (ID)) {
						MapBossData mapBossData = new MapBossData ();
						mapBossData.Name = MapDict [ID].bossName;
						mapBossData.Path = MapDict [ID].bossPrefabPath;
						List<MapBossData> mapBossDatas = new List<MapBossData> ();
						mapBossDatas.Add (mapBossData);
						return mapBossDatas;
				} else {
						Debug.LogError ("Not Find MapBossData  ID === " + ID);
						return null;
				}
		}

		private MapBossData GetBossByJson (LitJson.JsonData data)
		{
				MapBossData mapBossData = new MapBossData ();
				mapBossData.BossID = int.Parse (data ["BossID"].ToString ());
				mapBossData.MapID = int.Parse (data ["MapID"].ToString ());
				mapBossData.Name = data ["name"].ToString ();
				mapBossData.Path = data ["sideImg"].ToString ();
				mapBossData.Point = int.Parse (data ["point"].ToString ());
				return mapBossData;

		}

		/// <summary>
		/// 获取聊天对象
		/// </summary>
		public Talk GetTalkByID (int id)
		{
				if (talkDict.ContainsKey (id)) {
						return talkDict [id];
				} else {
						Debug.LogError ("Not Find Talk ID == " + id);
						return talkDict [id];
				}
		}

		/// <summary>
		/// 聊天对象
		/// </summary>
		private Talk GetTalkByJson (int id, LitJson.JsonData data)
		{
				Talk talk = new Talk ();
				talk.talkID = id;
				talk.UIimg = data ["UIImg"].ToString ();
				talk.isButton = int.Parse (data ["ButtonType"].ToString ());
				talk.direction = data ["ArrowsToward"].ToString ();
				// ArrowsXY and FrameXY hold integer pairs in the form 'x;y'. For example,
				// '120;-40' gives Vector2(120, -40).
				talk.arrows = new Vector2 (int.Parse (data ["ArrowsXY"].ToString ().Split (';') [0]), int.Parse (data ["ArrowsXY"].ToString ().Split (';') [1]));
				talk.frame = new Vector2 (int.Parse (data ["FrameXY"].ToString ().Split (';') [0]), int.Parse (data ["FrameXY"].ToString ().Split (';') [1]));
				talk.npcToward = data ["NPCToward"].ToString ();
				talk.npcAni = data ["NPCAnimation"].ToString ();
				talk.info = data ["String"].ToString ();
				return talk;
		}

		/// <summary>
		/// Name rows reuse ItemData: frontName goes to name and backName to img, while ItemId and
		/// type stay at their defaults.
		/// </summary>
		private ItemData GetNameByJson (LitJson.JsonData data)
		{
				ItemData itemData = new ItemData ();  
				itemData.name = data ["frontName"].ToString ();  
				itemData.img = data ["backName"].ToString ();  
				return itemData;
		}

		/// <summary>
		/// 取名用数据
		/// </summary>
		public ItemData GetNameByID (int id)
		{
				if (nameDict.ContainsKey (id)) {
						return nameDict [id];
				}
				return null;
		}

		/// <summary>
		/// Joins a front part and a back part, each taken from an independently drawn name id, with
		/// a four-digit number. Integer Random.Range excludes its maximum, so ids are drawn from 1
		/// to Count-1. This assumes name ids are contiguous from 1; any id missing there makes
		/// GetNameByID return null, and reading .name throws.
		/// </summary>
		public string GetName ()
		{
				string name = GetNameByID (UnityEngine.Random.Range (1, nameDict.Count)).name;
				string img = GetNameByID (UnityEngine.Random.Range (1, nameDict.Count)).img;
				// Range(1, 9999) yields 1 to 9998, and D4 pads to four digits, so 42 becomes
				// '0042'.
				string count = string.Format ("{0:D4}", UnityEngine.Random.Range (1, 9999));
				return name + img + count;
		}

		public MapData GetMapDataById (int id)
		{
				if (MapDict.ContainsKey (id)) {
						return MapDict [id];
				}
				return null;
		}
		
		private MapData GetMapByJson (int id, LitJson.JsonData data)
		{
				MapData mapData = new MapData ();
				mapData.id = id;
				mapData.name = data ["name"].ToString ();
				mapData.type = int.Parse (data ["type"].ToString ());
				mapData.unlock = int.Parse (data ["unlock"].ToString ());
				mapData.winCondition = data ["winCondition"].ToString ();
				mapData.hint = data ["hint"].ToString ();
				mapData.bossName = data ["bossName"].ToString ();
				mapData.backImg = data ["backImg"].ToString ();
				mapData.roadImg = data ["roadImg"].ToString ();
				mapData.smallImg = data ["smallImg"].ToString ();
				mapData.weatherImg = data ["weatherImg"].ToString ();
				mapData.backgroundroll = data ["backgroundroll"].ToString ();
				mapData.bossDistance = float.Parse (data ["bossDistance"].ToString (), CultureInfo.InvariantCulture);
				mapData.bossPrefabPath = data ["bossImg"].ToString ();
				mapData.backgroundMusicPath = data ["backMusic"].ToString ();
				// unlockStar is kept twice: as the raw string here and, through GetInt, as
				// lockStarNum.
				mapData.unlockNeedStar = data["unlockStar"].ToString();
				// The require and num fields go through GetInt, so an empty value becomes -1
				// instead of throwing.
				mapData.requireType1 = GetInt(data["require1"].ToString());
				mapData.requireTypeNum1 = GetInt(data["num1"].ToString());
				mapData.requireType2 = GetInt(data["require2"].ToString());
				mapData.requireTypeNum2 = GetInt(data["num2"].ToString());
				mapData.requireType3 = GetInt(data["require3"].ToString());
				mapData.requireTypeNum3 = GetInt(data["num3"].ToString());
				mapData.lockStarNum = GetInt(data["unlockStar"].ToString());
				// reward has the form 'id:count', split into rewardGoodId and rewardGoodNum.
				string reward = data["reward"].ToString();
				string[] rewards = reward.Split(':');
				mapData.rewardGoodId = int.Parse(rewards[0]);
				mapData.rewardGoodNum = int.Parse(rewards[1]);
				return mapData;
		}

		/// <summary>
		/// Null or empty text maps to -1. Any other text must be a valid int, or int.Parse throws.
		/// </summary>
		private int GetInt(string text) {
				if (string.IsNullOrEmpty(text)) {  //不存在
						return -1;
				}
				return int.Parse (text);
		}

		private ItemData GetItemByJson (int id, LitJson.JsonData data)
		{
				ItemData itemData = new ItemData ();
				itemData.ItemId = id;
				itemData.name = data ["name"].ToString ();
				itemData.img = data ["img"].ToString ();
				itemData.type = int.Parse (data ["type"].ToString ());
				return itemData;
		}

		/// <summary>
		/// 获取物品数据
		/// </summary>
		public ItemData GetItemById (int id)
		{
				if (ItemDict.ContainsKey (id)) {
						return ItemDict [id];
				}
				return null;
		}

		public MoutigUpCost GetMoutigCoseByID (int id)
		{
				if (MountingCostDict.ContainsKey (id)) {
						return MountingCostDict [id];
				} else {
						Debug.LogError ("Not Find CoseByID == " + id);
						return MountingCostDict [id];
				}
		}

		/// <summary>
		/// Reads exactly six levels, LV0 to LV5 and attrbute0 to attrbute5, so CoseValue[i] holds
		/// level i. LVi has the form 'costId:count', and attrbutei has the form 'name:value'; for
		/// example, 'atk:1.5' gives attName 'atk' and attValue 1.5.
		/// </summary>
		private MoutigUpCost GetMoutigCose (LitJson.JsonData data)
		{
				MoutigUpCost moutigCose = new MoutigUpCost ();
				moutigCose.name = data ["name"].ToString (); 
				moutigCose.CoseValue = new List<MoutigUpCostValue> ();
				for (int i=0; i<6; i++) {
						MoutigUpCostValue mValue = new MoutigUpCostValue ();
						string LV = data ["LV" + i].ToString ();
						mValue.costID = int.Parse (LV.Split (':') [0]);
						mValue.costCount = int.Parse (LV.Split (':') [1]);
						string attrbute = data ["attrbute" + i].ToString ();
						mValue.attName = attrbute.Split (':') [0];
						mValue.attValue = float.Parse (attrbute.Split (':') [1], CultureInfo.InvariantCulture);
						moutigCose.CoseValue.Add (mValue);

				}
				return moutigCose;
		}

		public CarSeverData GetCarSeverDataByID (int id)
		{
				if (CarDataDict.ContainsKey (id)) {
						return CarDataDict [id];
				}
				return null;
		}

		public Mountig GetMountingById (int Id)
		{
				if (MountingDict.ContainsKey (Id)) {
						return MountingDict [Id];
				}
				return null;
		}

		private Mountig GetMounting (LitJson.JsonData json)
		{
				Mountig mountig = new Mountig ();
				mountig.name = json ["name"].ToString ();
				mountig.type = int.Parse (json ["type"].ToString ());
				mountig.isShow = int.Parse (json ["isShow"].ToString ());
				mountig.CDTime = float.Parse (json ["CDTime"].ToString (), CultureInfo.InvariantCulture);
				mountig.ammunition = int.Parse (json ["ammunition"].ToString ());
				mountig.buyText = json ["buytext"].ToString ();
				mountig.star = int.Parse (json ["star"].ToString ());
				mountig.buy = int.Parse (json ["buy"].ToString ());
				mountig.buyType = int.Parse (json ["buytype"].ToString ());
				mountig.attackFrequency = float.Parse (json ["attackFrequency"].ToString (), CultureInfo.InvariantCulture);
				mountig.img = json ["img"].ToString ();
				mountig.describe = json ["describe"].ToString ();
				mountig.OnceCount = int.Parse (json ["onceCount"].ToString ());
				mountig.prefabPath = json ["battleImg"].ToString ();
				return mountig;
		}

		/// <summary>
		/// carid is the already parsed JSON key. The fields naem and driveTyep keep the spellings
		/// declared in CarSeverData.
		/// </summary>
		private CarSeverData GetData (LitJson.JsonData json, int carid)
		{
				CarSeverData car = new CarSeverData ();
				car.carID = carid;
				car.naem = json ["name"].ToString ();
				car.type = json ["type"].ToString ();

				//行驶类型（平衡，进取，保守）
				car.driveTyep = json ["driveType"].ToString ();
				car.buyText = json ["buytext"].ToString ();
				car.buy = int.Parse (json ["buy"].ToString ());
				car.buyType = int.Parse (json ["buytype"].ToString ());
				car.mainImg = json ["mainImg"].ToString ();
				car.sideImg = json ["sideImg"].ToString ();
				car.imgName = json ["bodyImg"].ToString ();
				car.initMounting = new List<int> ();
				string initMounting = json ["initMounting"].ToString ();

				// initMounting is a list of ids separated by ':'. For example, '3:7' gives [3, 7]
				// in that order.
				string[] stringMounting = initMounting.Split (':');
				for (int i=0; i<stringMounting.Length; i++) {
						car.initMounting.Add (int.Parse (stringMounting [i]));
				}

				// Each position string holds two points separated by a single quote, each point in
				// the form 'x:y'. For example, "1.5:-2'3:0.5" gives (1.5, -2, 0) and (3, 0.5, 0).
				// Only x and y are read, and z is always 0.
				string position1XY = json ["DaodanXY"].ToString ();
				string[] position12 = position1XY.Split ('\'');
				string[] sp1 = position12 [0].Split (':');
				string[] sp2 = position12 [1].Split (':');
				car.tataPosition1 = new Vector3 (float.Parse (sp1 [0], CultureInfo.InvariantCulture), float.Parse (sp1 [1], CultureInfo.InvariantCulture), 0);
				car.tataPosition2 = new Vector3 (float.Parse (sp2 [0], CultureInfo.InvariantCulture), float.Parse (sp2 [1], CultureInfo.InvariantCulture), 0);

				string position2XY = json ["ZhadanXY"].ToString ();
				string[] position22 = position2XY.Split ('\'');
				string[] sp3 = position22 [0].Split (':');
				string[] sp4 = position22 [1].Split (':');
				car.bombPosition1 = new Vector3 (float.Parse (sp3 [0], CultureInfo.InvariantCulture), float.Parse (sp3 [1], CultureInfo.InvariantCulture), 0);
				car.bombPosition2 = new Vector3 (float.Parse (sp4 [0], CultureInfo.InvariantCulture), float.Parse (sp4 [1], CultureInfo.InvariantCulture), 0);

				string position3XY = json ["ZhadanXY"].ToString ();
				string[] position32 = position3XY.Split ('\'');
				string[] sp5 = position32 [0].Split (':');
				string[] sp6 = position32 [1].Split (':');
				car.missilePosition1 = new Vector3 (float.Parse (sp5 [0], CultureInfo.InvariantCulture), float.Parse (sp5 [1], CultureInfo.InvariantCulture), 0);
				car.missilePosition2 = new Vector3 (float.Parse (sp6 [0], CultureInfo.InvariantCulture), float.Parse (sp6 [1], CultureInfo.InvariantCulture), 0);

				return car;
		}
}

//车的信息
public class CarSeverData
{

		public int carID;

		public string naem;

		public string type;

		public string driveTyep;
		//		宝石获取 0 ;金币获取 1 ;碎片获取 3
		public int buyType;

		public string buyText;

		public int buy;

		public string mainImg;

		public string sideImg;

		public string imgName;

		/// <summary>
		/// Mounting ids parsed from initMounting, in string order.
		/// </summary>
		public List<int> initMounting;

		public Vector3 tataPosition1;//1位置坦克开炮位置
		public Vector3 tataPosition2;//2位置坦克开炮位置
		public Vector3 bombPosition1;//1位置挂炸弹位置
		public Vector3 bombPosition2; //2位置挂炸弹位置
			
		public Vector3 missilePosition1;//1位置挂导弹位置
		public Vector3 missilePosition2; //2位置挂导弹位置

		public CarSeverData ()
		{
		}
}

/// <summary>
/// Filled by GetMounting. weigh, AttName and AttValue are not set there and keep their defaults.
/// </summary>
public class Mountig
{
		public string name;

		public int type;

		public int isShow;

		public string weigh;

		public string AttName;

		public int AttValue;

		//		宝石获取 0 ;金币获取 1 ;碎片获取 3
		public int buyType;

		public int buy;

		public string buyText;

		public string describe;

		public float attackFrequency;

		public float CDTime;

		public int ammunition;

		public int star;

		public string img;

		public int OnceCount;

		public string prefabPath;

		public Mountig ()
		{
		}
}
//地图数据
public class MapData
{
		public string name;

		public int state;//如果状态为1 证明没解锁  如果为0证明已经解锁

		public int id;

		public int type;

		public int unlock; //解锁条件

		public string winCondition;//胜利条件

		public string bossName;

		public string hint;

		public string backImg;

		public string roadImg;

		public string weatherImg;

		public string backgroundroll;

		public string smallImg;

		/// <summary>
		/// GetMapByJson sets neither score nor distance, nor state above, so all three start at 0.
		/// </summary>
		public int score;


		public int distance;

		public float bossDistance;


		public string bossPrefabPath;

		public string backgroundMusicPath;

		public string unlockNeedStar;

		//解锁条件需求类型
		public int requireType1;
		public int requireTypeNum1;

		public int requireType2;
		public int requireTypeNum2;

		public int requireType3;
		public int requireTypeNum3;
		//播放动画需求数量
		public int lockStarNum;
		//关卡胜利奖励物品
		public int rewardGoodId;
		public int rewardGoodNum;
		
}

public class ShopData
{
		public string name;

		public int shopType;

		public int shopID;

		public int productId;

		public string englishName;

		public int costID;

		public int costCount;

		public int recommend;

		/// <summary>
		/// Parsed from the shop row's items string, reusing MoutigUpCostValue for each id and count
		/// pair.
		/// </summary>
		public List<MoutigUpCostValue> ShopItem;

		public string img;//购买资源

		public string payCode;
	
		//图片地址
		public string goodAtlasPath;

		//图片名称
		public string goodSpriteName; 

		//放大倍数
		public float goodSpriteScan;

		public string showmsg;

		public string msc;
		
		public ShopData ()
		{
		}
}

/// <summary>
/// Shared by the Item table and the name table. Item rows fill all four fields, while name rows
/// fill only name and img.
/// </summary>
public class ItemData
{
		public int ItemId;

		public string name;

		public int type;

		public string img;

		public ItemData ()
		{
		}
}

public class DayReward
{
		/// <summary>
		/// Read from the dayCont key; GetDayRewardByDayCount compares the count it is given against
		/// this value.
		/// </summary>
		public int weekOfDay;

		public int RewardId;

		public int RewardCount;
}
