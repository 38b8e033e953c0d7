/*
 * Gives AI-controlled characters a shield that absorbs damage. On a successful cast it notifies
 * OnActiveEvent listeners. It creates the shield visual once, from the prefab the proxy returns or
 * the default one, and fills a pool of the level's resistDamage times powerMul. The get-hurt
 * handler drains that pool before damage reaches the character, hiding shield sprites as it drops
 * and ending the shield when the pool is empty. Update also ends the shield after continueTime or
 * on death.
 */
using UnityEngine;

public class MagicShieldSkill : ACDChaSkill
{
    [System.Serializable]
    public class MagicShieldSkillLeveData : BaseCDSkillLevelData
    {
        public int resistDamage;
        public float continueTime;
    }

    public MagicShieldSkillLeveData[] levelDatas;

    public MagicShieldEffect shieldEffectPre;

    [HideInInspector]
    public float powerMul = 1f;

    /// <summary>
    /// Static, so one subscriber receives activations from every shield skill instance.
    /// </summary>
    public static System.Action<MagicShieldSkill> OnActiveEvent;

    private OnGetMagiceShieldDelegete OnGetShiedPreProxy;

    private MagicShieldEffect _shieldEffectInstance;

    /// <summary>
    /// Remaining and starting absorb amounts, both reset on each activation.
    /// </summary>
    private int _leftPower;
    private int _totalPower;

    private bool _isActive;

    public void SetGetShieldPreProxy(OnGetMagiceShieldDelegete getShieldProxy)
    {
        OnGetShiedPreProxy = getShieldProxy;
    }

    private void Update()
    {
        if (CanActive() && (!cha.playerControl))
        {
            Active();
        }

        if (_isActive)
        {
            if (lastSpellTime + levelDatas[level - 1].continueTime < Time.time || cha.dead)
            {
                _isActive = false;
                _shieldEffectInstance.Hide();
            }
        }
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();
        cha.AddOnGetHurtEvent(OnGetHurt);
        cha.AddOnDieEvent(OnDie);
    }

    private void OnDie()
    {
        if (_shieldEffectInstance != null)
        {
            _shieldEffectInstance.Hide();
        }
    }

    private void OnGetHurt(HurtData hd)
    {
        if (_isActive && hd.hurtType != HurtType.Cure)
        {
            // Example: with a pool of 100, a hit of 30 leaves 70 and reduces the hit to 0, while a
            // hit of 130 lets 30 through and empties the pool. A hit equal to the pool also
            // empties it.
            if (_leftPower > hd.point)
            {
                _leftPower = (int)(_leftPower - hd.point);
                hd.point = 0;
            }
            else
            {
                hd.point = (int)(hd.point - _leftPower);
                _leftPower = 0;
            }
            if (_leftPower > 0)
            {
                // With a pool of 300, dropping below 99 hides sprite 1 and dropping below 198
                // hides sprite 0.
                if (_leftPower < _totalPower * 0.33f)
                {
                    _shieldEffectInstance.HideSprite(1);
                }
                else if (_leftPower < _totalPower * 0.66f)
                {
                    _shieldEffectInstance.HideSprite(0);
                }
            }
            else
            {
                _isActive = false;
                _shieldEffectInstance.Hide();
            }
        }
    }

    public bool isActive
    {
        get
        {
            return _isActive;
        }

    }

    private void Active()
    {
        if (PlaySkill(DoActive))
        {
            RecordDirectParam("Active");
        }
    }

    private void DoActive(bool result)
    {
        if (result)
        {
            // Exceptions from listeners are swallowed, so the shield still activates if a
            // subscriber throws.
            try
            {
                if (OnActiveEvent != null)
                {
                    OnActiveEvent(this);
                }
            }
            catch (System.Exception)
            {

            }

            _isActive = true;

            // The visual is created once and reused; later activations only call Show.
            if (_shieldEffectInstance == null)
            {
                MagicShieldEffect tempPre = null;
                if (OnGetShiedPreProxy != null)
                {
                    tempPre = OnGetShiedPreProxy();
                }
                if (tempPre == null)
                {
                    tempPre = shieldEffectPre;
                }
                _shieldEffectInstance = Instantiate(tempPre) as MagicShieldEffect;
                _shieldEffectInstance.transform.SetParent(cha.transform);
                _shieldEffectInstance.transform.localScale = Vector3.one;
                _shieldEffectInstance.transform.position = cha.middlePoint.transform.position;
            }
            _shieldEffectInstance.Show();

            _leftPower = (int)(levelDatas[level - 1].resistDamage * powerMul);
            _totalPower = _leftPower;
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
