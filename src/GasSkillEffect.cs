/*
 * Adds a delayed stop to the elliptical continuous effect. Once lifeTime has passed, it waits
 * stopDelay seconds, turns off particle emission and destroys the object half a second later.
 * Periodic damage through CheckHurt happens only before lifeTime runs out.
 */
using UnityEngine;

public class GasSkillEffect : EllipseContinueSkillEffect
{
    public ParticleSystem gas;

    private bool _waitStop;
    public float stopDelay = 2;

    public override void Stop()
    {
        // _waitStop keeps Update from scheduling DoStop again on every later frame.
        _waitStop = true;
        Invoke("DoStop", stopDelay);
    }

    private void DoStop()
    {
        _isActive = false;
        gas.enableEmission = false;
        Invoke("RemoveSelf", 0.5f);
    }

    protected override void Update()
    {
        if (_isActive)
        {
            if (!_waitStop && Time.time > _startTime + lifeTime)
            {
                Stop();
            }
            //超过之前设置的存在时间则停止
            if (_startTime + lifeTime > Time.time && _lastHurtTime + hurtInterval < Time.time)
            {
                CheckHurt();
            }
        }
    }

    private void RemoveSelf()
    {
        Destroy(gameObject);
    }
}
