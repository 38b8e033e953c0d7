/*
 * Runs a timed fire patch. Fire fades the sprite in over fadeTime, turns on particles and hit
 * checks for lifeTime seconds, then fades the sprite out and destroys the object. While active,
 * Update calls OnHitEvent, at most once per hurtInterval, for each valid character outside camp
 * whose position is in the rect from RectSize. The effect deals no damage itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewtonWellFireEffect : RectSize
{
    public float hurtInterval;
    public CampType camp;
    public float lifeTime;

    public float fadeTime = 0.6f;

    public ParticleSystem particle;
    public SpriteRenderer sr;

    //call back
    public System.Action<BaseCharactor> OnHitEvent;

    private bool _active;
    private float _nextCheckTime;

    public void Fire()
    {
        StartCoroutine(DoFire());
    }

    private IEnumerator DoFire()
    {
        Color tempColor = sr.color;
        tempColor.a = 0;
        sr.color = tempColor;

        // Example: a fadeTime of 0.6 gives addA of about 1.67, so alpha reaches 0.5 after 0.3
        // seconds.
        float addA = 1 / fadeTime;
        float beginTime = Time.time;
        while (beginTime + fadeTime > Time.time)
        {
            float rt = Time.time - beginTime;
            tempColor.a = rt * addA;
            sr.color = tempColor;
            yield return new WaitForEndOfFrame();
        }
        // Alpha is set to exactly 1 because the loop exits before rt reaches fadeTime.
        tempColor.a = 1;
        sr.color = tempColor;

        _active = true;
        particle.enableEmission = true;

        yield return new WaitForSeconds(lifeTime);

        _active = false;
        particle.enableEmission = false;

        beginTime = Time.time;
        while (beginTime + fadeTime > Time.time)
        {
            float rt = Time.time - beginTime;
            tempColor.a = 1 - rt * addA;
            sr.color = tempColor;
            yield return new WaitForEndOfFrame();
        }
        Destroy(gameObject);
    }

    private BaseCharactor temp;
    private void Update()
    {
        if (_active && _nextCheckTime < Time.time)
        {
            _nextCheckTime = Time.time + hurtInterval;

            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(temp) && temp.camp != camp && InRectSize(temp.transform.position) && OnHitEvent != null)
                {
                    OnHitEvent(temp);
                }
            }
        }
    }
}
