/*
 * Places a slowing trap that waits until maxWaitBeginTime passes or an enemy steps into its
 * rectangle. It then stays active for effectTime, slowing one enemy every effectInterval. After
 * Stop it does nothing more, and removal is left to RemoveSelf.
 */
using UnityEngine;

public class KaitoFootPrintRing : RectSize
{
    public Animator ani;
    public string aniParam;

    public float maxWaitBeginTime;
    public float effectTime;
    public float effectInterval;

    public float buffTime;
    public BaseBuff buffPre;
    public CampType camp;
    public float slowMovePercent;
    public float slowAttackPercent;

    public SoundData sound;

    private bool _isActive = false;
    private bool _over = false;
    private float _nextHitTime;

    private BaseCharactor temp;

    void Start()
    {
        Invoke("Begin", maxWaitBeginTime);
    }

    void Update()
    {
        if(_over)
            return;

        if(_isActive)
        {
            if(_nextHitTime < Time.time)
            {
                _nextHitTime = Time.time + effectInterval;

                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];
                    if(CharactorUtil.IsCanGetHurt(temp) && temp.camp != camp)
                    {
                        if(InRectSize(temp.transform.position))
                        {
                            Hit(temp);
                            // Only the first enemy found in the rectangle is slowed on each tick.
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsCanGetHurt(temp) && temp.camp != camp)
                {
                    if (InRectSize(temp.transform.position))
                    {
                        Begin();
                        break;
                    }
                }
            }
        }
    }

    void Begin()
    {
        // Cancels the scheduled Begin so that an early trigger does not start the ring twice.
        CancelInvoke();
        _isActive = true;
        // Setting this to now makes the first slow happen on the next Update.
        _nextHitTime = Time.time;
        ani.SetBool(aniParam, true);
        Invoke("Stop", effectTime);
        GlobalSoundManager.instance.PlaySound(sound);
    }

    void Stop()
    {
        // Once _over is set, Update returns at once, so the ring cannot begin again.
        _over = true;
        _isActive = false;
        ani.SetBool(aniParam, false);
    }

    public void RemoveSelf()
    {
        Destroy(gameObject);
    }

    void Hit(BaseCharactor target)
    {
        var buff = Object.Instantiate(buffPre) as BaseBuff;
        buff.timeLength = buffTime;
        // The stored percents are positive and applied negated; slowMovePercent 30 becomes a -30
        // move-speed change.
        buff.property.moveSpeedPercent = -slowMovePercent;
        buff.property.attackSpeedPercent = -slowAttackPercent;
        target.buffManager.AddBuff(buff);
    }
}
