/*
 * Central audio control that copies its own AudioSource's volume and mute onto every registered
 * AudioSource. The mute flag is kept in the game archive through globalMute, applied at Start, and
 * the sound then fades in. FadeIn and FadeOut call StopAllCoroutines before starting. A fade
 * therefore also cancels any delayed sounds that PlaySound has queued and not yet played.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GlobalSoundManager : MonoBehaviour {
    public static GlobalSoundManager instance;
    AudioSource myAudio;
    /// <summary>
    /// 渐出持续的时间(s)秒
    /// </summary>
    public float fadeOutTime = 1.0f;
    /// <summary>
    /// 渐入持续的时间(s)可以打开界面的时候就渐入
    /// </summary>
    public float fadeInTime = 1.0f;

    /// <summary>
    /// Reads and writes the archive's mute flag; with no archive loaded it reads false and writes
    /// are dropped.
    /// </summary>
    public static bool globalMute
    {
        get
        {
            if (GameManager.archive != null)
            {
                return GameManager.archive.otherData.globalSoundMute;
            }
            return false;
        }
        set
        {
            if (GameManager.archive != null)
            {
                GameManager.archive.otherData.globalSoundMute = value;
            }
        }
    }
    void Awake()
    {
        instance = this;
        myAudio = GetComponent<AudioSource>();
        // A blend of 0.5 sits halfway between 2D and 3D spatialisation.
        myAudio.spatialBlend = 0.5f;
    }

    // Use this for initialization
    void Start () {
        SetMute(GlobalSoundManager.globalMute);
        FadeIn();
    }
    List<AudioSource> allAudioSources = new List<AudioSource>();
    public void Register(AudioSource aSource)
    {
        if(aSource != null)
        {
            allAudioSources.Add(aSource);
            // Newly registered sources copy the current volume and mute at once so they match the
            // rest.
            aSource.volume = myAudio.volume;
            aSource.mute = myAudio.mute;
        }
    }

    public void UnRegister(AudioSource aSource){ 
        if(allAudioSources.Contains(aSource))
        {
            allAudioSources.Remove(aSource);
        }
    }

    public void SetMute(bool mute)
    {
        myAudio.mute = mute;
        // Destroyed sources left in the list are skipped here, not removed.
        for(int i = 0 ; i < allAudioSources.Count ; i ++)
        {
            if(allAudioSources[i] != null)
            {
                 allAudioSources[i].mute = mute;
            }
        }
        //全局静音信息保存
        GlobalSoundManager.globalMute = mute;
    }

    public bool isMute
    {
        get{
            return myAudio.mute;
        }
    }

    public void SetVolume(float volume)
    {
        myAudio.volume = volume;
        for(int i = 0 ; i < allAudioSources.Count ; i ++)
        {
            if(allAudioSources[i] != null)
            {
                allAudioSources[i].volume = volume;
            }
        }
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine("DoFadeOut",fadeOutTime);
    }

    IEnumerator DoFadeOut(float time)
    {
        // The rate is chosen so the starting volume reaches zero in time seconds, e.g. volume 0.8
        // with fadeOutTime 1 drops 0.8 per second, scaled each frame by Time.deltaTime.
        float addNum = myAudio.volume / time;
        while(myAudio.volume > 0)
        {
            yield return new WaitForEndOfFrame();
            myAudio.volume -= addNum * Time.deltaTime;
            SetVolume(myAudio.volume);
        }
    }

    public void FadeIn()
    {
        StopAllCoroutines();
        StartCoroutine("DoFadeIn",fadeInTime);
    }

    IEnumerator DoFadeIn(float time)
    {
        // A fade-in always restarts from 0 and climbs to 1 at 1/time per second whatever the
        // previous volume was, e.g. fadeInTime 2 gives 0.5 per second.
        SetVolume(0);
        float addNum = 1.0f / time;
        while(myAudio.volume < 1.0f)
        {
            myAudio.volume += addNum * Time.deltaTime;
            SetVolume(myAudio.volume);
            yield return new WaitForEndOfFrame();
        }
    }

    public void PlaySound(SoundData soundData)
    {
        // While muted nothing is queued at all, so a later unmute does not replay missed sounds.
        if(soundData != null && myAudio.mute != true)
        {
            if (soundData != null && soundData.clip != null)
            {
                StartCoroutine("DoPlaySound", soundData);
            }
        }
    }

    IEnumerator DoPlaySound(SoundData soundData)
    {
        // Waits soundData.delay seconds, then plays on soundData.audioSource or, when it has none,
        // on the manager's own source at soundData.volume.
        yield return new WaitForSeconds(soundData.delay);
        if(soundData.audioSource == null)
        {
            myAudio.PlayOneShot(soundData.clip,soundData.volume);
        }
        else
        {
            soundData.audioSource.PlayOneShot(soundData.clip,soundData.volume);
        }

    }

    public AudioSource GetAudio()
    {
        return myAudio;
    }
}
