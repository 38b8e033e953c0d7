/*
 * Gives a character a revive. A lethal hit is cancelled, the character plays a fake death and
 * comes back at full health, with cd seconds before it can trigger again. The sequence runs
 * OnGetHurt, FeignDie, Reborn after 1.5 seconds, BeginReborn after rebornDelay, then FinishReborn
 * when the revive effect reports it has finished. The reborning flag blocks a second trigger
 * during that sequence. A character with a knight name is replaced by a fresh instance instead of
 * revived in place, and the cooldown is copied into that instance's RebornEffect components.
 */
using UnityEngine;

public class RebornEffect : AEffect
{
    public RebornEFX rebornEFXPre;
    public float rebornDelay = 2;

    public float cd;
    public float _nextRebornTime;
    private RebornEFX _rebornEFX;

    private KnightNPCBehavior kb;

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        charactor.AddOnGetHurtEvent(this.OnGetHurt);
        if (charactor.behaviour is KnightNPCBehavior)
        {
            kb = (KnightNPCBehavior)cha.behaviour;
            kb.OnAfterInitDownHeroEvent += OnAfterInitDownHero;
        }
    }

    private void OnGetHurt(HurtData hd)
    {
        // Replays, mirror copies, heals and hits aimed at another character never trigger a
        // revive.
        if (!GameVedioBehaviour.InReplayMode() && !cha.iSMirroring && hd.hurtType != HurtType.Cure && hd.to == cha)
        {
            if(cha.reborning)
            {
                return;
            }
            // A hit is lethal when its points reach current health. With cd 30, a revive at time
            // 10 sets the next allowed time to 40, so a lethal hit at 25 goes through.
            if(_nextRebornTime <= Time.time &&  hd.point >= cha.property.currentHealth)
            {
                if (kb != null)
                {
                    // Under a knight behaviour the revive is skipped while towLife is set.
                    if (!kb.towLife)
                    {
                        _nextRebornTime = Time.time + cd;
                        // Zeroing the points cancels the killing blow itself.
                        hd.point = 0;
                        FeignDie();
                    }
                }
                else {
                    _nextRebornTime = Time.time + cd;
                    hd.point = 0;
                    FeignDie();
                }
             
            }
        }
    }

    public void SetNextRebornTime(float value)
    {
        this._nextRebornTime = value;
    }

    private void FeignDie()
    {
        RecordDirectParam("FeignDie");
        this.cha.behaviour.FeignDie();
        this.cha.reborning = true;
        Invoke("Reborn",1.5f);
    }

    private void Reborn()
    {
        _rebornEFX = GameObject.Instantiate(rebornEFXPre);
        _rebornEFX.transform.position = this.cha.transform.position;
        _rebornEFX.OnFinishRebornEvent += this.FinishReborn;
        // The body is moved 2000 units aside while the effect plays; FinishReborn moves it back to
        // zero for in-place revives.
        cha.bodyAniRoot.transform.localPosition = new Vector3(2000, 0, 0);
        cha.behaviour.DieAni(false);
        // Health is restored here, before the effect begins, so any later lethal check compares
        // against full health.
        this.cha.property.currentHealth = this.cha.property.maxHealth;
        Invoke("BeginReborn",this.rebornDelay); 
    }

    private void BeginReborn()
    {
        _rebornEFX.Reborn();
    }

    private void FinishReborn()
    {
        if(cha.knightName != null)
        {
            BaseCharactor pre = HeroResourceManager.GetHero(cha.knightName);
            BaseCharactor newHero = GameObject.Instantiate(pre);
            HeroEntity entity = cha.knightHeroEntity;
            if (entity != null && cha.hero)
            {
                CharactorUtil.InitCharactor(newHero, entity);
            }

            newHero.camp = this.cha.camp;
            newHero.transform.position = this.cha.transform.position;
            newHero.behaviour.FaceTo(cha.faceDirection);
            newHero.gameObject.SetActive(true);
            // Copies the cooldown into the new instance's RebornEffect components before it takes
            // the old character's place, so the replacement does not start with a fresh cooldown.
            OnAfterInitDownHero(newHero);
            if (FBattleManager.instance != null)
            {
                FBattleManager.instance.ReplaceCha(cha, newHero);
            }
            else if(BattleNetGameManager.instance != null)
            {
                BattleNetGameManager.instance.ReplaceCha(cha, newHero);
            }
            // The old character is destroyed only after the battle manager has been handed the
            // replacement.
            GameObject.Destroy(cha.gameObject);
        }
        else
        {
            cha.bodyAniRoot.transform.localPosition = new Vector3(0, 0, 0);
            cha.behaviour.Relive();
            this.cha.reborning = false;
        }
    }

    private void OnAfterInitDownHero(BaseCharactor newHero)
    {
        RebornEffect[] childRebornEffects = newHero.GetComponentsInChildren<RebornEffect>(true);
        if (childRebornEffects != null){
            for(int i = 0;i < childRebornEffects.Length;i++)
            {
                childRebornEffects[i].SetNextRebornTime(this._nextRebornTime);
            }
        }
    }
}
