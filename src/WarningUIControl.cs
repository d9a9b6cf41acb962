/*
 * Runs two battle warnings. The boss warning shows an icon panel for a set time, plays a sound and
 * scrolls two background strips in a loop. The around warning blinks an overlay on and off, either
 * for a set time or, through RepeatWarning, until StopRepeatWaring. Init must run first, because
 * it finds the objects and hides both warnings. Update drives scrolling and blinking only while
 * the matching flag is set.
 */
using UnityEngine;

public class WarningUIControl : MonoBehaviour {

    public float MoveBarSpeed = 200f;
    public float AroundBlinkFrequency = 0.2f;

    private GameObject BossWarningUI;
    private bool BossWarningRuning = false;
    public AudioClip BossWaringSound;

    private GameObject AroundWarningUI;
    private bool AroundWarningRuning = false;
    private Transform[] MoveBarArray;
    private float AroundBlinkCount;
    private bool isRepeatWaring = false;

    void Update()
    {
        _RollBgBar();
        _AroundWarningBlink();
    }


    public void Init()
    {
        BossWarningUI = transform.FindChild("WarningIcon").gameObject;
        BossWarningUI.SetActive(false);
        BossWarningRuning = false;

        AroundWarningUI = transform.FindChild("Pic_WarningAround").gameObject;
        AroundWarningUI.SetActive(false);
        AroundWarningRuning = false;

        MoveBarArray = new Transform[2];
        MoveBarArray[0] = BossWarningUI.transform.FindChild("Panel_Warning/Pic_Di_01");
        MoveBarArray[1] = BossWarningUI.transform.FindChild("Panel_Warning/Pic_Di_02");
    }

    public void StartBossWarning(float Duration = 3)
    {
        // A second call while the icon is showing is ignored, so it neither extends the time nor
        // replays the sound.
        if (BossWarningRuning)
        {
            return;
        }
        BossWarningUI.SetActive(true);
        BossWarningRuning = true;
        Invoke("_StopBossWarning", Duration);
        if (BossWaringSound != null)
        {
            CInstance<BattleFieldManager>.GetInstance().PlaySound(BossWaringSound);
        }
    }

    private void _StopBossWarning()
    {
        BossWarningUI.SetActive(false);
        BossWarningRuning = false;
    }

    private void _RollBgBar()
    {
        if (!BossWarningRuning)
        {
            return;
        }
        for (int i = 0; i < MoveBarArray.Length; i++)
        {
            MoveBarArray[i].localPosition = new Vector3(MoveBarArray[i].localPosition.x + MoveBarSpeed * Time.deltaTime, MoveBarArray[i].localPosition.y, MoveBarArray[i].localPosition.z);
            // A strip that reaches x 510 is moved to 600 units left of the other strip, so the two
            // keep chasing each other. Example: with the other strip at -90, this one jumps to
            // -690.
            if (MoveBarArray[i].transform.localPosition.x >= 510)
            {
                int j = i + 1;
                if (i == MoveBarArray.Length - 1)
                {
                    j = 0;
                }
                MoveBarArray[i].transform.localPosition = MoveBarArray[j].transform.localPosition + new Vector3(-600f, 0, 0);
            }
        }
    }

    public void StartAroundWarning(float Duration = 3)
    {
        if (AroundWarningRuning || isRepeatWaring)
        {
            return;
        }
        // The overlay is not shown here. Init and each stop leave it hidden, so the first toggle,
        // after AroundBlinkFrequency seconds, turns it on.
        CancelInvoke("_StopAroundWarning");
        AroundWarningRuning = true;
        AroundBlinkCount = AroundBlinkFrequency;
        Invoke("_StopAroundWarning", Duration);
    }
    private void _StopAroundWarning()
    {
        AroundWarningRuning = false;
        AroundWarningUI.SetActive(false);
    }
    private void _AroundWarningBlink()
    {
        if (!AroundWarningRuning)
        {
            return;
        }
        AroundBlinkCount -= Time.deltaTime;
        if (AroundBlinkCount <= 0f)
        {
            AroundWarningUI.SetActive(!AroundWarningUI.activeSelf);
            AroundBlinkCount = AroundBlinkFrequency;
        }
    }

    public void RepeatWarning()
    {
        if (AroundWarningRuning || isRepeatWaring)
        {
            return;
        }
        // No stop timer is set, so blinking lasts until StopRepeatWaring, and StartAroundWarning
        // is ignored in the meantime.
        isRepeatWaring = true;
        CancelInvoke("_StopAroundWarning");
        AroundWarningRuning = true;
        AroundBlinkCount = AroundBlinkFrequency;
    }

    public void StopRepeatWaring()
    {
        if (!isRepeatWaring)
        {
            return;
        }
        isRepeatWaring = false;
        _StopAroundWarning();
    }
}
