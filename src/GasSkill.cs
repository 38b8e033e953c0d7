/*
 * Drops a poison gas cloud on a random enemy whenever the skill is ready. FindTarget collects
 * every valid enemy from the global character list. Active records the spell time and spawns a
 * GasSkillEffect. It hands the effect the camp, damage, lifetime and hurt type, then starts it,
 * with no cast animation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 毒气技能,该技能会给予毒气信息给场景
/// </summary>
public class GasSkill : ACDChaSkill
{
    public GasSkillEffect gasSkillEffectPre;
    public GasSkillLevelData[] levelDatas;
    [System.Serializable]
    public class GasSkillLevelData : BaseCDSkillLevelData
    {
        public float gasTime;
        public int damage;
    }

    void Update()
    {
        if (this.CanActive())
        {
            this.FindTarget();
        }
    }

    BaseCharactor temp;
    readonly List<BaseCharactor> _templist = new List<BaseCharactor>();

    /// <summary>
    /// 寻找目标
    /// </summary>
    private void FindTarget()
    {
        this._templist.Clear();
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (temp.IsValid() && temp.camp != this.cha.camp)
            {
                this._templist.Add(temp);
            }
        }
        if (this._templist.Count > 0)
        {
            this.Active(this._templist[Random.Range(0, this._templist.Count)]);
        }
    }

    private void Active(BaseCharactor target)
    {
        if (target != null)
        {
            this.SetLastSpellTime(Time.time);
            GasSkillEffect gasEffect = Instantiate(this.gasSkillEffectPre);
            // Subtracting offSet places the effect so that its offset point, not its pivot, lands
            // on the target's position.
            gasEffect.transform.position = target.transform.position - new Vector3(gasEffect.offSet.x, gasEffect.offSet.y, 0f);
            gasEffect.skill = this;
            gasEffect.camp = this.cha.camp;
            // level is 1-based: level 1 reads levelDatas[0].
            gasEffect.damage = this.levelDatas[this.level - 1].damage;
            gasEffect.lifeTime = this.levelDatas[this.level - 1].gasTime;
            gasEffect.hurtType = hurtType;
            gasEffect.Active();
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return this.levelDatas;
    }
}
