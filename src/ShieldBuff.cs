/*
 * Absorbs incoming non-cure damage up to amount points, shown by a shield effect on the character.
 * Enter spawns the effect and subscribes to the character's hurt and death events. OnGetHurt
 * reduces both the incoming points and the remaining power. Exit unsubscribes, hides the effect
 * and removes the buff 3 seconds later.
 */
using UnityEngine;

/// <summary>
/// 盾
/// </summary>
public class ShieldBuff : BaseBuff
{
    public MagicShieldEffect shieldEffectPre;
    private MagicShieldEffect _shieldEffectInstance;
    private bool _isActive;
    private int _leftPower;
    private int _totalPower;

    protected override void Enter()
    {
        base.Enter();
        _shieldEffectInstance = GameObject.Instantiate(shieldEffectPre);
        _shieldEffectInstance.transform.SetParent(cha.transform);
        _shieldEffectInstance.transform.localScale = Vector3.one;
        _shieldEffectInstance.transform.position = cha.middlePoint.transform.position;
        _shieldEffectInstance.Show();
        cha.AddOnGetHurtEvent(OnGetHurt);
        cha.AddOnDieEvent(OnDie);
        // Truncated to an int: amount 99.7 gives 99.
        _leftPower = (int)amount;
        _totalPower = _leftPower;
        _isActive = true;
    }

    protected override void Execute()
    {
        base.Execute();
    }

    protected override void Exit()
    {
        cha.RemoveOnGetHurtEvent(OnGetHurt);
        cha.RemoveOnDieEvent(OnDie);
        _shieldEffectInstance.Hide();
        _isActive = false;
        Invoke("RemoveSelf", 3);
    }

    private void OnGetHurt(HurtData hd)
    {
        if (_isActive&&hd.hurtType!=HurtType.Cure)
        {
            // With 100 power, a 30-point hit leaves 70 power and 0 damage; a later 120-point hit
            // gets through as 50 and empties the shield, which calls Stop.
            if (_leftPower>hd.point)
            {
                _leftPower = (int)(_leftPower - hd.point);
                hd.point = 0;
            }
            else
            {
                hd.point = (int)(hd.point - _leftPower);
                _leftPower = 0;
            }

            if (_leftPower>0)
            {
                // Below 66% of total sprite 0 is hidden and below 33% sprite 1; a hit that crosses
                // both at once hides only sprite 1.
                if (_leftPower<_totalPower*0.33f)
                {
                    _shieldEffectInstance.HideSprite(1);
                }
                else if (_leftPower<_totalPower*0.66f)
                {
                    _shieldEffectInstance.HideSprite(0);
                }
            }
            else
            {
                Stop();
            }
        }
    }
    private void OnDie()
    {
        // Hides the effect on death; BaseBuff.Update removes the buff itself.
        if (_shieldEffectInstance != null)
        {
            _shieldEffectInstance.Hide();
        }
    }
}
