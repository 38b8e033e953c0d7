/*
 * On a roll when its character takes a normal attack, this spawns a ring effect on the character.
 * After delayTime it damages and slows every valid enemy inside an ellipse around the character's
 * position at that moment.
 */
using UnityEngine;
using System.Collections;

public class RachelRing : ABaseSkill
{
    [System.Serializable]
    public class RachelRingLevelData : BaseLevelData
    {
        [Range(0f, 100f)]
        public float chance;
        public int power;
    }

    public float delayTime;
    public NormalEffect ringPre;

    public float radiusX;
    public float radiusY;
    public float slowTime;

    public BaseBuff slowBuff;

    public SoundData sound;

    public RachelRingLevelData[] levelDatas;

    private BaseCharactor temp;

    public override int GetMaxLevel()
    {
        return levelDatas.Length;
    }

    public override object GetLevelData(int level)
    {
        return levelDatas[level - 1];
    }

    /// <summary>
    /// Inspects incoming hurt data: only normal attacks aimed at this skill's character can trigger
    /// the ring.
    /// </summary>
    public override void WrapHurtData(HurtData hurtData)
    {
        if (GameVedioManager.instance.mode == GameVedioMode.rePlay)
            return;

        if(level > 0)
        {
            if(hurtData.to == cha)
            {
                if(hurtData.fromType == HurtFromType.NormalAttack)
                {
                    // Chance 25 means a roll below 25 out of 0..100.
                    if(Random.Range(0f, 100f) < levelDatas[level - 1].chance)
                    {
                        Active();
                    }
                }
            }
        }
    }

    private void Active()
    {
        RecordDirectParam("Active");

        StartCoroutine(DoActive());
    }

    IEnumerator DoActive()
    {
        GlobalSoundManager.instance.PlaySound(sound);

        var newRing = Object.Instantiate(ringPre) as NormalEffect;
        newRing.transform.SetParent(cha.transform);
        newRing.transform.localPosition = Vector3.zero;
        newRing.transform.localScale = Vector3.one;
        newRing.Active();
        newRing.SetDestroyDelay(2f);

        // The ellipse is measured after the delay, so enemies that leave during it are not hit.
        yield return new WaitForSeconds(delayTime);

        for(int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if(CharactorUtil.IsValid(temp))
            {
                if(temp.camp != cha.camp)
                {
                    DoTarget(temp);
                }
            }
        }
    }

    private void DoTarget(BaseCharactor target)
    {
        float chaXDis = target.transform.position.x - cha.transform.position.x;
        float chaYDis = target.transform.position.y - cha.transform.position.y;

        // Ellipse test with radiusX and radiusY; an enemy at dx = radiusX and dy = 0 scores
        // exactly 1 and is included.
        if(chaXDis * chaXDis / (radiusX * radiusX) + chaYDis * chaYDis / (radiusY * radiusY) <= 1)
        {
            EnterSkillHurt(target);
        }
    }

    protected override void SureHit(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].power);
        AddBuff(target);
    }
    private void AddBuff(BaseCharactor target)
    {
        // Cloned for each target, each lasting slowTime.
        var buff = Object.Instantiate(slowBuff) as BaseBuff;
        buff.timeLength = slowTime;
        target.buffManager.AddBuff(buff);
    }

    public override int CharactorLevelNeed(int level)
    {
        return levelDatas[level - 1].characorLevelNeed;
    }
}
