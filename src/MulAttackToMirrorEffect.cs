/*
 * After each non-missed hit on a mirror copy that is not a cure, this scales the damage to
 * damagePercent of its value: 300 turns 100 into 300.
 */
using UnityEngine;

public class MulAttackToMirrorEffect : AEffect 
{
    [Header("对幻像造成伤害的百分比")]
    public float damagePercent;
	protected override void OnSetCha (BaseCharactor charactor)
	{
		base.OnSetCha (charactor);
		charactor.AddOnAfterAttackEvent (AfterAttack);
	}

    private void AfterAttack(HurtData hd)
    {
        if(!hd.miss && hd.to != null && hd.to.iSMirroring && hd.hurtType != HurtType.Cure)
        {
            hd.point *= damagePercent / 100f;
        }
    }
}
