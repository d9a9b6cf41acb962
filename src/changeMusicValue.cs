/*
 * A settings panel that looks up its volume slider and its close, about and switch buttons by
 * child path in Start. Every slider change is pushed to the music systems and saved.
 */
using UnityEngine;

public class changeMusicValue : UIBase
{
    private UISlider musicSlider;

    // Use this for initialization
    void Start()
    {
        musicSlider = transform.Find("pic_bg/slide").GetComponent<UISlider>();
        EventDelegate.Add(musicSlider.onChange, ChangeValue);
        // The onChange handler is attached before the saved value is restored. Setting the value
        // may therefore run ChangeValue and save the same number again.
        musicSlider.value = CInstance<DataManager>.GetInstance().playerData.musicValue;
        GameObject closeButton = transform.Find("pic_bg/but_close").gameObject;
        EventTriggerListener.Get(closeButton).onClick = CloseUI;

        GameObject aboutButton = transform.Find("pic_bg/but_about").gameObject;
        EventTriggerListener.Get(aboutButton).onClick = OpenAbout;

        GameObject changeButton = transform.Find("pic_bg/but_change").gameObject;
        UIEventListener.Get(changeButton).onClick = ClickUIChange;
    }
    /// <summary>
    /// Adds the UI_change prefab under this panel's parent, then destroys this panel, so the new
    /// panel takes its place.
    /// </summary>
    public void ClickUIChange(GameObject button)
    {
        GameObject go = Resources.Load("Prefabs/UI/UI_change") as GameObject;
        NGUITools.AddChild(transform.parent.gameObject, go);
        Destroy(gameObject);
    }

    void CloseUI(GameObject go)
    {
        this.Close();
    }

    /// <summary>
    /// Each slider move sends the value to GameManager, MusicManager and GameMusic, and saves it
    /// under "musicValue".
    /// </summary>
    private void ChangeValue()
    {
        CInstance<GameManager>.GetInstance().changeValueMusic(musicSlider.value);
        CInstance<MusicManager>.GetInstance().ChangeVolume(musicSlider.value);
        CInstance<DataManager>.GetInstance().SaveUser("musicValue",musicSlider.value);
        GameMusic.Instance.SetMusicSoundValue(musicSlider.value);
    }

    void OpenAbout(GameObject go)
    { 
        CInstance<GameManager>.GetInstance().AddGameState(GameState.EGameAbout);
    }
}
