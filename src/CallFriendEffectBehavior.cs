/*
 * Summons a temporary ally: a birth effect plays at the given position, and when it finishes a
 * random prefab from friendPres is spawned there on the caster's camp, owned by the caster and set
 * to destroy itself after lifeTime.
 */
using UnityEngine;

public class CallFriendEffectBehavior : AbstractChaEffectBehavior {
    /// <summary>
    /// 伙伴预设数组
    /// </summary>
    public BaseCharactor[] friendPres;
    /// <summary>
    /// 出生特效预设
    /// </summary>
    public NormalEffect birthEffectPre;
    /// <summary>
    /// 离开特效
    /// </summary>
    public NormalEffect fadeOutEffectPre;
    /// <summary>
    /// 存活时间
    /// </summary>
    public float lifeTime;
    /// <summary>
    /// 是否播放到期消失动画
    /// </summary>
    public bool playDieAni ;

    public void Active(Vector2 pos) {
        NormalEffect ef = Instantiate<NormalEffect>(birthEffectPre);
        Vector3 v3 = pos;
        v3.z = v3.y;
        ef.transform.position = v3;
        // The position travels with the birth effect through its properties, as the finish
        // callback only receives the effect.
        ef.properties.Add("pos", pos);
        ef.SetOnFinishEvent(OnFinishEffect);
        ef.Active();
    }

    private void OnFinishEffect(NormalEffect effect) {
        Vector2 pos = (Vector2)effect.properties["pos"];


        // The int Range excludes its upper bound, so every prefab index can be picked; friendPres
        // must not be empty.
        BaseCharactor friend = Instantiate<BaseCharactor>(friendPres[Random.Range(0, friendPres.Length)]);
        friend.camp = cha.camp;

        Vector3 v3 = pos;
        v3.z = v3.y;


        friend.transform.position = v3;
        friend.enableCharactor = true;
        friend.mirrorOwner = cha;

        AutoDestroy ad = friend.gameObject.AddComponent<AutoDestroy>();
        ad.time = lifeTime;
        ad.fadeoutEffectPre = fadeOutEffectPre;
        ad.playDieAni = playDieAni;
    }
}
