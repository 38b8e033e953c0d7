/*
 * Plays a throwing animation at a target in attack range and, on success, throws two axes, one
 * with upThrow set and one without, toward the target's x position at the caster's middle height.
 * Each axe hit goes through EnterSkillHurt to SureHitWithDirection, which deals the level's damage
 * from the hit side, shows a big blood effect and plays a hit sound. Hits are ignored in replay
 * mode.
 */
using UnityEngine;

public class RoFlyAxeSkill : ACDChaSkill
{
    public RoFlyAxe roFlyAxePre;

    public SoundData hitSound;

    public ValueCDSkillLevelData[] levelDatas;

    private Vector2 _taregetPos;

    /// <summary>
    /// Animation parameter passed to PlayOtherSkill.
    /// </summary>
    public string aniSkillParam = "throw";
    void Update()
    {

        if (CanActive())
        {
            if (CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
            {
                Active(cha.currentTarget.transform.position);
            }
        }

    }

    void Active(Vector2 targetPos)
    {
        if (PlayOtherSkill(aniSkillParam, OnFinishSkill))
        {
            RecordDirectParam("Active", targetPos);
            _taregetPos = targetPos;

            cha.behaviour.SetSkillFaceTarget(_taregetPos);
        }
    }

    void OnFinishSkill(bool result)
    {
        if (result)
        {
            ThrowRoFlyAxe(true);
            ThrowRoFlyAxe(false);
        }
    }

    private void ThrowRoFlyAxe(bool fromUp)
    {
        RoFlyAxe axe = Instantiate<RoFlyAxe>(roFlyAxePre);
        axe.camp = cha.camp;
        axe.upThrow = fromUp;

        Vector2 targetPos = _taregetPos;
        // Aiming uses the caster's middle height, so only the target's x decides the throw.
        targetPos.y = cha.middlePoint.position.y;

        axe.OnHitEvent += OnHit;
        axe.Active(cha.middlePoint, targetPos);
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
        // hurtFromLeft true maps to DirectionType.Left, otherwise Right.
        DirectionType type = DirectionType.Right;
        if (hurtFromLeft)
        {
            type = DirectionType.Left;
        }

        Hurt(target, levelDatas[level - 1].value, type);
        ShowHurtTip(target.id, hurtFromLeft);
        target.soundManager.PlayOneShot(hitSound);
    }

    private void ShowHurtTip(string targetId, bool fromLeft)
    {
        RecordDirectParam("ShowHurtTip", targetId,fromLeft);
        // This local cha is the hit target and shadows the caster field.
        BaseCharactor cha = GameScriptManager.instance.GetCha(targetId);
        if (cha != null)
        {
            EFXManager.instance.ShowBigBlood(cha, fromLeft);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
