/*
 * Achievement that completes once the archived count of Crow avatar activations reaches count, and
 * reports that count against count as its progress.
 */
using UnityEngine;

public class CrowAvatarCJ :CJItem
{
    public int count;
    protected override bool DoCheck()
    {
        if (GameManager.archive != null && GameManager.archive.cj.crowAvatarCount >= count)
        {
            return true;
        }
        return false;
    }

    public override int finishCount
    {
        get {return GameManager.archive.cj.crowAvatarCount;
        }
    }

    public override int totalCount
    {
        get {return count;
        }
    }

    public override bool hasProgress
    {
        get { return true; }
    }
}
