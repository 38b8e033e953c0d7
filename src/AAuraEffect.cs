/*
 * Aura effect base that joins ChaAuraEffectManager once its character is set and leaves it on
 * destroy, both skipped for mirrored characters; subclasses override the property and hurt-data
 * hooks, which by default do nothing.
 */
using UnityEngine;

public abstract class AAuraEffect : AEffect {

    public bool superposition;

    protected override void OnSetCha(BaseCharactor charactor) {
        base.OnSetCha(charactor);
        if (!cha.iSMirroring) {
            ChaAuraEffectManager.instance.Register(this);
        }
    }

    public virtual PropertyEntity GetPropertyAdditionForTarget(BaseCharactor target) {
        return null;
    }


    public virtual void AuraWrapHurtData(HurtData hd) {

    }

    protected override void OnDestroy() {
		if (!cha.iSMirroring) {
			ChaAuraEffectManager.instance.UnRegister(this);
		}
		base.OnDestroy();
    }
}
