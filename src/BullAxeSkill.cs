/*
 * Automatic skill for a character that is not player-controlled: when its target is in range it
 * plays the skill animation, and on success fans count BullAxePath projectiles around the
 * character's middle point. Their hits go through EnterSkillHurt, which is skipped during replay,
 * and SureHitWithDirection applies the current level's damage.
 */
using UnityEngine;

public class BullAxeSkill : ACDChaSkill
{
    public SoundData hitSound;
    public BullAxePath axePre;
    public ValueCDSkillLevelData[] levelDatas;
    public int count = 5;

    void Update()
    {
        if (CanActive() && !cha.playerControl && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha,cha.currentTarget))
        {
            Active();
        }
    }

    void Active()
    {
        if (PlaySkill(OnFinishSkill))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            // Even spacing from a random start: count 5 gives steps of 2π/5 ≈ 1.26 rad, so the
            // five axes begin a fifth of a lap apart.
            float dAngle = Mathf.PI * 2 / count;
            float angle = Random.Range(0, 2 * Mathf.PI);
            for (int i = 0; i < count; i++)
            {
                CreateAxe(angle + i * dAngle);
            }
        }
    }

    void CreateAxe(float angle)
    {
        BullAxePath axe = Instantiate(axePre) as BullAxePath;
        axe.OnHitEvent = OnHit;
        axe.camp = cha.camp;
        axe.target = cha.middlePoint.gameObject;
        axe.angle = angle;

        axe.BeginMove();
    }

    void OnHit(BaseCharactor target, bool fromLeft)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            EnterSkillHurt(target, fromLeft);
        }
    }

    protected override void SureHitWithDirection(BaseCharactor target, bool hurtFromLeft)
    {
        DirectionType direction = DirectionType.Right;
        if (hurtFromLeft)
        {
            direction = DirectionType.Left;
        }
        // level is 1-based; level 1 reads levelDatas[0].
        Hurt(target,levelDatas[level-1].value,direction);
        ShowHurtTip(target.id, hurtFromLeft);
        target.soundManager.PlayOneShot(hitSound);
    }

    void ShowHurtTip(string targetId, bool fromLeft)
    {
        RecordDirectParam("ShowHurtTip", targetId, fromLeft);
        // The character may be gone by this id; no blood effect is shown then.
        BaseCharactor target = GameScriptManager.instance.GetCha(targetId);
        if (target != null)
        {
            EFXManager.instance.ShowBigBlood(target, fromLeft);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
