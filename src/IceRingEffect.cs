/*
 * Plays an ice ring effect and reports enemies inside its rectangle through OnHitEvent. Fire
 * starts the visual and schedules its destruction after lifeTime.
 */
using UnityEngine;
using System;

public class IceRingEffect : RectSize 
{
    public NormalEffect normalEffect;
    public float lifeTime = 2f;

    public CampType camp;
    private bool _over;
    private bool _active;

    public Action<BaseCharactor> OnHitEvent;//当接触到敌人时触发
    BaseCharactor temp;

	public void Fire()
	{
        this._active = true;
        this.normalEffect.Active();
        this.normalEffect.SetDestroyDelay(this.lifeTime);
	}

    void Update()
    {
        if (this._active && !this._over)
        {
            // _over is set before the scan, so hits are checked only on the first Update after
            // Fire. An enemy that enters the ring later is not reported.
            this._over = true;
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (temp.camp != this.camp && temp.IsValid() && this.InRectSize(temp.transform.position))
                {
                    if (this.OnHitEvent != null)
                        this.OnHitEvent(temp);
                }
            }
        }
    }
}
