/*
 * Keeps the scene's active aura effects in one list and applies them. Auras register and
 * unregister here, incoming hurt data passes through every aura, and property bonuses for a
 * character are summed over all auras. Adding a non-stacking aura, or removing any aura, makes
 * every valid character recompute its properties. The singleton is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 光环效果管理器
/// </summary>
public class ChaAuraEffectManager : MonoBehaviour
{
    private static ChaAuraEffectManager _instance;
    private List<AAuraEffect> effectList = new List<AAuraEffect>();
    /// <summary>
    /// A scratch slot reused by both recalculation loops.
    /// </summary>
    private BaseCharactor temp;

    public static ChaAuraEffectManager instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }

    public void Register(AAuraEffect effect)
    {
        // A stacking aura is appended even if an equal one is already present.
        if (effect.superposition)
        {
            effectList.Add(effect);//叠加的光环可以无限添加
        }
        else
        {
            bool mark = true;
            System.Type type=effect.GetType();
            for (int i = 0; i < effectList.Count;i++ )
            {
                // A non-stacking aura counts as a duplicate when both its concrete class and its
                // effectName match an existing one. A duplicate is ignored.
                if (effectList[i].GetType() == type&&effectList[i].effectName==effect.effectName)
                {//光环不能叠加，若已存在同种编号的光环，则无法开启
                    mark = false;
                    break;
                }
            }
            if (mark)
            {
                effectList.Add(effect);
                //遍历场景中的角色，重算光环
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count;i++ )
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if (CharactorUtil.IsValid(temp))
                    {
                        temp.property.RefreshFiled();
                    }
                }
            }
        }
    }

    public void UnRegister(AAuraEffect effect)
    {
        // Only an instance that is actually registered is removed, and characters are recalculated
        // only in that case.
        if (effectList.Contains(effect))
        {
            effectList.Remove(effect);
            //遍历场景中的角色，重算光环
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(temp))
                {
                    temp.property.RefreshFiled();
                }
            }
        }
    }

    public void WrapHurtData(HurtData hd)
    {
        for (int i = 0; i < effectList.Count;i++ )
        {
            if (effectList[i] != null)
            {
                effectList[i].WrapHurtData(hd);
            }
        }
    }

    public PropertyEntity GetPropertyAddition(BaseCharactor cha)
    {
        // Starts from null and accumulates through PropertyEntity's + operator. With no auras, the
        // result is null.
        PropertyEntity temp = null;
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i] != null)
            {
                temp += effectList[i].GetPropertyAdditionForTarget(cha);
            }
        }
        return temp;
    }
}
