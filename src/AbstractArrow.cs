/*
 * Base for camp-tagged projectiles that drop to a point and report each character they hit.
 */
using UnityEngine;
using System;

public abstract class AbstractArrow : MonoBehaviour
{
    public CampType camp;

    /// <summary>
    /// 箭的方向
    /// </summary>
    public DirectionType direction;

    public abstract void DropTo(Vector2 pos);

    public Action<BaseCharactor> OnHitEvent;
}
