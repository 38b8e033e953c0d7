/*
 * Passive skill that fires a single ice ring at the character's position when it dies; enemies the
 * ring hits take the level's damage and a slow buff lasting slowTime. levelDatas also supplies the
 * max level, the per-level data and the character level each level requires.
 */
using UnityEngine;

public class SingleIceRingSkill : ABaseSkill
{
    public IceRingEffect ringPre;

    public float slowTime;
    public BaseBuff slowBuff;

    public ValueLevelData[] levelDatas;

    public override int GetMaxLevel()
    {
        return levelDatas.Length;
    }

    public override object GetLevelData(int level)
    {
        // Level is 1-based: level 1 reads index 0.
        return levelDatas[level - 1];
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();

        // This registration ties the ring to the character's death event.
        cha.AddOnDieEvent(OnDie);
    }

    void OnDie()
    {
        Active();
    }

    private void Active()
    {
        RecordDirectParam("Active");

        IceRingEffect ring = Instantiate<IceRingEffect>(ringPre);
        ring.transform.position = cha.transform.position;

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
        Hurt(target, levelDatas[level - 1].value);

        AddBuff(target);
    }

    private void AddBuff(BaseCharactor target)
    {
        BaseBuff buff = Instantiate<BaseBuff>(slowBuff);
        buff.timeLength = slowTime;
        target.buffManager.AddBuff(buff);
    }

    public override int CharactorLevelNeed(int level)
    {
        return levelDatas[level - 1].characorLevelNeed;
    }
}
