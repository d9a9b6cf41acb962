/*
 * Shows an offer for shop item 300004 with its price and card count, and buys it through
 * GameManager on confirm. Closing or a failed purchase resets time scale and, in battle, unlocks
 * the player's car. Success also adds the item's count to GameData.SuperChangeNum and refreshes
 * the battle or main-menu counter.
 */
using UnityEngine;

public class UILiBao : MonoBehaviour
{
    public GameObject Btn_close;
    public GameObject Btn_sure;

    int SuperChangeShopId = 300004;
    // Use this for initialization
    void Start()
    {
        Btn_close = transform.FindChild("btn_close").gameObject;
        EventTriggerListener.Get(Btn_close).onClick = ClickBtn_close;

        Btn_sure = transform.FindChild("btn_sure").gameObject;
        EventTriggerListener.Get(Btn_sure).onClick = ClickBtn_sure;
        SetPrice();
        SetNum();
    }

    public void PlayAnimationOver()
    { 
        // Freezes time only in battle; ClickBtn_close and Success set it back to 1.
        if(GameTools.IsBattle)
            Time.timeScale = 0;
    }
    public void SetPrice()
    {
        // costCount is in hundredths and integer division drops the remainder, so 650 shows 6.
        int price =  CInstance<DataManager>.GetInstance().read.shopDict[SuperChangeShopId].costCount / 100;
        print(price + "----------------");
        transform.FindChild("pic_di/Lab_num1").GetComponent<UILabel>().text = price + "元";
    }
    public void SetNum()
    {
        int num = CInstance<DataManager>.GetInstance().read.shopDict[SuperChangeShopId].ShopItem[0].costCount;
        transform.FindChild("pic_di/Lab_num2").GetComponent<UILabel>().text ="[FFF700FF]数量[-] " +num+ " 张超级变身卡" ;
        print(num + "----------------");
    }

    public void ClickBtn_close(GameObject button)
    {
        GameLog.Log("ClickBtn_close");
        Time.timeScale = 1;
        // Destroy takes effect at the end of the frame, so the unlock below still runs.
        Destroy(gameObject);
        if(GameTools.IsBattle)
            CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetUnLockMove();
    }

    public void ClickBtn_sure(GameObject button)
    {
        GameLog.Log("ClickBtn_sure");

        zSDKPayParam mdata = CInstance<GameManager>.GetInstance().GetPayParam(SuperChangeShopId);

        CInstance<GameManager>.GetInstance().BuyByProductId(mdata, Success, Fail);
    }

    void Success()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
        // The amount added is the same ShopItem[0].costCount that SetNum shows.
        GameData.GetInstance().SuperChangeNum += CInstance<DataManager>.GetInstance().read.shopDict[SuperChangeShopId].ShopItem[0].costCount;
        if(GameTools.IsBattle){ 
        CInstance<BattleFieldManager>.GetInstance().MainUI.ShowSuperChangeNum();
          CInstance<BattleFieldManager>.GetInstance().PlayerCar.GetMoveControl().SetUnLockMove();
        }
        else
        {
            //更新超级变身数量
            UILabel SuperChangeNum = CInstance<GameManager>.GetInstance()._panelMain.transform.FindChild("UI-Main(Clone)/UI-Main_new(Clone)/change/num").GetComponent<UILabel>();
            SuperChangeNum.text = GameData.GetInstance().SuperChangeNum.ToString();
        }
            
    
    }
    void Fail()
    {
        // The popup's own object is passed as the button argument, which ClickBtn_close does not
        // use.
        ClickBtn_close(gameObject);
    }
}
