/*
 * One-time item heal: Enter plays the cure effect at a random local offset, and when the effect
 * finishes the character is healed by amount through CharactorUtil.Hurt with a Cure hurt type.
 */
using UnityEngine;

/// <summary>
/// 道具治疗 一次
/// </summary>
public class ItemSingleCureBuff : BaseBuff
{
    public NormalEffect cureEffect;
    public Vector2 randomPosSize;
    private void Awake()
    {
        cureEffect.SetOnFinishEvent(OnFinishAni);
    }
    protected override void Enter()
    {
        base.Enter();
        cureEffect.Active();
        //在假定的治疗范围内随机产生一个位置
        Vector3 pos =new Vector3(Random.Range(-randomPosSize.x, randomPosSize.x), Random.Range(-randomPosSize.y, randomPosSize.y), 0);
        // The offset is uniform within ±randomPosSize on each axis.
        cureEffect.transform.localPosition = pos;
        cureEffect.SetOnFinishEvent(OnFinishAni);
    }

    private void OnFinishAni(NormalEffect effect)
    {
        HurtData hd = new HurtData();
        hd.hurtType = HurtType.Cure;
        WrapHurtData(hd);
        CharactorUtil.Hurt(hd);
    }
}
