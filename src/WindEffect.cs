/*
 * A moving wind area that, while hurt is set, damages enemies inside its RectSize box, hitting
 * each character again only after hurtInterval seconds. Active starts the random movement, an
 * optional audio fade-in and, when lifeTime is positive, a timed Stop; Stop halts movement and
 * damage, fades the audio out and destroys the object after at least one second. HurtDataWrapper
 * may adjust each hit's data before damage is calculated and applied. Damage checks are skipped in
 * replay mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindEffect : RectSize
{
    public float hurtInterval = 0.5f;
    /// <summary>
    /// Last hit time per character, keyed by charactorName, so characters that share a name share
    /// one timer.
    /// </summary>
    private Dictionary<string, float> _hurtedChas = new Dictionary<string, float>();
    public CampType camp;
    public int damage;
    public float fadeTime = 0.6f;

    [Tooltip("生命时间,小于等于0则不消失")]
    public float lifeTime;

    public HurtType hurtType;
    private BaseCharactor _cha;

    /// <summary>
    /// Setting cha also copies its camp, so hits skip characters in the owner's camp.
    /// </summary>
    public BaseCharactor cha
    {
        get { return _cha; }
        set
        {
            _cha = value;
            if (_cha != null)
            {
                camp = _cha.camp;
            }
        }
    }

    /// <summary>
    /// Stop calls StopMove on this assigned reference, while Active starts the WindRandomMove
    /// fetched from this object in Awake.
    /// </summary>
    public WindRandomMove windRandomMove;


    public Action<HurtData> HurtDataWrapper;

    [Tooltip("是否产生伤害")]
    public bool hurt;

    public bool showValueTip;

    public SoundData sound;

    private BaseCharactor temp;

    private WindRandomMove _randomMove;
    private AudioSource _audio;

    void Awake()
    {
        _randomMove = GetComponent<WindRandomMove>();

        _audio = GetComponent<AudioSource>();
    }

    public void Active()
    {
        _randomMove.StarMove();
        if (lifeTime > 0)
        {
            Invoke("Stop", lifeTime);
        }

        if (sound.clip != null)
        {
            _audio.clip = sound.clip;
            _audio.Play();
            StartCoroutine("AudioFadeIn");
        }
    }

    IEnumerator AudioFadeIn()
    {
        _audio.volume = 0;
        // Linear rise: a volume of 0.8 with fadeTime 0.6 adds about 1.33 per second and reaches
        // the target in about 0.6 seconds.
        float add = sound.volume/fadeTime;
        while (_audio.volume < sound.volume)
        {
            yield return new WaitForEndOfFrame();
            _audio.volume += add*Time.deltaTime;
        }
    }

    void Update()
    {
        if (hurt)
        {
            if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
            {
                List<BaseCharactor> temps = new List<BaseCharactor>();

                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (CharactorUtil.IsValid(temp))
                    {
                        if (temp.camp != camp)
                        {
                            if (!HasHurted(temp))
                            {
                                if (InRectSize(temp.transform.position))
                                {
                                    temps.Add(temp);
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < temps.Count; i++)
                {
                    HurtTarget(temps[i]);
                }
            }
        }
    }

    /// <summary>
    /// A target counts as recently hurt until hurtInterval has passed: hit at 10.0 with interval
    /// 0.5, it can be hit again once Time.time exceeds 10.5.
    /// </summary>
    bool HasHurted(BaseCharactor target)
    {
        bool flag = true;

        if (!_hurtedChas.ContainsKey(target.charactorName))
        {
            flag = false;
        }
        else if (_hurtedChas[target.charactorName] + hurtInterval < Time.time)
        {
            flag = false;
        }

        return flag;
    }

    private void HurtTarget(BaseCharactor target)
    {
        if (_hurtedChas.ContainsKey(target.charactorName))
        {
            _hurtedChas[target.charactorName] = Time.time;
        }
        else
        {
            _hurtedChas.Add(target.charactorName, Time.time);
        }


        HurtData data = new HurtData();
        data.point = damage;
        data.to = target;
        data.hurtType = hurtType;
        data.fromType = HurtFromType.Effect;
        data.showValueTip = showValueTip;
        data.from = cha;

        // The wrapper sees the raw data before CalculateHurtData, so it can change fields such as
        // point.
        if (HurtDataWrapper != null)
        {
            HurtDataWrapper(data);
        }

        data = CharactorUtil.CalculateHurtData(data);
        CharactorUtil.Hurt(data);
    }

    private void Stop()
    {
        windRandomMove.StopMove();
        hurt = false;

        // Removal waits the larger of one second and fadeTime: with fadeTime 0.6 it waits 1
        // second, with 1.5 it waits 1.5.
        float leftLifeTime = 1;

        if (leftLifeTime < fadeTime)
        {
            leftLifeTime = fadeTime;
        }

        if (sound.clip != null)
        {
            StartCoroutine("AudioFadeOut");
        }

        Invoke("RemoveSelf", leftLifeTime);
    }

    IEnumerator AudioFadeOut()
    {
        // The fade-out rate comes from the volume at the start, so the volume reaches zero in
        // about fadeTime seconds.
        float add = _audio.volume/fadeTime;
        while (_audio.volume > 0)
        {
            yield return new WaitForEndOfFrame();
            _audio.volume -= add*Time.deltaTime;
        }
    }

    private void RemoveSelf()
    {
        DestroyObject(gameObject);
    }
}
