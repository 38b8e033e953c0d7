/*
 * An AI-driven skill that, once its cast animation succeeds, spawns ice rings on a series of
 * growing ellipses around the caster; each ring that hits an enemy deals level-based damage and
 * applies a timed slow buff. Update triggers Active, PlaySkill calls OnFinish, and OnFinish starts
 * DoActive, which launches one DoCreateEllipse coroutine per ellipse, ellipseInterval seconds
 * apart. Each ellipse coroutine places its rings at evenly spaced angles in shuffled order, one
 * every ringShowInterval. Ring hits go through EnterSkillHurt and end in SureHit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MulIceRingSkill : ACDChaSkill
{
    /// <summary>
    /// Growth of each ellipse's radii per index: with 0.5, ellipse 2 has (1 + 2 * 0.5) = 2 times
    /// the minimum radii.
    /// </summary>
    public float ellipseIntevalFactor = 0.5f;
    public IceRingEffect ringPre;
    public int ellipseCount;
    /// <summary>
    /// Number of rings on each ellipse, indexed by ellipse; its length also caps how many ellipses
    /// DoActive creates.
    /// </summary>
    public int[] ringCounts;
    public float minEllipseRadiusX;
    public float minEllipseRadiusY;
    public float ellipseInterval = 0.1f;
    public float ringShowInterval = 0.1f;

    public float slowTime;
    public BaseBuff slowBuff;

    public IntValueCDLevelData[] levelDatas;

    void Update()
    {
        // Only characters without player control cast automatically, and only when CanActive
        // allows it and the current target is valid and inside attack range.
        if (CanActive() && !cha.playerControl)
        {
            if (CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
            {
                Active();
            }
        }
    }

    private void Active()
    {
        if (PlaySkill(OnFinish))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinish(bool value)
    {
        if (value)
        {
            StartCoroutine("DoActive");
        }
    }

    IEnumerator DoActive()
    {
        // Clamped so ringCounts[ellipseIndex] stays in bounds: ellipseCount 5 with three entries
        // creates three ellipses.
        int count = ellipseCount;
        if (count > ringCounts.Length)
        {
            count = ringCounts.Length;
        }

        for (int i = 0; i < count; i++)
        {
            StartCoroutine(DoCreateEllipse(i));
            yield return new WaitForSeconds(ellipseInterval);
        }
    }

    IEnumerator DoCreateEllipse(int ellipseIndex)
    {
        // Seeded from the hash of the current time; it only supplies this ellipse's random
        // starting rotation.
        System.Random r = new System.Random(Time.time.GetHashCode());
        yield return new WaitForEndOfFrame();
        // Even angular spacing: 6 rings give 2π/6, about 1.047 radians, between neighbours.
        float angleInteval = 2 * Mathf.PI / ringCounts[ellipseIndex];

        float addAngle = (float) (r.NextDouble() * Mathf.PI * 2);

        float radiusX = minEllipseRadiusX*( 1 + ellipseIndex * ellipseIntevalFactor );
        float radiusY = minEllipseRadiusY*( 1 + ellipseIndex * ellipseIntevalFactor );

        List<int> indexList = new List<int>();

        for (int i = 0; i < ringCounts[ellipseIndex]; i++)
        {
            indexList.Add(i);
        }

        for (int i = 0; i < ringCounts[ellipseIndex]; i++)
        {
            // Picking and removing a random remaining slot each step places every slot exactly
            // once, in random order.
            int index = UnityEngine.Random.Range(0,indexList.Count);

            DoCreateRing( angleInteval * (indexList[index]) + addAngle, radiusX, radiusY);

            indexList.RemoveAt(index);

            yield return new WaitForSeconds(ringShowInterval);
        }
    }

    private void DoCreateRing(float angle, float xRadius, float yRadius)
    {
        Vector3 pos = cha.transform.position;
        pos.x += xRadius * Mathf.Cos(angle);
        pos.y += yRadius * Mathf.Sin(angle);
        // z is set to the final y, tying depth to vertical position.
        pos.z = pos.y;

        IceRingEffect ring = Instantiate<IceRingEffect>(ringPre);
        ring.transform.position = pos;

        ring.camp = cha.camp;
        ring.OnHitEvent += HitTarget;

        ring.Fire();
    }

    private void HitTarget(BaseCharactor target)
    {
        EnterSkillHurt(target);
    }

    protected override void SureHit(BaseCharactor target)
    {
        // Damage comes from the entry for the current level; level is 1-based, so level 1 reads
        // levelDatas[0].
        Hurt(target, (float)levelDatas[level-1].value);

        AddBuff(target);
    }

    private void AddBuff(BaseCharactor target)
    {
        // A new buff instance per hit, so each target gets its own copy with duration slowTime.
        BaseBuff buff = Instantiate<BaseBuff>(slowBuff);
        buff.timeLength = slowTime;
        target.buffManager.AddBuff(buff);
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
