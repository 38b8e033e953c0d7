/*
 * A thrown axe that follows a ReturnCurePath flight and, while flying, reports each hurtable enemy
 * whose middle or head point enters its rectangle, once per enemy per throw, through OnHitEvent,
 * together with the path's flyToLeft flag. Active starts the path and the fly sound; the path's
 * finish event deactivates and destroys the axe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoFlyAxe : MonoBehaviour
{

    [Tooltip("判断是否碰撞范围框")]
    public Vector2 rectSize;

    public CampType camp;

    [Tooltip("飞行声音")]
    public SoundData flySound;

    public RoFlyAxeOnHitProxy OnHitEvent;

    private ReturnCurePath _curePath;

    void Awake()
    {
        // Needs a ReturnCurePath on the same object; its finish event drives cleanup.
        _curePath = GetComponent<ReturnCurePath>();
        _curePath.OnFinishEvent += OnFinish;
    }

    private bool _isActive;

    void Update()
    {
        if (_isActive)
        {
            // Hits are gathered first and handled after the scan, so the handlers run outside the
            // loop over the shared character list.
            List<string> temps = new List<string>();

            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsCanGetHurt(temp))
                {
                    if (temp.camp != camp)
                    {
                        if (!_hasHitTargets.Contains(temp.id))
                        {
                            if (IsInRectSize(temp))
                            {
                                temps.Add(temp.id);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < temps.Count; i++)
            {
                DoTarget(temps[i]);
            }
        }
    }

    /// <summary>
    /// A target counts as inside if either its middle point or its head point lies within rectSize
    /// half-extents of the axe.
    /// </summary>
    private bool IsInRectSize(BaseCharactor target)
    {
        bool flag = false;

        if (Mathf.Abs(target.middlePoint.position.x - transform.position.x) <= rectSize.x)
        {
            if (Mathf.Abs(target.middlePoint.position.y - transform.position.y) <= rectSize.y)
            {
                flag = true;
            }
        }

        if (Mathf.Abs(target.headPoint.position.x - transform.position.x) <= rectSize.x)
        {
            if (Mathf.Abs(target.headPoint.position.y - transform.position.y) <= rectSize.y)
            {
                flag = true;
            }
        }
        return flag;
    }

    public bool upThrow = true;

    private List<string> _hasHitTargets = new List<string>();

    private BaseCharactor temp;

    private void DoTarget(string targetId)
    {
        // Marked before the lookup, so an id that no longer resolves is not tried again.
        _hasHitTargets.Add(targetId);

        BaseCharactor target = (BaseCharactor) (GameScriptManager.instance.GetScript(targetId));


        if (target != null)
        {
            if (OnHitEvent != null)
            {
                // The path's flyToLeft flag is passed on to the handler as the side the hit came
                // from.
                OnHitEvent(target, _curePath.flyToLeft);
            }
        }
    }

    public void Active(Transform from, Vector2 to)
    {
        _curePath.upThrow = upThrow;
        _curePath.Fly(from, to);
        _isActive = true;

        GlobalSoundManager.instance.PlaySound(flySound);
    }

    private void OnFinish()
    {
        _isActive = false;
        RemoveSelf();
    }

    private void RemoveSelf()
    {
        Destroy(gameObject);
    }

}
