/*
 * A temporary obstacle. Show plays the block animation, enables its collider, optionally refreshes
 * the map grid over its area, and schedules Hide. Hide reverses this and removes the object two
 * seconds later.
 */
using UnityEngine;
using Syrivel.plugins;
using System;

// 动态阻挡物体（路障）
public class RoadBlock : DynamicNoWalkBlock
{
    private RoadBlock _rb; //由上层对象提供，在删除后恢复通行性

    public Animator ani;

    public Vector2 offset;//阻挡对象相对自身偏移
    public Vector2 size;//阻挡对象
    [Tooltip("是否可通行,如果为可通行，则不更新地图网格信息")]
    public bool walkable;//是否可通行
    public SoundData sound;

    public string aniParam = "block";

    public Action<RoadBlock> OnRemoveProxy;

    public RoadBlock pre
    {
        get
        {
            return _rb;
        }
        set
        {
            _rb = value;
        }

    }

    public void Show(float time)
    {
        ani.SetBool(aniParam, true);

        // Grid updates run 0.1 seconds after the collider change and are skipped entirely when
        // walkable is set.
        EnableBlock(true);

        //否则才有更改阻挡信息的必要
        if (!walkable)
        {
            //更改阻挡区域内阻挡信息
            Invoke("UpdateBlockInfo", 0.1f);
        }

        //延迟
        Invoke("Hide", time);
        GlobalSoundManager.instance.PlaySound(sound);
    }

    /// <summary>
    /// size acts as half-extents around position plus offset. At (0,0) with offset (1,0) and size
    /// (2,1), point (2.5,0.5) is inside because 1.5&lt;2 and 0.5&lt;1.
    /// </summary>
    public bool InSizeArea(Vector2 point)
    {
        float dx = transform.position.x + offset.x - point.x;
        float dy = transform.position.y + offset.y - point.y;
        return Mathf.Abs(dx) < size.x && Mathf.Abs(dy) < size.y;
    }

    //隐藏自己
    public void Hide()
    {
        ani.SetBool(aniParam, false);

        EnableBlock(false);

        //否则才有更改阻挡信息的必要
        if (!walkable)
        {
            //更改阻挡区域内阻挡信息
            Invoke("UpdateBlockInfo", 0.1f);
        }

        //延迟
        Invoke("RemoveSelf", 2f);
    }

    void RemoveSelf() 
    {
        // When a removal proxy is set, it takes over the object instead of the object being
        // destroyed here.
        if (OnRemoveProxy != null)
        {
            OnRemoveProxy(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    //启用阻挡
    public void EnableBlock(bool enable)
    {
        Collider2D col = GetComponent<Collider2D>();
        if (col != null)
        {
            col.enabled = enable;
        }
    }

    //更新区域阻挡信息
    private void UpdateBlockInfo()
    {
        MapGridFactory.instance.PartUpdateMap(leftBottomPoint.position, rightTopPoint.position);
    }
}
