/*
 * Moves a wind object in a straight line for a set time and reports each enemy it sweeps over to a
 * callback. Move stores the caster's camp and the hit callback, then restarts the movement
 * coroutine. The coroutine glides the object, switches the animator off to fade it out and
 * destroys it. Meanwhile Update checks every character against the rectangle inherited from
 * RectSize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DirectMoveWind : RectSize
{

    public Animator ani;
    public string aniParam = "bool";
    public float aniSped = 1f;
    public float speed = 2f;
    public float lifeTime = 5f;
    public float fadeOutTime = 1f;

    /// <summary>
    /// Characters already reported during the current flight. DoMove clears it at launch, so each
    /// character is reported at most once per flight.
    /// </summary>
    private List<BaseCharactor> _hurtedChas = new List<BaseCharactor>();

    private Action<string> _OnHit;
    private CampType camp;
    private BaseCharactor temp;

    public void Move(Vector2 direction, CampType _selfCamp, Action<string> OnHitEvent)
    {
        camp = _selfCamp;
        _OnHit = OnHitEvent;
        StopAllCoroutines();
        StartCoroutine("DoMove", direction);
    }

    IEnumerator DoMove(Vector2 direction)
    {
        _hurtedChas.Clear();
        ani.speed = aniSped;
        ani.SetBool(aniParam, true);
        float beginTime = Time.time;
        Vector2 uDire = direction.normalized;
        uDire = GlobalUtil.GetRealVDirection(uDire);
        Vector3 pos = Vector2.zero;
        bool fadeOut = false;
        // The object travels for lifeTime + fadeOutTime. With lifeTime 5, fadeOutTime 1 and speed
        // 2, it moves about 12 units before it is destroyed.
        while (beginTime + lifeTime + fadeOutTime > Time.time)
        {
            pos = transform.position + (Vector3)uDire * Time.deltaTime * speed;
            // The z value mirrors y, so depth follows vertical position.
            pos.z = transform.position.y;
            transform.position = pos;
            // After lifeTime has passed, the animator bool is switched off once so the fade can
            // play during the remaining fadeOutTime.
            if (!fadeOut && (beginTime + lifeTime) < Time.time)
            {
                fadeOut = true;
                ani.SetBool(aniParam, false);
            }
            yield return new WaitForEndOfFrame();
        }
        Destroy(gameObject);
    }

    void Update()
    {
        // A null callback makes this a visual-only wind. In replay mode no hits are detected here.
        if (_OnHit != null && GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (temp != null && !temp.dead && temp.gameObject.activeInHierarchy && GlobalUtil.InMainCameraView(temp.gameObject.transform.position) && temp.camp != camp
                    && !HasHurted(temp) && InRectSize(temp.transform.position)
                    )
                {
                    HurtTarget(temp);
                }
            }
        }
    }

    private bool HasHurted(BaseCharactor target)
    {
        return _hurtedChas.Contains(target);
    }

    private void HurtTarget(BaseCharactor target)
    {
        // The target is recorded before the callback runs, so a repeat check during the callback
        // already sees it as hit.
        _hurtedChas.Add(target);
        if (_OnHit != null && GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            _OnHit(target.id);
        }
    }
}
