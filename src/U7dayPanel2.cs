/*
 * Day-two goal panel, built the same way as day one. Its goals are three heroes at level 16, at
 * least three gambles, a diamond purchase, three bag pages and, outside onlyStandalone, three
 * evbeto wins. The reward is 200 diamonds and one itemPre forced to Legend rarity.
 */
using UnityEngine;

public class U7dayPanel2 : U7DayBasePanel
{
    public BaseItem itemPre;
    public override void Show()
    {
        base.Show();
        aimBtts[0].Show(FinishAim1());
        aimBtts[1].Show(FinishAim2());
        aimBtts[2].Show(FinishAim3());
        aimBtts[3].Show(FinishAim4());
        if (GameManager.onlyStandalone)
        {
            aimBtts[4].gameObject.SetActive(false);
        }
        else
        {
            aimBtts[4].Show(FinishAim5());
        }
    }
    public override bool IsFinished()
    {
        if (GameManager.onlyStandalone)
        {
            return FinishAim1() && FinishAim2() && FinishAim3() && FinishAim4();
        }
        else
        {
            return FinishAim1() && FinishAim2() && FinishAim3() && FinishAim4() && FinishAim5();
        }
    }
    public override bool GetRewards()
    {
        // Refuses on a full bag before paying anything, so the caller leaves the day collectable.
        if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg("背包已满！", FrameTipIcon.Sad);
            return false;
        }
        GameManager.archive.AddDiamond(200);
        ItemEntity gift = new ItemEntity();
        gift.itemName = itemPre.itemName;
        gift.SetRarity(RarityType.Legend);
        gift.newItem = true;
        gift.SetCount(1);
        GameManager.archive.bag.AddItem(gift);
        return true;
    }
    /// <summary>
    /// Counts heroes at level 16 or more and returns as soon as the third is found.
    /// </summary>
    private bool FinishAim1()
    {
        int len = 0;
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            if (hero.level >= 16)
            {
                len++;
                if (len >= 3)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool FinishAim2()
    {
        return (GameManager.archive.otherData.record.gamble >= 3);            
    }
    private bool FinishAim3()
    {
        return (GameManager.archive.otherData.record.buyItemUseDiamond > 0);
    }
    private bool FinishAim4()
    {
        return (GameManager.archive.bag.pageCount >= 3);
    }
    private bool FinishAim5()
    {
        // Without an evbetoEntity the goal stays unmet.
        if (GameManager.evbetoEntity != null)
        {
            return (GameManager.evbetoEntity.wins >= 3);
        }
        return false;
    }
}
