/*
 * Swaps the player's car for the trial car and role when picked up. The old car is removed, a new
 * BattleConfig is built from the trial data, and the car prefab loaded from its CarImg path is
 * placed where the old car stood. The rest of the setup waits for CarBase.Init to call back.
 * Building the BattleConfig also registers it with BattleFieldManager and passes its bonuses to
 * ItemManager.
 */
using Spine.Unity;
using UnityEngine;

public class ItemTransition : ItemBase
{
    protected override void ItemFeature(CarBase car)
    {
        Debug.Log("ChangeCarAndRold");
        GameTools.IsTestCar = true;
        var carParent = CInstance<BattleFieldManager>.GetInstance().RobotControl.transform;

        CarBase PreCarBase = CInstance<BattleFieldManager>.GetInstance().PlayerCar;
        // The position is read before DestroyForce so the new car starts where the old one was.
        Vector3 carPos = PreCarBase.transform.position;
        PreCarBase.DestroyForce();
      
        BaseData cardata = GameData.GetInstance().NewCarData.GetTryData(false);
        BaseData roleData = GameData.GetInstance().NewRoleData.GetTryData(false);

        BattleConfig _battletConfig = new BattleConfig(cardata, roleData);

        string targetCarPath = _battletConfig.PlayerConfig.CarImg;
        var carPref = AssetTool.LoadByPath(targetCarPath);
        GameObject carObj = GameObject.Instantiate(carPref) as GameObject;
        carObj.transform.parent = carParent;
        carObj.transform.position = carPos;

        BattleConfig battledata = _battletConfig;
        CarBase TempCar = carObj.GetComponentInChildren<CarBase>();
        // These steps run inside the callback, after Init has finished; the base pickup effect
        // comes last so it attaches to the new car rather than the removed one.
        TempCar.Init(battledata.PlayerConfig, DefineEnum.CarControlType.Player, () =>
        {
            TempCar.GetBodyControl().SetColor(cardata.color);
            TempCar.SetToPayer();
            TempCar.AddDamperToAllWhells(battledata.PlayerConfig.SpringDamper);
            TempCar.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _InitZorder(carObj);

            CInstance<BattleSkillManager>.GetInstance().AddSkill(battledata.PlayerConfig.startWithItem, 1);
            // The camera is pointed at the new car before the car is revived and its move type is
            // switched.
            MainCameraControl mcc = CInstance<BattleFieldManager>.GetInstance().MainCamera;
            mcc.PlayerCarObj = TempCar.gameObject;
            TempCar.Renascence();
            TempCar.ChangeMoveType(true);
            base.ItemFeature(TempCar);
        });
    }

    /// <summary>
    /// Adds the player sort offset to every sprite and Spine renderer under the car, keeping their
    /// order relative to each other.
    /// </summary>
    static void _InitZorder(GameObject player)
    {
        SpriteRenderer[] childrenRenderers = player.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < childrenRenderers.Length; i++)
        {
            childrenRenderers[i].sortingOrder = (int)DefineEnum.DisplayZorder.Player + childrenRenderers[i].sortingOrder;
        }

        SkeletonAnimation[] childrenSkeletonAnims = player.GetComponentsInChildren<SkeletonAnimation>();
        for (int i = 0; i < childrenSkeletonAnims.Length; i++)
        {
            Renderer r = childrenSkeletonAnims[i].GetComponent<Renderer>();
            r.sortingOrder = (int)DefineEnum.DisplayZorder.Player + r.sortingOrder;

        }
    }
}
