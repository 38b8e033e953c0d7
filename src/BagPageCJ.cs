/*
 * Achievement that completes once the archived bag page count reaches pageCount, and shows that
 * page count as its progress.
 */
using UnityEngine;

public class BagPageCJ :CJItem
{
    public int pageCount;
    void Awake()
    {
        // An inactive object gets no Update calls, so outside the main scene this achievement is
        // never checked.
        if (!GameManager.inMainScene)
        {
            gameObject.SetActive(false);
        }
    }

    protected override bool DoCheck()
    {
        if (GameManager.archive.bag.pageCount >= pageCount)
        {
            return true;
        }
        return false;
    }

    public override int finishCount
    {
        get
        {
            return GameManager.archive.bag.pageCount;
        }
    }

    public override int totalCount
    {
        get
        {
            return pageCount;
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
