/*
 * Plays background music, four indexed cover tracks and overlapping one-shot sounds from
 * AudioSource components added to this object, which survives scene loads and is reached through
 * the static Instance. Start builds every source, so the list-based methods need Start to have run
 * first; until then both lists are null. One volume value, kept in GameData, is applied to every
 * source, including those PlayAdd adds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMusic : MonoBehaviour
{
    /// <summary>
    /// Set by each Awake and cleared in OnDestroy, so it refers to the most recently awakened
    /// player or is null.
    /// </summary>
    public static GameMusic Instance;
    public AudioClip ClickClip;
    public AudioClip BGMusic;
    private AudioSource BGM;
    private List<AudioSource> CoverAudios;
    private List<AudioSource> AddAudios;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    private void Start()
    {
        BGM = AddAudioSource();
        BGM.loop = true;
        CoverAudios = InitAudios(4);
        AddAudios = InitAudios(3);
        SetMusicSoundValue(GameData.GetInstance().VoiceValue);
    }
    /// <summary>
    /// 设置所有声音的音量
    /// </summary>
    /// <param name="value">0~1</param>
    public void SetMusicSoundValue(float value)
    {
        // Writing the value back to GameData lets PlayAdd give sources created later the same
        // volume.
        GameData.GetInstance().VoiceValue = value;
        BGM.volume = value;
        foreach (AudioSource item in CoverAudios)
        {
            item.volume = value;
        }
        foreach (AudioSource item in AddAudios)
        {
            item.volume = value;
        }
    }


    /// <summary>
    /// Only cover and one-shot sources are affected; BGM is neither paused nor cleared. With
    /// isClear the clip is dropped before each source is paused or resumed.
    /// </summary>
    public void ChangeAllMusic(bool isPause, bool isClear = false)
    {
        foreach (AudioSource item in CoverAudios)
        {
            if (isClear) { item.clip = null; }
            ChangeMusic(isPause, item);
        }
        foreach (AudioSource item in AddAudios)
        {
            if (isClear) { item.clip = null; }
            ChangeMusic(isPause, item);
        }
    }
    public void ClearAllMusic()
    {
        BGM.clip = null;
        foreach (AudioSource item in CoverAudios)
        {
            item.clip = null;
        }
        foreach (AudioSource item in AddAudios)
        {
            item.clip = null;
        }
    }
    public void ChangeMusic(bool isPause, AudioSource audio)
    {
        if (isPause)
        {
            audio.Pause();
        }
        else
        {
            audio.UnPause();
        }
    }
    private List<AudioSource> InitAudios(int length)
    {
        List<AudioSource> audio = new List<AudioSource>();
        for (int i = 0; i < length; i++)
        {
            audio.Add(AddAudioSource());
            // Index 3 exists only when length is at least 4, so with the calls in Start only the
            // fourth cover source loops and none of the three one-shot sources does.
            if (i == 3)
            {
                audio[3].loop = true;
            }
        }
        return audio;
    }
    private AudioSource AddAudioSource()
    {
        return gameObject.AddComponent<AudioSource>();
    }
    public void PlayBGM(AudioClip clip)
    {
        // Unity's null check: returns quietly before Start has created BGM or after the component
        // is destroyed.
        if (!BGM)
        {
            return;
        }
        StopBGM();
        Play(BGM, clip);
    }

    public void PlayDefualtBGM()
    {
        if (!BGM)
        {
            return;
        }
        // A track that is already playing is left alone, so repeated calls don't restart it from
        // the beginning.
        if (BGM.isPlaying)
        {
            return;
        }
        Play(BGM, BGMusic);
    }
    public void PlayBGM(string path)
    {
        AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        PlayBGM(clip);
    }

    public void StopBGM()
    {
        if (BGM)
        {
            BGM.Stop();
        }
    }

    public void PlayCover(AudioClip clip, int index)
    {
        // index runs from 0 to 3; any other value throws from the list indexer.
        CoverAudios[index].Stop();
        Play(CoverAudios[index], clip);
    }
    public void PlayCover(string path, int index)
    {
        AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        PlayCover(clip, index);
    }
    public void RemoveCover(int index)
    {
        if (CoverAudios[index])
        {
            CoverAudios[index].clip = null;
            CoverAudios[index].Stop();
        }
    }

    public void PlayDefultClick()
    {
        PlayAdd(ClickClip);
    }
    public void PlayAdd(AudioClip clip)
    {
        // Reuses the first idle source; when all are busy a new one is added and kept, so the pool
        // only grows; each new source takes the stored volume setting.
        for (int i = 0; i < AddAudios.Count; i++)
        {
            if (AddAudios[i].isPlaying)
            {
                continue;
            }
            Play(AddAudios[i], clip);
            return;
        }
        AddAudios.Add(AddAudioSource());
        AddAudios[AddAudios.Count - 1].volume = GameData.GetInstance().VoiceValue;
        Play(AddAudios[AddAudios.Count - 1], clip);
    }
    private void Play(AudioSource audio, AudioClip clip)
    {
        // Assigning the clip and then calling Play starts it from the beginning and replaces
        // whatever this source was playing.
        audio.clip = clip;
        audio.Play();
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
