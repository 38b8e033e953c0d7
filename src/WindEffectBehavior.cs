/*
 * Spawns a hurting WindEffect at a position with this behaviour's damage, character and lifetime.
 */
using UnityEngine;

public class WindEffectBehavior : AbstractChaEffectBehavior {
    public int damage;
    /// <summary>
    /// 风持续时间
    /// </summary>
    public float windLifeTime;
    public WindEffect windPre;
    public void Active(Vector2 pos) {
        WindEffect we = Instantiate<WindEffect>(windPre);
        we.hurt = true;
        we.transform.position = pos;
        we.damage = damage;
        we.cha = cha;
        we.lifeTime = windLifeTime;
        we.HurtDataWrapper += WrapHurt;
        we.Active();
    }
    /// <summary>
    /// Tags each hurt with this behaviour's effect before passing it on to HurtDataWrapper, when
    /// one is set.
    /// </summary>
    private void WrapHurt(HurtData hd) {
        hd.effect = effect;
        if(HurtDataWrapper!=null) HurtDataWrapper(hd);
    }
}
