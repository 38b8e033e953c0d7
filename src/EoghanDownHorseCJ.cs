/*
 * Achievement that completes once the archived count of knocked-down mounts reaches count, and
 * reports that count against count as its progress.
 */
using UnityEngine;

public class EoghanDownHorseCJ : CJItem
{
    public int count;
    protected override bool DoCheck()
    {
        // With no archive loaded it simply stays incomplete.
        if (GameManager.archive != null && GameManager.archive.cj.eoghanDownHorseCount >= count)
        {
            return true;
        }
        return false;
    }

    public override int finishCount
    {
        get
        {
            return GameManager.archive.cj.eoghanDownHorseCount;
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
