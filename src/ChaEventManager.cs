/*
 * A per-character event hub: listeners subscribe to the public delegate fields, and each Trigger
 * method invokes its delegate with the given arguments. Every trigger checks for null first,
 * because invoking a delegate with no subscribers throws. Multiple subscribers run in the order
 * they subscribed.
 */
using System;

public class ChaEventManager: IGameEventManager
{
    /// <summary>
    /// These are plain delegate fields, not events. Any caller can invoke them directly or assign
    /// them, and an assignment drops the other subscribers.
    /// </summary>
    public Action<HurtData> OnBeginAttackEvent;
    public Action<HurtData> OnAfterAttackEvent;//发动攻击后
    public Action OnDieEvent;
    public Action<HurtData> OnGetHurtEvent;
    public Action OnPlayerControlEvent;
    public Action OnLosePlayerControlEvent;

    public Action<BaseBuff> OnAddBuffEvent;
    public Action<BaseItem,bool> OnWearItemEvent;

    public void TriggerOnWearItem(BaseItem item,bool wear)
    {
        if (OnWearItemEvent != null)
        {
            OnWearItemEvent(item,wear);
        }
    }
    public void TriggerOnAddBuff(BaseBuff buff)
    {
        if (OnAddBuffEvent != null)
        {
            OnAddBuffEvent(buff);
        }
    }

    public void TriggerOnBeginAttack(HurtData hurtData)
    {
        if (OnBeginAttackEvent != null)
        {
            OnBeginAttackEvent(hurtData);
        }
    }

    public void TriggerOnAfterAttack(HurtData hurtData)
    {
        if (OnAfterAttackEvent != null)
        {
            OnAfterAttackEvent(hurtData);
        }
    }

    public void TriggerOnGetHurt(HurtData hurtData)
    {
        if (OnGetHurtEvent != null)
        {
            OnGetHurtEvent(hurtData);
        }
    }

    public void TriggerOnDie()
    {
        if (OnDieEvent != null)
        {
            OnDieEvent();
        }
    }

    public void TriggerPlayerControl()
    {
        if (OnPlayerControlEvent != null)
        {
            OnPlayerControlEvent();
        }
    }
    public void TriggerLosePlayerControl()
    {
        if (OnLosePlayerControlEvent != null)
        {
            OnLosePlayerControlEvent();
        }
    }
}
