/*
 * Drives the boss health panel. Init looks up the icon, slider and name label under this object,
 * fills in the boss name and hides the panel. ResetHp fills the bar and shows the panel, RefeshHp
 * updates the bar, and CloseUI hides the panel again and calls OpenDistance on the battle main UI.
 * Init must run before any other public method, because they all use the components it looks up.
 */
using UnityEngine;

public class BossHpUIControl : MonoBehaviour
{
    private UISprite BossIcon;
    private UISlider HpBar;
    private UILabel BossName;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        BossIcon = transform.FindChild("Pic_BOSSIcon").GetComponent<UISprite>();
        HpBar = transform.FindChild("HPFrame/Slid_HPFrame").GetComponent<UISlider>();
        BossName = transform.FindChild("HPFrame/name").GetComponent<UILabel>();

        // Endless mode takes the name from the live boss data; every other mode reads bossName
        // from the map row for the current SceneID.
        if (BattleFieldManager.GetInstance().GetGameMode() == GameMode.ENDLESS_MODE)
        {
            BossName.text = BattleFieldManager.GetInstance().GetBossData().Name;
        }
        else
        {
            MapData dataMap = DataManager.GetInstance().read.GetMapDataById(DataManager.GetInstance().SceneID);
            BossName.text = dataMap.bossName;
        }

        gameObject.SetActive(false);
    }

    public void ResetName()
    {
        BossName.text = BattleFieldManager.GetInstance().GetBossData().Name;
    }

    public void ResetHp()
    {
        HpBar.value = 1;
        _OpenUI();
    }

    public void RefeshHp(float percent)
    {
        HpBar.value = percent;
    }

    private void _OpenUI()
    {
        gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        gameObject.SetActive(false);
        BattleFieldManager.GetInstance().MainUI.OpenDistance();
    }
}
