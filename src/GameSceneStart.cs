/*
 * Builds the battle scene after Awake registers this object with BattleFieldManager. Begin finds
 * the layer children, checks the player config chain and creates the player car, whose finish
 * callback then starts the robots, background, task data, UI, camera and terrain in that order.
 * ChangePlayer replaces the live car with one built from the try data, placed at the old car's
 * position. Both car paths share the same setup: body color, player flag, wheel dampers, sorting
 * offset, starting item and camera target.
 */
using UnityEngine;
using Spine.Unity;


public class GameSceneStart : MonoBehaviour {

    private MainCameraControl MainCameraCtr;

    Transform PlayerLayer;
    Transform TerrainLayer;
    Transform BackGroundLayer;
    Transform MainCameraEffectLayer;

    GameObject GunsightInstance;

    private void Awake()
    {
        BattleFieldManager.GetInstance().battleEnterActivity = this;
    }
    // Use this for initialization
    public void Begin () {
        Debug.Log("gamescenestart Begin   " + Time.time);
        // Takes the battle UI from the game manager's main UI only when none is set and a game
        // manager exists.
        if (BattleFieldManager.GetInstance().MainUI == null)
        {
            if (GameManager.GetInstance())
                BattleFieldManager.GetInstance().MainUI = GameManager.GetInstance().uiMain.GetComponentInChildren<UIBattleFieldMain>();

        }
        // These children must exist under these names; PlayerLayer is the parent of every car
        // created here.
        PlayerLayer = this.transform.FindChild("PlayerLayer");
        TerrainLayer = this.transform.FindChild("TerrainLayer");
        BackGroundLayer = this.transform.FindChild("BackGroundLayer");


        if(BattleFieldManager.GetInstance() == null)
        {
            return;
        }
        // A missing link in the config chain or a null car image path stops Begin before anything
        // is created.
        if(BattleFieldManager.GetInstance().battleConfig == null)
        {
            return;
        }
        if(BattleFieldManager.GetInstance().battleConfig.PlayerConfig == null)
        {
            return;
        }

        if(BattleFieldManager.GetInstance().battleConfig.PlayerConfig.CarImg == null)
        {
            return;
        }


        _createPlayerCar(()=> {
            Debug.Log("finish--");
            PlayerLayer.gameObject.AddComponent<RobotCreate>().Init();

            BattleFieldManager.GetInstance().CreateBackGround(BackGroundLayer);


            // Task data plays effects unless the game mode is none.
            bool effectOn = true;
            if (BattleFieldManager.GetInstance().GetGameMode() == GameMode.none)
            {
                effectOn = false;
            }
            GameData.GetInstance().TaskData.BeginPlay(effectOn);

            
                BattleFieldManager.GetInstance().MainUI.UIStart();
          
            BattleFieldManager.GetInstance().MainCamera.Begin();

            
            BattleFieldManager.GetInstance().TerrainCreateCtrl.Begin();

        });

    }

    void _createPlayerCar(System.Action finish = null)
    {
   

        Debug.Log("ChangePlayer");
        BattleConfig battledata = BattleFieldManager.GetInstance().battleConfig;

        string CarPath = battledata.PlayerConfig.CarImg;

        // Loads the car by path within this call, while ChangePlayer loads asynchronously.
        Object obj = AssetTool.LoadByPath(CarPath);
        GameObject carObj = Instantiate(obj) as GameObject;
        carObj.transform.parent = PlayerLayer;
        CarBase TempCar = carObj.GetComponentInChildren<CarBase>();

        TempCar.Init(battledata.PlayerConfig, DefineEnum.CarControlType.Player, () => {
            Debug.Log("finish-===");
            int color = GameData.GetInstance().NewCarData.GetOnPlayData().color;
            TempCar.GetBodyControl().SetColor(color);
            TempCar.SetToPayer();
            TempCar.AddDamperToAllWhells(battledata.PlayerConfig.SpringDamper);


            // Placed at local (0, 6.5, -1) in PlayerLayer with no rotation.
            TempCar.transform.localPosition = new Vector3(0, 6.5f, -1);
            TempCar.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _InitZorder(carObj);
            //道具
            
            BattleSkillManager.GetInstance().AddSkill(battledata.PlayerConfig.startWithItem, 1); 
            
            
            MainCameraCtr = GetComponentInChildren<MainCameraControl>();
            MainCameraCtr.PlayerCarObj = TempCar.gameObject;


            // finish runs inside the car's Init callback, so the scene steps in Begin wait for the
            // car's setup.
            if (finish != null)
                finish();
        });


    }

    public void ChangePlayer()
    {
        Debug.Log("ChangePlayer");
        // Scene ids below 203 keep the current car.
        if(CInstance<DataManager>.GetInstance().SceneID < 203)
            return;
        CarBase oldCar = BattleFieldManager.GetInstance().PlayerCar;
        // The old car's world position is cached before the car is destroyed, so the new car
        // appears in the same place.
        Vector3 posCache = oldCar.transform.position;
        oldCar.DestroyForce();


        BaseData carData = GameData.GetInstance().NewCarData.GetTryData(false);
        BaseData roleData = GameData.GetInstance().NewRoleData.GetTryData(false);
        BattleConfig battledata = new BattleConfig(carData, roleData);

        string CarPath = battledata.PlayerConfig.CarImg;
        AssetTool.Instance.LoadAsync(CarPath, (go) =>
        {
            GameObject obj = (go as GameObject);

            GameObject carObj = Instantiate(obj);
            carObj.transform.parent = PlayerLayer;
            carObj.transform.position = posCache;

            CarBase TempCar = carObj.GetComponentInChildren<CarBase>();

            // Init gets no callback here, so the setup below runs straight after Init returns.
            TempCar.Init(battledata.PlayerConfig, DefineEnum.CarControlType.Player, null);
            int color = GameData.GetInstance().NewCarData.GetOnPlayData().color;
            TempCar.GetBodyControl().SetColor(color);
            TempCar.SetToPayer();
            TempCar.AddDamperToAllWhells(battledata.PlayerConfig.SpringDamper);
            TempCar.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _InitZorder(carObj);
            //道具
            
            BattleSkillManager.GetInstance().AddSkill(battledata.PlayerConfig.startWithItem, 1);
            
            MainCameraCtr = GetComponentInChildren<MainCameraControl>();
            MainCameraCtr.PlayerCarObj = TempCar.gameObject;
            // Revives the new car and switches its move type, steps the first car in Begin does
            // not take.
            TempCar.Renascence();

            TempCar.ChangeMoveType(true);
        });
       
    }
    void _InitZorder(GameObject player)
    {
        SpriteRenderer[] sprts= player.GetComponentsInChildren<SpriteRenderer>();
        for(int i = 0; i<sprts.Length;i++)
        {
            // Adds the Player z-order to each renderer's own order, so parts keep their relative
            // order; a part at 3 ends at Player + 3. Each call adds the offset again, so this runs
            // once per new car.
            sprts[i].sortingOrder = (int)DefineEnum.DisplayZorder.Player + sprts[i].sortingOrder;
        }

        SkeletonAnimation[] skelanm = player.GetComponentsInChildren<SkeletonAnimation>();
        for (int i = 0; i < skelanm.Length; i++)
        {
            Renderer rend = skelanm[i].GetComponent<Renderer>();
            rend.sortingOrder = (int)DefineEnum.DisplayZorder.Player + rend.sortingOrder;
        }
    }
}
