/*
 * Fills a career statistics panel once, in Start. The back button is wired to close the panel,
 * then seventeen labels in a fixed grid layout are written from the Career found through
 * DataManager, each value turned into text with ToString.
 */
using UnityEngine;

public class Achievement : UIBase
{
    public Achievement()
    {

    }
    void Start()
    {
        UIButton but_close = transform.Find("Pic_AchiFrame/Btn_Fanhui").GetComponent<UIButton>();
        UIEventListener.Get(but_close.gameObject).onClick = CloseUI;
        // All label paths below are relative to this grid, as LineN/ItemM/Lab_Text; Line3 has only
        // an Item1, so rows hold one or two values.
        Transform grid = transform.Find("Pic_AchiFrame/Panel_Achi/UIGrid");
        // Values are read once and nothing in this class rewrites the labels, so they show the
        // career as it stood when Start ran.
        Career career = DataManager.GetInstance().GetCarIdByState().career;
        grid.Find("Line1/Item1/Lab_Text").GetComponent<UILabel>().text = career.AllMileage.ToString();
        grid.Find("Line1/Item2/Lab_Text").GetComponent<UILabel>().text = career.GetChampionCount.ToString();
        grid.Find("Line2/Item1/Lab_Text").GetComponent<UILabel>().text = career.ArenaMileage.ToString();
        grid.Find("Line2/Item2/Lab_Text").GetComponent<UILabel>().text = career.MaxSeasonRank.ToString();
        grid.Find("Line3/Item1/Lab_Text").GetComponent<UILabel>().text = career.PropMileage.ToString();
        grid.Find("Line4/Item1/Lab_Text").GetComponent<UILabel>().text = career.ArenaHighIntegral.ToString();
        grid.Find("Line4/Item2/Lab_Text").GetComponent<UILabel>().text = career.ArenaCount.ToString();
        grid.Find("Line5/Item1/Lab_Text").GetComponent<UILabel>().text = career.SinglePropHighScore.ToString();
        grid.Find("Line5/Item2/Lab_Text").GetComponent<UILabel>().text = career.ArenaChampionCount.ToString();
        grid.Find("Line6/Item1/Lab_Text").GetComponent<UILabel>().text = career.PassStar.ToString();
        grid.Find("Line6/Item2/Lab_Text").GetComponent<UILabel>().text = career.PropCount.ToString();
        grid.Find("Line7/Item1/Lab_Text").GetComponent<UILabel>().text = career.GetDollars.ToString();
        grid.Find("Line7/Item2/Lab_Text").GetComponent<UILabel>().text = career.UsePropCount.ToString();
        grid.Find("Line8/Item1/Lab_Text").GetComponent<UILabel>().text = career.ChangeDressCount.ToString();
        grid.Find("Line8/Item2/Lab_Text").GetComponent<UILabel>().text = career.PropChampionCount.ToString();
        grid.Find("Line9/Item1/Lab_Text").GetComponent<UILabel>().text = career.ChangeColorCount.ToString();
        grid.Find("Line9/Item2/Lab_Text").GetComponent<UILabel>().text = career.DamageCount.ToString();
    }

    /// <summary>
    /// Click handler for the back button; the clicked object is not used.
    /// </summary>
    private void CloseUI(GameObject go)
    {
        Close();
    }



}
