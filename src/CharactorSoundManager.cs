/*
 * Plays a character's sound effects: attack sounds picked by the current target's armour type,
 * skill, run, hurt, death and the "what"/"yes" voice lines, each delayed by its SoundData.delay.
 * Awake registers the required AudioSource with GlobalSoundManager, and OnDestroy unregisters it.
 * Most effects go through the PalyIEnumerator coroutine, which overlays clips with PlayOneShot.
 * The "what"/"yes" lines go through PlayOne, which assigns the clip to the source and starts it
 * only when the source is not already playing. Random picks avoid repeating the clip played last
 * for the same kind of sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(AudioSource))]
public class CharactorSoundManager : MonoBehaviour {
    /// <summary>
    /// Set by Init and read by PlayAttack, so Init must run before PlayAttack is called.
    /// </summary>
    private BaseCharactor charactor;

    public SoundData[] attackClotheArmors;

    public SoundData[] attackPlateArmors;

    public SoundData[] skillSounds;

    public SoundData run;

    public SoundData getHurt;

    public SoundData[] dies;

    public SoundData magicDodgeSound;

    public SoundData[] whats;

    public SoundData[] yeses;

    /// <summary>
    /// Each _last* field remembers the previous pick for one category, so GetSoundData can leave it
    /// out of the next draw.
    /// </summary>
    private SoundData _lastAttackSound;

    private SoundData _lastWhatSound;

    private SoundData _lastYesSound;

    private AudioSource _audio;

    /// <summary>
    /// Reused scratch list for GetSoundData, so no new list is allocated on each pick.
    /// </summary>
    private List<SoundData> _tempList = new List<SoundData>();

    /// <summary>
    /// Set in OnDestroy so PlayDie stops starting coroutines once the component is being torn down.
    /// </summary>
    private bool _hasDestroy;


    public AudioSource myAudio { get { return _audio; } }

    void Awake() {
        _audio = GetComponent<AudioSource>();
        if (GlobalSoundManager.instance != null) {
            GlobalSoundManager.instance.Register(_audio);
        }
        // An empty array lets PlayDie test dies.Length without a null check.
        if (dies == null) {
            dies = new SoundData[] { };
        }
    }

    public void Init(BaseCharactor cha) {
        this.charactor = cha;
    }


    public void PlaySkillSound(int index)
    {
        // Out-of-range indexes and entries without a clip are ignored silently.
        if (index >= skillSounds.Length || index < 0 || skillSounds[index].clip == null)
        {
            return;
        }
        // Coroutines started by string name can later be stopped by that same name with
        // StopCoroutine.
        StartCoroutine("PalyIEnumerator", skillSounds[index]);
    }

    public void StopSkillSound()
    {

    }

    public void PlaySound(SoundData sound)
    {
        StartCoroutine("PalyIEnumerator", sound);
    }

    public void PlayAttack()
    {
        // Attack sounds need a valid target, because the armour type of the target picks the sound
        // set.
        if (CharactorUtil.IsValid(charactor.currentTarget))
        {
            SoundData sound = null;
            if (charactor.currentTarget.armorType == ArmorType.ClothArmor)
            {
                sound = GetSoundData(attackClotheArmors, _lastAttackSound);
            }
            else
            {
                sound = GetSoundData(attackPlateArmors, _lastAttackSound);
            }
            // The pick is stored even when it is null, so an empty set also clears the memory of
            // the last attack sound.
            _lastAttackSound = sound;
            if (sound != null)
            {
                StartCoroutine("PalyIEnumerator", sound);
            }
        }
    }

    public void PlayWhat()
    {
        SoundData sound = GetSoundData(whats, _lastWhatSound);
        _lastWhatSound = sound;
        if (sound != null)
        {
            // Passing false means the voice line is dropped if the source reports isPlaying, so
            // lines do not cut each other off.
            PlayOne(sound, false);
        }
    }

    public void PlayYes()
    {
        SoundData sound = GetSoundData(yeses, _lastYesSound);
        _lastYesSound = sound;
        if (sound != null)
        {
            PlayOne(sound, false);
        }
    }

    public void PlayRun()
    {
        if (run.clip != null) {
            StartCoroutine("PalyIEnumerator", run);
        }
    }

    public void PlayGetHurt()
    {
        if (getHurt.clip != null) {
            StartCoroutine("PalyIEnumerator", getHurt);
        }
    }

    public void PlayDie()
    {
        // Unity cannot start a coroutine on an inactive GameObject, so the activeInHierarchy check
        // avoids that call.
        if (!_hasDestroy && dies.Length > 0 && gameObject.activeInHierarchy) {
            // Random.Range with int bounds excludes the upper bound, so every index from 0 to
            // dies.Length - 1 can be chosen.
            SoundData data = dies[UnityEngine.Random.Range(0, dies.Length)];
            StartCoroutine("PalyIEnumerator",data);        
        }
    }

    /// <summary>
    /// Waits data.delay seconds, then overlays the clip on this character's source, or on an
    /// AudioSource from GlobalSoundManager when _audio is null.
    /// </summary>
    IEnumerator PalyIEnumerator(SoundData data)
    {
        yield return new WaitForSeconds(data.delay);
        if (_audio != null)
        {
            _audio.PlayOneShot(data.clip, data.volume);
        }
        else if (GlobalSoundManager.instance != null)
        {
            GlobalSoundManager.instance.GetAudio().PlayOneShot(data.clip, data.volume);
        }
    }

    /// <summary>
    /// Passing first = true starts the clip even while the source is playing.
    /// </summary>
    void PlayOne(SoundData data,bool first)
    {
        if (first || !_audio.isPlaying) {
            StartCoroutine("PlayOneIEnumerator", data);
        }
    }

    /// <summary>
    /// Replaces the source's clip and volume, so it stops whatever that source was playing through
    /// Play.
    /// </summary>
    IEnumerator PlayOneIEnumerator(SoundData data)
    {
        yield return new WaitForSeconds(data.delay);
        _audio.volume = data.volume;
        _audio.clip = data.clip;
        _audio.Play();
    }

    void OnDestroy() {
        _hasDestroy = true;
        if (GlobalSoundManager.instance != null) {
            GlobalSoundManager.instance.UnRegister(_audio);
        }
    }

    /// <summary>
    /// Returns null for an empty array, and the only entry when there is one, even if it was the
    /// last pick. Otherwise it draws at random from the entries other than the last pick: with [A,
    /// B, C] and last B, the draw is from [A, C]. Remove takes out only the first match, so a clip
    /// listed twice can still repeat.
    /// </summary>
    SoundData GetSoundData(SoundData[] sounds,SoundData _lastSound)
    {
        SoundData sound = null;
        if (sounds.Length == 1)
        {
            sound = sounds[0];
        }
        else if(sounds.Length > 1){
            _tempList.Clear();
            for (int i = 0; i < sounds.Length; i++) {
                _tempList.Add(sounds[i]);
            }
            if (_tempList.Contains(_lastSound)) {
                _tempList.Remove(_lastSound);
            }
            sound = _tempList[UnityEngine.Random.Range(0, _tempList.Count)];
        }
        return sound;
    }

    /// <summary>
    /// Plays at once, with no delay, on this character's own source.
    /// </summary>
    public void PlayOneShot(SoundData sound) {
        if (sound != null && sound.clip != null) {
            _audio.PlayOneShot(sound.clip, sound.volume);
        }
    }
}


[Serializable]
public class SoundData {
    public AudioClip clip;

    [Range(0,2)]
    public float delay;

    [Range(0,1)]
    public float volume =1;

    public AudioSource audioSource;

    public SoundData(float delay, AudioClip clip) {
        this.delay = delay;
        this.clip = clip;
        this.volume = 1;
    }

    public SoundData() {
        this.volume = 1;
    }
}
