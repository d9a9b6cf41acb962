/*
 * End-of-game panel. On Start it shows the player's role and car images, then wires an exit button
 * and a play-again button. Both buttons hide the panel first and call GetPersonal with 6. When the
 * callback gets id 3 the action runs at once; otherwise OpenRoldOrCarGif is shown and the action
 * runs from its callback. Play-again queues the AgainLevel game state, exit queues the exit-fight
 * state with a small JSON payload, and both pass false to ChangeMusicState.
 */
using UnityEngine;
using LitJson;

public class GameFinal : UIBase
{
    public UISprite Role;
    public SpriteRenderer CarRender;
    void SetCarAndRole()
    {
        int CarId = BattleFieldManager.GetInstance().battleConfig.PlayerConfig.CarID;
        int RoleId = BattleFieldManager.GetInstance().battleConfig.PlayerConfig.RoleID;
        // The role sprite name and the car image path come from the role and car tables, keyed by
        // the IDs in the battle config's player settings. The car texture is loaded from a path
        // under Image/ and turned into a Sprite for the renderer.
        Role.spriteName = LocalData.GetValue("role", RoleId.ToString(), "cbRoleImg");
        string _mainImgName2D = "Image/" + LocalData.GetValue("car", CarId.ToString(), "mainImg");
        Texture2D _mainImgTexture = AssetTool.LoadByPath(_mainImgName2D) as Texture2D;
        CarRender.sprite = GameTools.GetSprite(_mainImgTexture);
    }
    // Use this for initialization
    void Start()
    {
        SetCarAndRole();
        //退出按钮
        GameObject btnExit = transform.Find("ExitButton").gameObject;
        EventTriggerListener.Get(btnExit).onClick = Ok_Button;

        //再来一局
        GameObject btnAGain = transform.Find("AagainButton").gameObject;
        EventTriggerListener.Get(btnAGain).onClick = again_Button;


        int carId = DataManager.GetInstance().GetCarIdByState().CarId;
        CarSeverData _CarSeverData = DataManager.GetInstance().read.GetCarSeverDataByID(carId);
        Sprite[] tempSprite = UnityEngine.Resources.LoadAll<Sprite>("Atlases/Main/CarSprite2D");
        for (int j = 0; j < tempSprite.Length; j++)
        {
            if (tempSprite[j].name == _CarSeverData.imgName)
            {
                break;
            }
        }
    }
    private void again_Button(GameObject go)
    {
        gameObject.SetActive(false);
        GameManager.GetInstance().GetPersonal(6, (id) =>
        {
            if (id == 3)
            {
                Agagin();
            }
            else
            {
                GameManager.GetInstance().OpenRoldOrCarGif(() => { Agagin(); });

            }
        });
    }
    private void Agagin()
    {
        GameManager.GetInstance().AddGameState(GameState.AgainLevel);
        BattleFieldManager.GetInstance().ChangeMusicState(false);

    }
    private void Ok_Button(GameObject go)
    {
        gameObject.SetActive(false);
        GameManager.GetInstance().GetPersonal(6, (id) =>
        {
            if (id == 3)
            {
                Back();
            }
            else
            {
                GameManager.GetInstance().OpenRoldOrCarGif(() => { Back(); });

            }
        });
    }
    private void Back()
    {
        // Both flags are set before SDKExitLevel runs and before the exit state is queued, so
        // whatever handles that state reads them already updated.
        GameTools.IsChooseLevel = true;
        JsonData _UploadData = new JsonData();
        _UploadData["name"] = "None";
        GameTools.IsGoToMainUI = false;
        GameManager.GetInstance().SDKExitLevel();
        GameManager.GetInstance().AddGameState(GameState.EGameStateExitFight, _UploadData);
        BattleFieldManager.GetInstance().ChangeMusicState(false);

    }
}
