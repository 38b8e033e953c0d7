/*
 * Chains lightning across up to three enemies: three strikes on the first, two on the second and
 * one on the third. Update starts it only when the cooldown allows, no chain is running, the owner
 * is not player-controlled and the current target is in range. After the skill animation, outside
 * replay, a coroutine picks each next target near the previous one and skips enemies it has
 * already hit. The coroutine also spaces strikes by random intervals. Each strike deals damage,
 * adds a freeze buff, plays a random sound, flashes the background and spawns flash effects. Each
 * effect destroys itself after 2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GaussFlashSkill : ACDChaSkill
{
    public GameObject[] bigFlashs;
    public GameObject[] smallFlashs;

    /// <summary>
    /// Indexed by body type: 0 for small, 1 for middle, 2 for anything else.
    /// </summary>
    public Vector3[] smallFlashSizes = new Vector3[]
    {new Vector3(0.8f,0.8f,1),new Vector3(1,1,1),new Vector3(1.2f,1.2f,1)};

    public NormalEffect puffDark;

    public float bgFlashTime = 0.2f;
    public float bgFlashStayTime = 0.1f;
    public float BgFlashAlpha = 0.7f;

    public BaseBuff flashFrozenBuff;
    public float frozenTime = 1;

    public List<SoundData> sounds = new List<SoundData>();
    /// <summary>
    /// 目标之间闪的时间间隔
    /// </summary>
    public float targetDelay = 1f;
    /// <summary>
    /// 开始技能和找到目标的半径
    /// </summary>
    public float radius = 2f;

    public Vector3 bigFlashOffSet = Vector3.zero;

    /// <summary>
    /// 连接第一次出伤害的频率
    /// </summary>
    public float minInterval;
    public float maxInterval;

    public IntValueCDLevelData[] levelDatas;

    /// <summary>
    /// Set for the whole chain, so Update cannot start a second chain while one is running.
    /// </summary>
    private bool _flashing = false;

    private BaseCharactor temp;

    /// <summary>
    /// Filled as the chain moves on, so GetTarget never returns an enemy already struck in this
    /// chain.
    /// </summary>
    private List<BaseCharactor> _hasHitTargets = new List<BaseCharactor>();

    void Update()
    {

        if (CanActive() && !_flashing && !cha.playerControl && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
        {
            Active();
        }
    }

    /// <summary>
    /// Picks uniformly at random among living, active, visible enemies within radius of point, or
    /// returns null when none qualify.
    /// </summary>
    public BaseCharactor GetTarget(Vector2 point, float radius)
    {
        List<BaseCharactor> fits = new List<BaseCharactor>();
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (temp != null && !temp.dead && temp.camp != cha.camp && temp.gameObject.activeInHierarchy && GlobalUtil.InMainCameraView(temp.transform.position))
            {
                BaseCharactor target = temp;
                // The distance check is inclusive, so an enemy exactly at radius counts.
                if (!_hasHitTargets.Contains(target) && Vector2.SqrMagnitude(point - (Vector2)target.transform.position) <= radius * radius)
                {
                    fits.Add(temp);
                }
            }
        }

        if (fits.Count > 0)
        {
            return fits[UnityEngine.Random.Range(0, fits.Count)];
        }
        return null;

    }

    void Active()
    {
        if (PlaySkill(DoActive))
        {
            RecordDirectParam("Active");
        }
    }

    void DoActive(bool result)
    {
        if (result && GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            StartCoroutine("DoIEnumerator");
        }
    }

    IEnumerator DoIEnumerator()
    {
        _hasHitTargets.Clear();
        _flashing = true;
        // Strike counts fall per target, 3 then 2 then 1, for at most 6 strikes per chain.
        int count = 3;

        BaseCharactor target = cha.currentTarget;
        if (target == null)
        {
            // Falls back to a random enemy near the owner when no current target is set.
            target = GetTarget(cha.transform.position, radius);
        }
        if (target != null)
        {
            _hasHitTargets.Add(target);
        }
        for (int i = 0; i < count; i++)
        {
            if (target != null && !target.dead)
            {
                EffectToCha(target.id);
            }
            // Each wait is a random value between minInterval and maxInterval. It runs even when
            // no strike happens, so the chain keeps its timing.
            yield return new WaitForSeconds(UnityEngine.Random.Range(minInterval, maxInterval));
        }

        yield return new WaitForSeconds(targetDelay);

        count = 2;
        if (target != null)
        {

            // The next target is searched around the previous one. Once the search fails, target
            // stays null and the later strikes are skipped.
            target = GetTarget(target.transform.position, radius);
        }
        if (target != null)
        {
            _hasHitTargets.Add(target);
        }
        for (int i = 0; i < count; i++)
        {
            if (target != null && !target.dead)
            {
                EffectToCha(target.id);
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(minInterval, maxInterval));
        }

        yield return new WaitForSeconds(targetDelay);

        count = 1;
        if (target != null)
        {
            _hasHitTargets.Add(target);
        }
        if (target != null)
        {
            target = GetTarget(target.transform.position, radius);
        }
        for (int i = 0; i < count; i++)
        {

            if (target != null && !target.dead)
            {
                EffectToCha(target.id);
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(minInterval, maxInterval));
        }

        _flashing = false;
    }

    void EffectToCha(string targetId)
    {
        // The strike is recorded by target id before the target is resolved, so it can be
        // reapplied by id.
        RecordDirectParam("EffectToCha", targetId);

        BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetId);
        if (target == null)
        {
            return;
        }
        // Damage is the flat value for the current level, not a share of attack power.
        Hurt(target, levelDatas[level - 1].value);

        DoBuffTo(target);

        PlaySound();

        if (BgFlash.instance != null)
        {
            BgFlash.instance.Flash(bgFlashTime, bgFlashStayTime, BgFlashAlpha);
        }

        GameObject temp1 = Instantiate<GameObject>(bigFlashs[UnityEngine.Random.Range(0, bigFlashs.Length)]);
        temp1.transform.position = target.headPoint.position + bigFlashOffSet;

        GameObject temp2 = Instantiate<GameObject>(smallFlashs[UnityEngine.Random.Range(0, smallFlashs.Length)]);
        temp2.transform.position = target.middlePoint.position;
        if (target.bodyType == BodyTyp.Small)
        {
            temp2.transform.localScale = smallFlashSizes[0];
        }
        else if (target.bodyType == BodyTyp.Middle)
        {
            temp2.transform.localScale = smallFlashSizes[1];
        }
        else
        {
            temp2.transform.localScale = smallFlashSizes[2];
        }

        NormalEffect dark = Instantiate<NormalEffect>(puffDark);
        dark.transform.position = target.middlePoint.position;
        dark.Active();

        AutoDestroy auto1 = temp1.AddComponent<AutoDestroy>();
        auto1.time = 2;
        AutoDestroy auto2 = temp2.AddComponent<AutoDestroy>();
        auto2.time = 2;
        AutoDestroy auto3 = dark.gameObject.AddComponent<AutoDestroy>();
        auto3.time = 2;
    }

    protected void DoBuffTo(BaseCharactor target)
    {
        BaseBuff buff = Instantiate<BaseBuff>(flashFrozenBuff);
        // The buff instance is destroyed once it finishes, so each strike adds a fresh freeze for
        // frozenTime seconds.
        buff.destrotyAfterFinished = true;
        buff.timeLength = frozenTime;

        target.buffManager.AddBuff(buff);
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }

    void PlaySound()
    {
        if (sounds.Count > 0)
        {
            // Entries with a null SoundData or missing clip are skipped silently.
            SoundData d = sounds[UnityEngine.Random.Range(0, sounds.Count)];
            if (d != null && d.clip != null)
            {
                GlobalSoundManager.instance.PlaySound(d);
            }
        }
    }
}
