/*
 * Achievement that completes once the archive's count of Avalon shield activations reaches count,
 * and reports that stored count against count as its progress.
 */
using UnityEngine;

public class AvalonShielCJ : CJItem
{
    /// <summary>
    /// 次数
    /// </summary>
    public int count;
    private static AvalonShielCJ _instance;
    


    protected override bool DoCheck()
    {
        // With no archive loaded it stays incomplete and Update tries again next frame.
        if (GameManager.archive != null && GameManager.archive.cj.avalonShieldCount >= count)
        {
            return true;
        }
        return false;
    }

    public override int finishCount
    {
        get
        {
            return GameManager.archive.cj.avalonShieldCount;
        }
    }

    public override int totalCount
    {
        get { return count; }
    }

    public override bool hasProgress
    {
        get {return true;
        }
    }
}
