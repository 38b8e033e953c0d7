/*
 * Main-scene-only achievement that completes once the archive records at least count experience
 * purchases at expLevel, and shows that tally as its progress.
 */
using UnityEngine;

/// <summary>
/// 某等级购买次数
/// </summary>
public class ExpBuyCountCJ : CJItem
{
    public int expLevel;
    public int count;
    void Awake()
    {
        if (!GameManager.inMainScene)
        {
            gameObject.SetActive(false);
        }
    }

    protected override  bool DoCheck()
    {
        // GetBuyExpCount returns 0 for a level never bought, so such a level completes only when
        // count is 0 or less.
        if (GameManager.archive != null && GameManager.archive.cj.GetBuyExpCount(expLevel) >= count)
        {
            return true;
        }
        return false;
    }

    public override int finishCount
    {
        get
        {
            return GameManager.archive.cj.GetBuyExpCount(expLevel);
        }
    }

    public override int totalCount
    {
        get
        {
            return count;
        }
    }

    public override bool hasProgress
    {
        get
        {
            return true;
        }
    }
}
