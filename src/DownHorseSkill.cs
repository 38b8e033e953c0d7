/*
 * Drives a knight behaviour's two-life state from the skill level and relays the dismount moment
 * to a static event. Setting the owner casts its behaviour to KnightNPCBehavior and registers the
 * dismount callback. Every frame, Update copies the current level's percentages onto that
 * behaviour.
 */
using UnityEngine;
using System;

public class DownHorseSkill : ABaseSkill
{

    [Serializable]
    public class DownHorseSkillLevelData : BaseLevelData
    {
        public float attackPercent;
        public float getHurtPercent;
    }

    public DownHorseSkillLevelData[] levelDatas;
    /// <summary>
    /// Static, so one subscriber list is shared by every DownHorseSkill instance.
    /// </summary>
    public static Action<DownHorseSkill> OnActiveEvent;

    private KnightNPCBehavior _knBehavior;

    public override int GetMaxLevel()
    {
        return levelDatas.Length;
    }

    public override object GetLevelData(int level)
    {
        return levelDatas[level - 1];
    }

    public override int CharactorLevelNeed(int level)
    {
        return levelDatas[level - 1].characorLevelNeed;
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();
        // This is a direct cast, so an owner whose behaviour is not a KnightNPCBehavior throws
        // here.
        _knBehavior = (KnightNPCBehavior)cha.behaviour;
        _knBehavior.SetDownHorseEvent(OnDownHorse);
    }

    void Update()
    {
        if (_knBehavior != null)
        {
            // The values are reapplied each frame, so a level change takes effect on the next
            // Update.
            if (level > 0)
            {
                _knBehavior.towLife = true;
                _knBehavior.attackPercent = levelDatas[level - 1].attackPercent;
                _knBehavior.getHurtPercent = levelDatas[level - 1].getHurtPercent;
            }
            else
            {
                _knBehavior.towLife = false;
            }
        }
    }

    private void OnDownHorse()
    {

        // Any exception from a listener is swallowed, so the dismount flow continues even if a
        // subscriber fails.
        try
        {
            if (OnActiveEvent != null)
            {
                OnActiveEvent(this);
            }
        }
        catch
        { }
    }

}
