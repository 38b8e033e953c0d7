/*
 * When the cooldown allows and the attack area holds enemies, picks one at random and plays the
 * skill; when the animation finishes, a stone is dropped on that enemy's position at that moment.
 * On landing, outside replay, every valid enemy inside the stone's rectangle is hurt and stunned
 * for the level's stunTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropStoneSkill : ACDChaSkill
{
    public DropStone dropStonePre;
    public StunBuff stunBuffPre;
    public StunSkillLevelDataEntity[] levelDatas;

    void Update()
    {
        if (CanActive() )
        {
            List<BaseCharactor> list = cha.attackArea.validEnimies;
            if (list.Count > 0 )
            {
                // The int overload excludes the upper bound, so the index stays valid.
                Active(list[Random.Range(0,list.Count)].id);
            }
        }
    }

    string _targetId;
    void Active(string targetId)
    {
        if (PlaySkill(OnFinishSkill))
        {
            // Stored only when PlaySkill accepts, and read back in OnFinishSkill.
            _targetId = targetId;
            RecordDirectParam("Active", targetId);
        }
    }

    void OnFinishSkill(bool result)
    {
        if (result)
        {
            BaseCharactor target = GameScriptManager.instance.GetCha(_targetId);
            // If the target is gone by then, no stone falls.
            if (target != null)
            {
                DropStone stone = Instantiate(dropStonePre) as DropStone;
                stone.OnArriveEvent += OnArrive;
                stone.DropTo(target.transform.position);
            }
        }
    }

    private BaseCharactor temp;
    void OnArrive(DropStone stone)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if(CharactorUtil.IsValid(temp) && temp.camp!= cha.camp && stone.InRectSize(temp.transform.position) )
                {
                    EnterSkillHurt(temp);
                }
            }
        }
    }

    protected override void SureHit(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].power);
        StunBuff buff = Instantiate(stunBuffPre) as StunBuff;
        buff.timeLength = levelDatas[level - 1].stunTime;
        target.buffManager.AddBuff(buff);
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
