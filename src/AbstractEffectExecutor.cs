/*
 * Base for executors bound to an Effect: setting effect also sets cha from that effect, so
 * OnSetCha runs before OnSetEffect and subclasses already see the character in OnSetEffect.
 */
using UnityEngine;

public abstract class AbstractEffectExecutor : GameVedioBehaviour {

    private BaseCharactor _cha;

    private Effect _effect;

    public abstract void Execute(EffectExecuteData eData);

    /// <summary>
    /// True only when an effect is attached and that effect component is enabled.
    /// </summary>
    public bool canUse {
        get {
            if (_effect != null && _effect.enabled) {
                return true;
            }
            return false;
        }
    }

    public Effect effect {
        get { return _effect; }
        set {
            _effect = value;
            if (_effect != null) {
                this.cha = _effect.cha;
            } else {
                this.cha = null;
            }

            OnSetEffect();
        }
    }

    protected virtual void OnSetEffect() {

    }

    public BaseCharactor cha {
        get { return _cha; }
        set {
            _cha = value;
            OnSetCha();
        }
    }
    protected virtual void OnSetCha() {
        
    }


}
