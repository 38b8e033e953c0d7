/*
 * Drops a KaitoFootPrintRing at the character's feet while it runs toward a valid target. There is
 * no cast animation, so activation goes straight to spawning the ring, and the ring is given this
 * level's slow values.
 */
using UnityEngine;

public class KaitoRingSkill : ACDChaSkill
{

    [System.Serializable]
    public class KaitoRingSkillLevelData : BaseCDSkillLevelData
    {
        public float slowMovePercent;
        public float slowAttackPercent;
        public float buffTime;
    }

    public KaitoFootPrintRing footRingPre;

    public KaitoRingSkillLevelData[] levelDatas = null;

    void Update()
    {
        if(CanActive() && CharactorUtil.IsValid(cha.currentTarget))
        {
            if(cha.isRunning)
            {
                Active();
            }
        }
    }

    /// <summary>
    /// Overridden without an animation step. The cooldown passes only when Time.time exceeds
    /// lastSpellTime + CD; last cast at 10 with CD 5 allows the next cast after 15.
    /// </summary>
    protected override bool CanActive()
    {
        if (GameVedioManager.instance.mode == GameVedioMode.rePlay)
            return false;

        if (GameManager.instance == null || level <= 0 || !CharactorUtil.IsValid(cha) || !GameManager.instance.isBegin || GameManager.instance.paused)
            return false;

        if (lastSpellTime + GetCurrentLevelCD() >= Time.time)
            return false;

        return true;
    }

    private void Active()
    {
        RecordDirectParam("Active");

        SetLastSpellTime(Time.time);

        // Called directly with true because no animation callback is involved.
        OnFinishSkill(true);

        PlaySound(successPlaySkillAniSound);
    }

    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            var ring = Object.Instantiate(footRingPre) as KaitoFootPrintRing;
            ring.camp = cha.camp;
            ring.buffTime = levelDatas[level - 1].buffTime;
            ring.slowMovePercent = levelDatas[level - 1].slowMovePercent;
            ring.slowAttackPercent = levelDatas[level - 1].slowAttackPercent;
            ring.transform.position = cha.transform.position;
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
