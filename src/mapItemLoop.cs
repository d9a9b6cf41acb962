/*
 * Fills one map list entry from a MapData. The entry is named and tagged with the map id, and
 * shows either a lock with an unlock hint or the map's win condition.
 */
using UnityEngine;

public class mapItemLoop : MonoBehaviour {

    public mapItemLoop(){}

    public void SetMapItemConfig(MapData mapData, int state)
    {
        gameObject.SetUserData(mapData.id);
        gameObject.name = mapData.id + "";
        transform.Find("Pic_Map1").GetComponent<UISprite>().spriteName = mapData.smallImg;
        transform.Find("BestFrame/Lab_goal").GetComponent<UILabel>().text = mapData.hint;
        // A state of 0 means locked. The hint names the map with the id one lower, so a locked map
        // 5 names map 4.
        if (state == 0)
        {
            transform.Find("Pic_name/Lab_name").GetComponent<UILabel>().text = mapData.name;
            transform.Find("Pic_Lock").gameObject.SetActive(true);
            transform.Find("BestFrame/Lab_prompt").GetComponent<UILabel>().text = "成功挑战" + CInstance<DataManager>.GetInstance().read.GetMapDataById(mapData.id - 1).name + "后解锁";
        }
        else
        {
            transform.Find("Pic_name/Lab_name").GetComponent<UILabel>().text = mapData.name;
            transform.Find("BestFrame/Lab_prompt").GetComponent<UILabel>().text = mapData.winCondition;
            transform.Find("Pic_Lock").gameObject.SetActive(false);
        }
    }
}
