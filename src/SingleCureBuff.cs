/*
 * Heals its character in pulses. Every interval, Update spawns a cure effect near the character's
 * middle point, and when that effect finishes the character is healed by continueAmount percent of
 * max health. The buff ends when timeLength runs out or when health is full. However, FinishBuff
 * returns without ending it until minContinueTime has passed since activation.
 */
using UnityEngine;

public class SingleCureBuff : BaseBuff
{
    public Vector2 randomPosSize;

    public NormalEffectFactory cureEffectFactory;
    private float _lastCureTime;
    private float _activeTime;

    [Tooltip("最小持续时间，即buff最少会存在这么多时间后才会消失")]
    public float minContinueTime = 2.0f;

    public override void StartExecute()
    {

        _active = true;
        _activeTime = Time.time;
        Enter();

        if (buffManager != null)
        {
            buffManager.charactor.controlPriority = priority;
            buffManager.charactor.property.RefreshFiled();
        }

        Invoke("FinishBuff", timeLength);
    }

    protected override void Update()
    {
        if (_active)
        {
            if (_lastCureTime + this.interval <= Time.time)
            {
                // _lastCureTime starts at 0, so the first pulse comes on the first Update after
                // Time.time reaches interval.
                _lastCureTime = Time.time;

                this.Cure();
            }
        }
    }

    private void Cure()
    {
        _lastCureTime = Time.time;
        NormalEffect buffEffect = cureEffectFactory.Show(cha.middlePoint.position, false);

        Vector3 offSet = new Vector3(Random.Range(-randomPosSize.x, randomPosSize.x),
            Random.Range(-randomPosSize.y, randomPosSize.y), 0);
        buffEffect.transform.SetParent(cha.transform);
        buffEffect.transform.localScale = Vector3.one;
        buffEffect.transform.position = cha.middlePoint.position + offSet;
        buffEffect.SetOnFinishEvent(OnFinishAni);
    }

    void OnFinishAni(NormalEffect effect)
    {
        HurtData hp = new HurtData();
        hp.hurtType = HurtType.Cure;
        hp.showBloodEXF = false;
        // Example: maxHealth 500 and continueAmount 4 heal 20 per pulse.
        hp.point = cha.property.maxHealth * continueAmount/100;
        hp.to = cha;
        CharactorUtil.Hurt(hp);

        if (cha.property.currentHealth == cha.property.maxHealth)
        {
            FinishBuff();
        }
    }

    private void FinishBuff()
    {
        // With activation at 10 and minContinueTime 2, calls before 12 leave the buff running.
        if (_activeTime + minContinueTime <= Time.time)
        {
            _active = false;
            Exit();
            if (buffManager != null)
            {
                // Ending resets controlPriority to 0, not to any value it held before the buff.
                buffManager.charactor.controlPriority = 0;
                buffManager.charactor.property.RefreshFiled();
            }
        }
    }

    public override void RemoveSelf()
    {
        cureEffectFactory.ClearAll();
        base.RemoveSelf();
    }
}
