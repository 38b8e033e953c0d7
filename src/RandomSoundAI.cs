/*
 * Plays a random sound from the list at random intervals between minInterval and maxInterval while
 * the character is alive.
 */
using UnityEngine;
using System.Collections.Generic;
//随机播放声音
public class RandomSoundAI : MonoBehaviour {

    public float minInterval;
    public float maxInterval;
    private float _nextSoundTime;
    private CharactorSoundManager _soundManager;
    private BaseCharactor _cha;
    public List<SoundData> sounds=new List<SoundData>();

    private void Awake()
    {
        _soundManager = GetComponent<CharactorSoundManager>();
        _cha = GetComponent<BaseCharactor>();
    }

    void Start () {
        // The first sound plays on the first Update where Time.time has moved past start.
        _nextSoundTime = Time.time;
    }
	
	void Update () {
	    if (_cha!=null&&!_cha.dead&&_nextSoundTime<Time.time)
	    {
	        PlaySound();
	    }
	}

    private void PlaySound()
    {
        // The next time is scheduled even with an empty list; the int Random.Range excludes its
        // upper bound, so every index can be picked.
        _nextSoundTime = Random.Range(minInterval, maxInterval) + Time.time;
        if (sounds.Count>0)
        {
            _soundManager.PlaySound(sounds[Random.Range(0, sounds.Count)]);
        }
        
    }
}
