/*
 * Spawns a wind at the character's current target, if valid, with the first execute value as
 * damage.
 */
using UnityEngine;

[RequireComponent(typeof(WindEffectBehavior))]
public class RandomWindEffectExecutor : AbstractEffectExecutor {
    private WindEffectBehavior _windBehavior;

    void Awake() {
        if (_windBehavior == null) {
            _windBehavior = GetComponent<WindEffectBehavior>();
        }
    }

    public override void Execute(EffectExecuteData eData) {
        if (cha != null && CharactorUtil.IsValid(cha.currentTarget)) {
            Vector2 pos = cha.currentTarget.transform.position;
            _windBehavior.damage = eData.values[0];
            // cha is copied onto the behaviour on every run, as this executor does not override
            // OnSetCha.
            _windBehavior.cha = cha;
            _windBehavior.Active(pos);
        }

    }

    protected override void OnSetEffect() {
        if (_windBehavior == null) {
            _windBehavior = GetComponent<WindEffectBehavior>();
        }
        _windBehavior.effect = effect;
    }
}
