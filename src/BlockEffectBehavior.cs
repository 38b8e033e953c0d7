/*
 * Active runs the block sequence as a coroutine outside replay, while ActiveAt places a single
 * block at once; both end in CreateBlock, which records the position, spawns a RoadBlock and
 * stuns, optionally lifts and damages every valid enemy inside its area. Callers write the damage
 * field before each Active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 阻拦效果行为
/// 在目标附近依次生成障碍，障碍范围内的敌人被赋予昏迷buff，可选把目标顶起来并造成伤害
/// </summary>
public class BlockEffectBehavior : AbstractChaEffectBehavior {
    /// <summary>
    /// 出现音效
    /// </summary>
    public SoundData blockSound;
    /// <summary>
    /// 赋予目标昏迷buff的预设
    /// </summary>
    public BaseBuff stunBuffPre;
    /// <summary>
    /// 是否把目标顶起来
    /// </summary>
    [Tooltip("是否把目标顶起来")]
    public bool upTarget;

    /// <summary>
    /// 伤害类型
    /// </summary>
    public HurtType hurtType;

    /// <summary>
    /// 障碍预设
    /// </summary>
    public RoadBlock roadBlockPre;
    /// <summary>
    /// 是否切线生成障碍
    /// </summary>
    [Tooltip("是否切线生成障碍")]
    public bool tangentBlock;
    /// <summary>
    /// 障碍物数量
    /// </summary>
    public int blockCount;
    /// <summary>
    /// 障碍物之间的距离
    /// </summary>
    [Tooltip("障碍物之间的距离")]
    public float blockBetweenDis = 0.3f;
    /// <summary>
    /// 障碍物交错生成，离中心线最大距离
    /// </summary>
     [Tooltip("障碍物交错生成，离中心线最大距离")]
    public float blockStaggeredMaxDis = 0.15f;
    /// <summary>
    /// 生成障碍物间隔时间
    /// </summary>
   [Tooltip("生成障碍物间隔时间")]
    public float blockInterval = 0.1f;
    /// <summary>
    /// 障碍物持续时间
    /// </summary>
    public float blockTime;
    /// <summary>
    /// 昏迷时间
    /// </summary>
    public float stunTime;
    /// <summary>
    /// 攻击力
    /// </summary>
    public int damage;

    private void Awake() {
        RegisterScript();
    }
    public void Active(string targetId) {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay) {
            StartCoroutine("DoActive", targetId);
        }
    }
    /// <summary>
    /// Captured before the first yield, since StartCoroutine runs this body up to there at once; a
    /// caller setting damage again for another target does not change this sequence, as damage is
    /// restored before each block.
    /// </summary>
    private IEnumerator DoActive(string targetId) {
        int hurtPoint = damage;
        BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetId);
        if (target != null) {
            float r = target.bodySize.x / 2;
            Vector2 direction = target.transform.position - cha.transform.position;
            // The right-to-up rotation turns the caster-to-target direction 90 degrees
            // counter-clockwise, giving the perpendicular used for the tangent shift and the
            // stagger.
            Quaternion q = Quaternion.FromToRotation(Vector2.right, Vector2.up);
            Vector2 orthoDirection = q * direction;
            Vector2 normalOrthoDirection = orthoDirection.normalized;
            Vector2 point = target.transform.position;
            // In tangent mode the line's centre moves half the target's body width to a random
            // side, and the line is re-aimed from the caster through that point.
            if (tangentBlock) {
                orthoDirection = normalOrthoDirection * r;
                if (Random.Range(0, 2) == 0) {
                    orthoDirection = orthoDirection * -1;
                }
                point = (Vector2)target.transform.position + orthoDirection;
                direction = point - (Vector2)cha.transform.position;
            }
            direction = direction.normalized;

            for (int i = 0; i < blockCount; i++) {
                yield return new WaitForSeconds(blockInterval);

                // Blocks alternate around point: i=0 at the centre, i=1 one step further from the
                // caster, i=2 one step nearer, i=3 two steps further, i=4 two steps nearer.
                int index = (i + 1) / 2;
                int sign = (i) % 2;

                Vector2 blockPos = (float)index * direction * blockBetweenDis;
                if (sign == 0) {
                    blockPos = blockPos * -1f;
                }
                blockPos = point + blockPos;
                // The stagger is 0 to blockStaggeredMaxDis along the unflipped perpendicular, so
                // it always falls on the same side of the line.
                blockPos = blockPos + normalOrthoDirection * Random.Range(0, blockStaggeredMaxDis);
                damage = hurtPoint;
                CreateBlock(blockPos);
            }
        }
    }
    public void ActiveAt(Vector2 pos) {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay) {
            CreateBlock(pos);
        }
    }
    private void CreateBlock(Vector2 pos) {
        RecordDirectParam("CreateBlock", pos);

        if (GlobalSoundManager.instance != null) {
            GlobalSoundManager.instance.PlaySound(blockSound);
        }

        Vector3 v3 = pos;
        // z is set to y, so a block lower on the screen gets a smaller z.
        v3.z = v3.y;


        RoadBlock block = Instantiate<RoadBlock>(roadBlockPre);
        block.transform.position = v3;

        block.Show(blockTime);

        // Targets are gathered first and hurt afterwards, so hurting runs outside the loop over
        // the shared character list.
        List<BaseCharactor> hurtChas = new List<BaseCharactor>();
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
            BaseCharactor target = GameScriptManager.instance.allChasList[i];
            if (CharactorUtil.IsValid(target) && target.camp != cha.camp && block.InSizeArea(target.transform.position)) {
                hurtChas.Add(target);
            }
        }
        for (int i = 0; i < hurtChas.Count; i++) {
            DoHurtTarget(hurtChas[i]);
        }
    }
    /// <summary>
    /// Each target gets its own stun buff instance lasting stunTime; a damage of zero or less stuns
    /// without hurting.
    /// </summary>
    private void DoHurtTarget(BaseCharactor target) {
        if (target != null) {
            BaseBuff stunBuff = GameObject.Instantiate<BaseBuff>(stunBuffPre);
            stunBuff.timeLength = stunTime;
            target.buffManager.AddBuff(stunBuff);

            if (upTarget) {
                target.bodyRoot.UpAndDown();
            }


            if (damage > 0) {
                HurtData hd = new HurtData();
                hd.point = damage;
                hd.to = target;
                DoHurtData(hd);
            }
        }
    }
}
