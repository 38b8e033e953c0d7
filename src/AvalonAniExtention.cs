/*
 * Switches the head and weapon sprites between fully opaque (Crazy, alpha 1) and fully transparent
 * (Calm, alpha 0), keeping their colour; the owning BaseCharactor is looked up in the parents on
 * first use.
 */
using UnityEngine;

/// <summary>
/// 阿瓦隆动画扩展
///     ## 魔剑形态下的动画控制,包括疯魔和正常
/// </summary>
public class AvalonAniExtention : MonoBehaviour {
    public SpriteRenderer head;
    public SpriteRenderer weapon;

    private BaseCharactor _cha;

    private BaseCharactor cha {
        get {
            if (_cha == null) {
                _cha = GetComponentInParent<BaseCharactor>();
            }
            return _cha;
        }
    }


    /// <summary>
    /// 阿瓦隆切换到疯魔魔剑形态
    /// </summary>
    public void Crazy() {
        SetAlpha(1f);
    }

    /// <summary>
    /// 阿瓦隆切换到正常魔剑形态
    /// </summary>
    public void Calm() {
        SetAlpha(0);
    }

    private void SetAlpha(float a) {
        // Mirror copies never change alpha, so their sprites keep whatever they already show.
        if (cha.iSMirroring) {
            return;
        }
        Color c = head.color;
        c.a = a;
        head.color = c;
        c = weapon.color;
        c.a = a;
        weapon.color = c;
    }
}
