/*
 * Throws two axes, one with upThrow set and one without, from the caster's middle point toward the
 * target x at the caster's middle height; each hit outside replay hurts for the damage field and,
 * unless missed, shows a large blood tip.
 */
using UnityEngine;

public class FlyAxeEffectBehavior : AbstractChaEffectBehavior {
    public RoFlyAxe  roFlyAxePre;

    [HideInInspector]
    public int damage;

    private Vector2 _taregetPos;
    public void Active(Vector2 targetPos) {
        _taregetPos = targetPos;
        ThrowRoFlyAxe(true);
        ThrowRoFlyAxe(false);
    }

    private void ThrowRoFlyAxe(bool fromUp) {
        RoFlyAxe roFlyAxe = GameObject.Instantiate<RoFlyAxe>(roFlyAxePre);
        roFlyAxe.camp = cha.camp;
        roFlyAxe.upThrow = fromUp;
        Vector2 targetPos = _taregetPos;
        targetPos.y = cha.middlePoint.position.y;
        roFlyAxe.OnHitEvent += OnHit;
        roFlyAxe.Active(cha.middlePoint,targetPos);
    }

    private void OnHit(BaseCharactor target,bool fromLeft) {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay) {
            HurtData hurtData = new HurtData();
            hurtData.point = damage;
            hurtData.to = target;
            DoHurtData(hurtData);
            if (!hurtData.miss) {
                ShowHurtTip(target.id, fromLeft);
            }
        }
    }
    private void ShowHurtTip(string targetId, bool fromLeft) {
        // Looks the target up again by id and shows nothing if it is no longer found.
        BaseCharactor hurtCha = GameScriptManager.instance.GetCha(targetId);
        if (hurtCha != null) {
            EFXManager.instance.ShowBigBlood(hurtCha, fromLeft);
        }
    }
}
