/*
 * Gives its character a timed attack buff each time an enemy of another camp dies. It listens to
 * the global death event from Start.
 */
using UnityEngine;

public class KaitoSoulSkill : ABaseSkill
{
    [System.Serializable]
    public class KaitoSoulSkillLevelData : BaseLevelData
    {
        public int addAttack;
        public float buffTime;
    }

    public BaseBuff addAttackBuff;

    public KaitoSoulSkillLevelData[] levelDatas;

    void Start()
    {
        GlobalEventManager.ListenChaDieEvent(OnSomeOneDie);
    }

    void OnSomeOneDie(BaseCharactor target)
    {
        // Level 0 means the skill is not learned, and it also guards the level - 1 index below.
        if (level == 0)
            return;

        if(target != null && CharactorUtil.IsValid(cha))
        {
            if(target.camp != cha.camp)
            {
                var attackBuff = Object.Instantiate(addAttackBuff) as BaseBuff;
                attackBuff.timeLength = levelDatas[level - 1].buffTime;
                // Each death adds a separate cloned buff.
                attackBuff.property.attackPower = levelDatas[level - 1].addAttack;
                cha.buffManager.AddBuff(attackBuff);
            }
        }
    }

    public override int CharactorLevelNeed(int level)
    {
        if (level == 0)
            return 0;

        return levelDatas[level - 1].characorLevelNeed;
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Length;
    }

    public override object GetLevelData(int level)
    {
        if (level == 0)
            return null;

        return levelDatas[level - 1];
    }
}
