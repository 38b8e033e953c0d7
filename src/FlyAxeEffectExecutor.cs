/*
 * Throws fly axes one unit ahead of the character on its facing side, using the first execute
 * value as damage; values must not be empty.
 */
using UnityEngine;

[RequireComponent(typeof(FlyAxeEffectBehavior))]
public class FlyAxeEffectExecutor : AbstractEffectExecutor {
    private FlyAxeEffectBehavior _behavior;
    void Awake() {
        if (_behavior == null) {
            _behavior= GetComponent<FlyAxeEffectBehavior>();
        }
    }

    protected override void OnSetCha() {
        base.OnSetCha();
        _behavior.cha = cha;
    }

    public override void Execute(EffectExecuteData eData) {
        // Any facing other than Left throws to the right.
        Vector2 dis = new Vector2(1f,0f);
        if(cha.faceDirection == DirectionType.Left) {
            dis.x = -1f;
        }

        _behavior.damage = eData.values[0];
        _behavior.Active((Vector2)cha.transform.position+dis);
    }

    protected override void OnSetEffect() {
        if (_behavior == null) {
            _behavior = GetComponent<FlyAxeEffectBehavior>();
        }
        _behavior.effect = effect;
    }
}
