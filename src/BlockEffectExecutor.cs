/*
 * Forwards cha and effect to BlockEffectBehavior and, per executed id, writes the matching value
 * into its damage field before starting a block sequence on that target; values needs at least as
 * many entries as ids.
 */
using UnityEngine;

[RequireComponent(typeof(BlockEffectBehavior))]
public class BlockEffectExecutor : AbstractEffectExecutor {
    private BlockEffectBehavior _beBehavior;
    void Awake() {
        if (_beBehavior == null) {
            _beBehavior = GetComponent<BlockEffectBehavior>();
        }
    }
    protected override void OnSetCha() {
        if (_beBehavior != null) {
            _beBehavior.cha = cha;
        }
    }

    public override void Execute(EffectExecuteData eData) {
        for (int i = 0; i < eData.ids.Count; i++) {
            _beBehavior.damage= eData.values[i];
            _beBehavior.Active(eData.ids[i]);
        }
    }

    /// <summary>
    /// Fetches lazily, as the effect may be assigned before Awake has run.
    /// </summary>
    protected override void OnSetEffect() {
        if (_beBehavior == null) {
            _beBehavior = GetComponent<BlockEffectBehavior>();
        }
        _beBehavior.effect = effect;
    }
}
