/*
 * A bullet pickup that flies a copy of its sprite across the UI and tops up the car's weapons when
 * the flight ends.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 子弹
/// </summary>
public class ItemBullet : ItemBase
{
    /// <summary>
    /// 加多颗子弹
    /// </summary>
	public float Content;
	private float famat;
    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        //子弹UI飞动效果
        GameObject bulletSpr = new GameObject("bulletSprite");
        // The copy is parented under the main UI, placed over the item's screen position, and
        // given the UI layer and a high sort order so it draws above the interface.
        bulletSpr.transform.parent = CInstance<GameManager>.GetInstance().uiMain.transform;
        SpriteRenderer sr = bulletSpr.AddComponent<SpriteRenderer>();
        sr.sortingOrder = 120;
        sr.sprite = transform.GetComponentInChildren<SpriteRenderer>().sprite;
        bulletSpr.layer = LayerMask.NameToLayer("UI");
        bulletSpr.transform.localScale = Vector3.one*35;
        Vector3 screenPos = CInstance<BattleFieldManager>.GetInstance().MainCamera.SelfCamera.WorldToScreenPoint(transform.position);
        screenPos.z = 0;
        Vector3 curTarget = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
        bulletSpr.transform.position = curTarget;
        // Each weapon gets Content bullets only when the 0.4 s move finishes; the sprite then
        // shrinks and is destroyed after 0.35 s.
        bulletSpr.transform.DOLocalMove(new Vector2(-116f, -242.6f), 0.4f).OnComplete(delegate()
        {
			Destroy(bulletSpr.gameObject, .35f);
            bulletSpr.transform.DOScale(0, .35f);
            var weapons = car.GetWeapons();
            for (int i = 0; i < weapons.Count; i++)
            {
                weapons[i].AddBulletStorage(Content,true);
            }

        }); 
    }
}
