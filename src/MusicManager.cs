/*
 * Plays music and one-shot sounds on a single AudioSource added in Awake, and keeps a list of
 * other sources whose volume follows it. Playback is gated by MusicOff, which starts true. Until
 * OpenMusicSetting clears it, PlayMusic only stores the clip and OpenMusic does nothing.
 * DestroyOtherPlayersCache sets it back to true, clears the list and stops the source.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : CInstance<MusicManager>
{
    AudioSource BgMusicPlayer;
    List<AudioSource> OtherPlayerList;
    bool MusicOff;
    float _currentVolume = 1;

    void Awake()
    {
        OtherPlayerList = new List<AudioSource>();
        BgMusicPlayer = gameObject.AddComponent<AudioSource>();
        MusicOff = true;
    }

    public void PlayMusic(AudioClip audio)
    {
        // This runs before the clip is replaced, so when music is on the previous clip may resume
        // first.
        OpenMusic();
        if (audio != null)
        {
            BgMusicPlayer.loop = true;
            BgMusicPlayer.clip = audio;
            // While music is off the clip waits for OpenMusic.
            if (!MusicOff)
            {
                BgMusicPlayer.Play();
            }
        }
    }

    public void PlaySound(AudioClip audio)
    {
        // When music is on, a sound request also resumes a stopped background source.
        OpenMusic();
        if (audio != null)
        {
            // The one-shot scale comes from _currentVolume, full until ChangeVolume is called.
            BgMusicPlayer.PlayOneShot(audio, _currentVolume);
        }
    }

    public void StopMusic()
    {
        if (BgMusicPlayer.isPlaying)
        {
            BgMusicPlayer.Stop();
        }
    }

    public void OpenMusic()
    {
        if (MusicOff)
        {
            return;
        }
        if (!BgMusicPlayer.isPlaying)
        {
            BgMusicPlayer.Play();
        }
    }

    public float ChangeVolume(float volume = 1)
    {
        // The value is stored and returned even when negative, but only values of 0 or more are
        // applied to the sources.
        _currentVolume = volume;
        if (volume >= 0)
        {
            for (int i = 0; i < OtherPlayerList.Count; i++)
            {
                OtherPlayerList[i].volume = _currentVolume;
            }
            BgMusicPlayer.volume = _currentVolume;
        }
        return _currentVolume;
    }

    public void ChangeMusicState(bool ispause)
    {
        if (ispause)
        {
            BgMusicPlayer.Pause();
        }
        else
        {
            BgMusicPlayer.UnPause();
        }
    }

    public void AddOtherPlayer(AudioSource Audioplayer)
    {
        OtherPlayerList.Add(Audioplayer);
        // A newly registered source takes the current volume right away.
        Audioplayer.volume = _currentVolume;
    }

    public void DestroyOtherPlayersCache()
    {
        // The source is null when Awake has not run or the source was destroyed.
        if (BgMusicPlayer == null)
        {
            return;
        }
        OtherPlayerList.Clear();
        BgMusicPlayer.Stop();
        MusicOff = true;
    }

    public void OpenMusicSetting()
    {
        // This only clears the flag. Playback starts on the next PlayMusic or OpenMusic call.
        MusicOff = false;
    }
}
