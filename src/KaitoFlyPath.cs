/*
 * Moves a projectile in a straight line for a fixed time and then destroys it. Meanwhile Update
 * tests every enemy against the projectile's rectangle and raises OnHitEvent once per character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class KaitoFlyPath : RectSize
{
    public float speed;
    public float time;
    public SoundData[] sounds;
    [HideInInspector]
    public CampType camp;

    /// <summary>
    /// Receives the hit character and whether the knife was to its left, meaning the knife's x is
    /// not below the target's x.
    /// </summary>
    public Action<BaseCharactor, bool> OnHitEvent;

    private BaseCharactor temp;
    private List<BaseCharactor> hitList = new List<BaseCharactor>();

    void Update()
    {
        for(int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if(CharactorUtil.IsCanGetHurt(temp) && temp.camp != camp && !hitList.Contains(temp))
            {
                if(InRectSize(temp.transform.position))
                {
                    // A character is added to hitList only when a listener exists, so each one is
                    // reported at most once per projectile.
                    if(OnHitEvent != null)
                    {
                        hitList.Add(temp);

                        bool left = true;
                        if (transform.position.x < temp.transform.position.x)
                            left = false;

                        OnHitEvent(temp, left);
                    }
                }
            }
        }
    }

    public void MoveTo(Vector2 direction)
    {
        StartCoroutine(DoMove(direction));
    }

    IEnumerator DoMove(Vector2 direction)
    {
        if(sounds.Length > 0)
        {
            GlobalSoundManager.instance.PlaySound(sounds[UnityEngine.Random.Range(0, sounds.Length)]);
        }

        // Normalised so speed alone sets the distance per second.
        direction.Normalize();

        yield return new WaitForEndOfFrame();

        var beginTime = Time.time;
        while(beginTime + time > Time.time)
        {
            var newPos = (Vector2)transform.position + direction * speed * Time.deltaTime;
            Vector3 mewPositon = newPos;
            // Depth is copied from y on every step.
            mewPositon.z = mewPositon.y;
            transform.position = mewPositon;

            yield return new WaitForEndOfFrame();
        }

        // The projectile destroys itself after `time` seconds even if it has hit nothing.
        RemoveSelf();
    }

    private void RemoveSelf()
    {
        Destroy(gameObject);
    }
}
