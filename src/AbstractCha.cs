/*
 * Gives a character a single ChaEventManager, with a subscribe and unsubscribe method for each of
 * its events and Trigger methods that forward straight to the manager's matching raise call.
 * Listeners for adding buffs, attacks starting and ending, taking hurt, dying, gaining or losing
 * player control and wearing items all live in that one private instance, which eventManager also
 * exposes. Raising player-control changes is protected, so only subclasses can fire those. The
 * other triggers are public, so bullets, buffs and other code can raise them. Awake registers the
 * script through RegisterScript.
 */
using UnityEngine;
using System;

public class AbstractCha : BaseScript
{
    /// <summary>
    /// Created with the object, so subscriptions work even before Awake has run.
    /// </summary>
    private ChaEventManager _eventManager = new ChaEventManager();

    public void AddOnAddBuffEvent(Action<BaseBuff> OnAddBuff)
    {
        _eventManager.OnAddBuffEvent += OnAddBuff;
    }

    public void RemoveOnAddBuffEvent(Action<BaseBuff> OnAddBuff)
    {
        // Removal follows C# delegate rules: it only detaches a handler equal to one that was
        // added, so callers should keep the delegate they subscribed.
        _eventManager.OnAddBuffEvent -= OnAddBuff;
    }

    public void AddOnBeginAttackEvent(Action<HurtData> OnBeginAttack)
    {
        _eventManager.OnBeginAttackEvent += OnBeginAttack;
    }

    public void RemoveOnBeginAttackEvent(Action<HurtData> OnBeginAttack)
    {
        _eventManager.OnBeginAttackEvent -= OnBeginAttack;
    }

    public void AddOnAfterAttackEvent(Action<HurtData> OnAfterAttack)
    {
        _eventManager.OnAfterAttackEvent += OnAfterAttack;
    }

    public void RemoveOnAfterAttackEvent(Action<HurtData> OnAfterAttack)
    {
        _eventManager.OnAfterAttackEvent -= OnAfterAttack;
    }

    public void AddOnGetHurtEvent(Action<HurtData> OnGetHurt)
    {
        _eventManager.OnGetHurtEvent += OnGetHurt;
    }

    public void RemoveOnGetHurtEvent(Action<HurtData> OnGetHurt)
    {
        _eventManager.OnGetHurtEvent -= OnGetHurt;
    }

    public void AddOnDieEvent(Action OnDie)
    {
        _eventManager.OnDieEvent += OnDie;
    }

    public void RemoveOnDieEvent(Action OnDie)
    {
        _eventManager.OnDieEvent -= OnDie;
    }

    public void AddOnPlayerControl(Action OnPlayerControl)
    {
        _eventManager.OnPlayerControlEvent += OnPlayerControl;
    }

    public void RemoveOnPlayerControl(Action OnPlayerControl)
    {
        _eventManager.OnPlayerControlEvent -= OnPlayerControl;
    }

    public void AddLosePlayerControl(Action OnLosePlayerControl)
    {
        _eventManager.OnLosePlayerControlEvent += OnLosePlayerControl;
    }

    public void RemoveLosePlayerControl(Action OnLosePlayerControl)
    {
        _eventManager.OnLosePlayerControlEvent -= OnLosePlayerControl;
    }

    public void AddOnWearItem(Action<BaseItem, bool> OnWearItem)
    {
        _eventManager.OnWearItemEvent += OnWearItem;
    }

    public void RemoveOnWearItem(Action<BaseItem, bool> OnWearItem)
    {
        _eventManager.OnWearItemEvent -= OnWearItem;
    }


    public void TriggerBeginAttackEvent(HurtData hurtData)
    {
        _eventManager.TriggerOnBeginAttack(hurtData);
    }

    public void TriggerAfterAttackEvent(HurtData hurtData)
    {
        _eventManager.TriggerOnAfterAttack(hurtData);
    }

    public void TriggerGetHurtEvent(HurtData hurtData)
    {
        _eventManager.TriggerOnGetHurt(hurtData);
    }

    /// <summary>
    /// Protected, unlike the other triggers, so outside code cannot claim or drop player control by
    /// raising these events.
    /// </summary>
    protected void TriggerPlayerControlEvent()
    {
        _eventManager.TriggerPlayerControl();
    }

    protected void TriggerLosePlayerControlEvent()
    {
        _eventManager.TriggerLosePlayerControl();
    }

    public void TriggerDieEvent()
    {
        _eventManager.TriggerOnDie();
    }

    public void TriggerAddBuffEvent(BaseBuff buff)
    {
        _eventManager.TriggerOnAddBuff(buff);
    }

    public void TriggerWearItemEvent(BaseItem item, bool wear)
    {
        _eventManager.TriggerOnWearItem(item, wear);
    }


    public ChaEventManager eventManager
    {
        get
        {
            return _eventManager;
        }
    }

    /// <summary>
    /// Subclasses that override Awake need to call base.Awake, or RegisterScript is skipped for
    /// them.
    /// </summary>
    protected virtual void Awake()
    {
        RegisterScript();
    }
}
