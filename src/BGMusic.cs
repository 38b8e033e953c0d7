/*
 * Plays background music by shuffling through the inspector clips without repeats. It starts after
 * initDelayTime, fades in, and moves to the next clip whenever the current one stops. tempClips
 * works as a bag: each pick removes a clip, and the bag refills from the non-null clips once it is
 * empty. The fades are coroutines that stop every other coroutine on this component. The mute
 * setting is kept in the save archive through globalMute.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class BGMusic : MonoBehaviour
{
    public static BGMusic instance;
    public float initDelayTime;
    /// <summary>
    /// 全局背景音乐开关是否静音
    /// </summary>
    public static bool globalMute
    {
        get
        {
            // Without a loaded archive, reads return false and writes are only logged, so the mute
            // choice is not stored.
            if (GameManager.archive != null)
            {
                return GameManager.archive.otherData.globalBgMusicMute;
            }
            return false;
        }
        set
        {
            if (GameManager.archive != null)
            {
                GameManager.archive.otherData.globalBgMusicMute = value;
            }
            else
            {
                Debug.Log("存档为空，不能全局设置是否播放背景音乐");
            }
        }
    }

    public List<AudioClip> audioClips;
    private List<AudioClip> _realClips;
    private List<AudioClip> tempClips;
    private AudioSource _audio;

    //淡出时间
    public float fadeOutTime = 1;
    //淡入时间
    private float fadeInTime = 4;
    /// <summary>
    /// 最大音量
    /// </summary>
    [Range(0, 1)]
    public float maxVolume = 1;
    private bool _active;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
        _audio.spatialBlend = 0;//2d
        instance = this;
        tempClips = new List<AudioClip>();
        _audio.priority = 100;//最低优先权

        // Null inspector slots are dropped here once, so a random pick never lands on an empty
        // clip.
        _realClips = new List<AudioClip>();
        for (int i = 0; i < audioClips.Count; i++)
        {
            if (audioClips[i] != null)
            {
                _realClips.Add(audioClips[i]);
            }
        }
    }

    void Start()
    {
        StartCoroutine("Init");
    }
    System.Collections.IEnumerator Init()
    {
        yield return new WaitForSeconds(initDelayTime);
        _active = true;
        RandPlay();
        _audio.mute = globalMute;
        FadeIn();
    }
    void Update()
    {
        // Until Init finishes, _active is false and nothing plays. After that, a stopped source
        // triggers the next pick.
        if (_active && !_audio.isPlaying)
        {
            RandPlay();
        }
    }

    void RandPlay()
    {
        // Example with clips A, B and C: three calls play all three in random order, and the
        // fourth call refills the bag before picking.
        if (tempClips.Count == 0)
        {
            for (int i = 0; i < _realClips.Count; i++)
            {
                tempClips.Add(_realClips[i]);
            }
        }
        if (tempClips.Count == 0)
        {
            return;//空音源
        }
        int r = UnityEngine.Random.Range(0, tempClips.Count);
        _audio.clip = tempClips[r];
        tempClips.RemoveAt(r);
        _audio.Play();
    }
    /// <summary>
    /// 淡出
    /// </summary>
    public void FadeOut()
    {

        if (_audio.volume > 0)
        {
            // StopAllCoroutines also cancels Init if it is still waiting, and any running fade-in.
            StopAllCoroutines();
            StartCoroutine("DoFadeOut", fadeOutTime);
        }
    }
    System.Collections.IEnumerator DoFadeOut(float time)
    {
        // The rate is the starting volume divided by the fade time. For example, volume 0.8 with
        // time 1 drops by 0.8 per second.
        float addNum = _audio.volume / time;
        while (_audio.volume > 0)
        {
            yield return new WaitForEndOfFrame();
            _audio.volume -= addNum * Time.deltaTime;
        }
        _audio.volume = 0;
    }

    /// <summary>
    /// 淡入
    /// </summary>
    public void FadeIn()
    {
        StopAllCoroutines();
        StartCoroutine("DoFadeIn", fadeInTime);
    }
    System.Collections.IEnumerator DoFadeIn(float time)
    {
        _audio.volume = 0;
        // With maxVolume 1 and fadeInTime 4, the volume rises from zero by 0.25 per second.
        float addNum = maxVolume / time;
        while (_audio.volume < maxVolume)
        {
            yield return new WaitForEndOfFrame();
            _audio.volume += addNum * Time.deltaTime;
        }
        _audio.volume = maxVolume;
    }
    public void SetMute(bool mute)
    {
        _audio.mute = mute;
        globalMute = mute;
    }
}
