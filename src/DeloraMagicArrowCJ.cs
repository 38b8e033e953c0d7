/*
 * Achievement that completes once the archived count of kills by the magic arrow reaches count,
 * and reports that count against count as its progress.
 */
using UnityEngine;

public class DeloraMagicArrowCJ : CJItem
{
    public int count;
    protected override bool DoCheck()
    {
        // With no archive loaded it simply stays incomplete.
        if (GameManager.archive != null && GameManager.archive.cj.deloraMagicArrowKillCount >= count)
        {
            return true;
        }
        return false;
    }

    public override int finishCount
    {
        get
        {
            return GameManager.archive.cj.deloraMagicArrowKillCount;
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
