/*
 * Spawns count clones around the character through AvatarEffectBehavior, which receives the same
 * cha and effect. When the effect carries a SuitItem, it waits for the character's init event and
 * bans the effect if any equipped item's effect also uses an avatar executor. Execute rolls
 * positions only outside replay and for non-mirrored characters, then records them before handing
 * them on.
 */
using UnityEngine;
using Syrivel.plugins;

[RequireComponent(typeof(AvatarEffectBehavior))]
public class AvatarEffectExecutor : AbstractEffectExecutor {

    private AvatarEffectBehavior _eBehavior;

   private SuitItem suit;

    /// <summary>
    /// 随机位置离主身的最小距离
    /// </summary>
    [Tooltip("分身随机位置离主身X与Y轴最小值")]
    public float minDis=0.3f;

    /// <summary>
    /// 随机位置离主身的最大距离
    /// </summary>
    [Tooltip("分身随机位置离主身X与Y轴最大值")]
    public float maxDis=0.5f;
    /// <summary>
    /// 分身个数
    /// </summary>
    public int count=2;

    void Awake() {
        _eBehavior = GetComponent<AvatarEffectBehavior>();
    }
    /// <summary>
    /// Uses the behaviour cached in Awake, so the effect must be set after Awake. The suit lookup
    /// and event subscription happen at most once, guarded by suit being null.
    /// </summary>
    protected override void OnSetEffect() {
        _eBehavior.effect = effect;

        if(effect!=null && suit == null)    {
            suit = effect.GetComponent<SuitItem>();
            if (suit != null) {
                cha.OnFinishInitEvent += OnFinishInit;
            }          
        }
    }

    /// <summary>
    /// Scans every item of the character; the first whose Effect has an AvatarEffectExecutor prefab
    /// leaves this effect banned, otherwise it is unbanned.
    /// </summary>
    private void OnFinishInit() {
        bool defOpen = true;
        for (int i = 0; i < cha.itemManager.items.Count; i++) {//如果没有其它装载装备item
            ABaseItem item = cha.itemManager.items[i];
            if(item != null) {
                Effect ef = item.GetComponent<Effect>();
                if(ef!=null && ef.executorPre!=null&& ef.executorPre is AvatarEffectExecutor) {
                    defOpen = false;
                    break;
                }
            }
        }
        if (defOpen) {
            effect.ban = false;
        } else {
            effect.ban = true;
        }
    }

    /// <summary>
    /// Unsubscribes only in the case where OnSetEffect subscribed.
    /// </summary>
    protected override void OnDestroy() {
        if (suit != null && cha != null) {
            cha.OnFinishInitEvent -= OnFinishInit;
        }
        base.OnDestroy();
    }

    private void Start() {
        RegisterScript();
    }

    protected override void OnSetCha() {
        base.OnSetCha();
        _eBehavior.cha = cha;
    }

    public override void Execute(EffectExecuteData eData) {
        if(GameVedioManager.instance.mode != GameVedioMode.rePlay && !cha.iSMirroring) { 
            int xSign = UnityEngine.Random.Range(0, 2);//方向信息
            if (xSign == 0) {
                xSign = -1;
            }

            int ySign = UnityEngine.Random.Range(0, 2);//方向信息
            if (ySign == 0) {
                ySign = -1;
            }
            // Each clone offset is minDis to maxDis on both axes; the x offset takes its sign from
            // ySign and the y offset from xSign. The first try, then its y-mirror, x-mirror and
            // both-mirror are tested in turn, and each walkable hit sets the signs so the next
            // clone starts on the same x side and the opposite y side; if none is walkable the
            // last candidate is kept. Example: ySign -1, xSign 1 gives (-xdis, +ydis); if
            // walkable, the next clone tries (-xdis, -ydis).
            Vector2[] poss = new Vector2[count];
            for (int i = 0; i < poss.Length; i++) {
                float xdis = UnityEngine.Random.Range(minDis, maxDis);
                float ydis = UnityEngine.Random.Range(minDis, maxDis);
                Vector2 pos = new Vector2(xdis * ySign, xSign * ydis) + (Vector2)cha.transform.position;
                GridNode node = MapGridFactory.instance.GetNode(pos);
                if (node != null && node.walkable) {
                    xSign = xSign * -1;
                } else {
                    pos = new Vector2(xdis * ySign, -xSign * ydis) + (Vector2)cha.transform.position;
                    node = MapGridFactory.instance.GetNode(pos);
                    if (node == null || !node.walkable) {
                        pos = new Vector2(-xdis * ySign, xSign * ydis) + (Vector2)cha.transform.position;
                        node = MapGridFactory.instance.GetNode(pos);
                        if (node != null && node.walkable) {
                            ySign = ySign * -1;
                            xSign = xSign * -1;
                        } else {
                            pos = new Vector2(-xdis * ySign, -xSign * ydis) + (Vector2)cha.transform.position;
                            node = MapGridFactory.instance.GetNode(pos);
                            if (node != null && node.walkable) {
                                ySign = ySign * -1;
                            }

                        }
                    }
                }

                poss[i] = pos;
            }
            Active(poss);
        }

    }

    private void Active(Vector2[] poss) {
        RecordArrayParam("Active", poss);
        _eBehavior.Active(poss);
    }
}
