/*
 * Outside replay, picks a random walkable point within range of the character and records it under
 * "Active" before handing it to CallFriendEffectBehavior.
 */
using Syrivel.plugins;
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(CallFriendEffectBehavior))]
public class CallFriendEffectExecutor : AbstractEffectExecutor {
    public Vector2 range;

    private CallFriendEffectBehavior _beBehavior;
    void Awake() {
        if (_beBehavior == null) {

            _beBehavior = GetComponent<CallFriendEffectBehavior>();
        }
    }

    private void Start() {
        RegisterScript();
    }

    public override void Execute(EffectExecuteData eData) {
        if(GameVedioManager.instance.mode != GameVedioMode.rePlay) {
            StartCoroutine(DoExecute());
        }
    }

    /// <summary>
    /// Uses the behaviour cached in Awake, so cha must be set after Awake.
    /// </summary>
    protected override void OnSetCha() {
        base.OnSetCha();
        _beBehavior.cha = cha;
    }

    /// <summary>
    /// Samples a point up to range.x and range.y from the character on each axis; on a missing or
    /// non-walkable node it retries on the next frame, with no limit on attempts.
    /// </summary>
    private IEnumerator DoExecute() {
        while (true) {
            Vector2 pos = new Vector2(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y)) + (Vector2)cha.transform.position;
            GridNode node = MapGridFactory.instance.GetNode(pos);
            if (node != null && node.walkable) {
                Active(pos);
                break;
            } else {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private void Active(Vector2 pos) {
        RecordDirectParam("Active", pos);
        _beBehavior.Active(pos);
    }


    protected override void OnSetEffect() {
        if (_beBehavior == null) {

            _beBehavior = GetComponent<CallFriendEffectBehavior>();
        }
        _beBehavior.effect = effect;
    }
}
