/*
 * Spawns bullets on the camera-following layer at a fixed offset from the player's car rather than
 * at the launch point. A player at (10, 2) with the default offset gives (16, 17).
 */
using UnityEngine;

public class WeaponOfScreen : WeaponBase {
	[TooltipAttribute("相对于目标汽车的偏移")]
	public Vector2 OffsetWithPlayer=new Vector2(6,15);

	protected override void CreateBullet(Vector3 LimitDir)
	{
		if(BulletObj == null)
		{
			return;
		}		
		BulletStorageCount --;
		
		GameObject tempBullet = CInstance<PrefabRetrieveManager>.GetInstance().GetGameObject(BulletObj.name);
		if(tempBullet == null)
		{
			tempBullet = Object.Instantiate(BulletObj);
			//随镜头动
			tempBullet.transform.parent = CInstance<BattleFieldManager>.GetInstance().GetFollowCameraLayer();
		}
        BulletOfScreen screen = tempBullet.GetComponent<BulletOfScreen>();

        Transform tran=CInstance<BattleFieldManager>.GetInstance().PlayerCar.transform;
        Vector2 position = new Vector2(tran.position.x, tran.position.y) +OffsetWithPlayer;
        screen.Init(position.x, position.y);
        screen.Attack = Config.Attack;
    }
}
