/*
 * Day-six goal panel: five heroes at level 20, the cj entry named by cjName finished and, outside
 * onlyStandalone, an evbeto score of 2500, whose button is hidden otherwise. The reward is 1000
 * diamonds and two of itemPre.
 */
using UnityEngine;

public class U7dayPanel6 : U7DayBasePanel 
{
    public string cjName;
    public BaseItem itemPre;
    public override void Show()
    {
        base.Show();
        aimBtts[0].Show(FinishAim1());
        aimBtts[1].Show(FinishAim2());
        if (GameManager.onlyStandalone)
        {
            aimBtts[2].gameObject.SetActive(false);
        }
        else
        {
            aimBtts[2].Show(FinishAim3());
        }
    }
    public override bool IsFinished()
    {
        if (GameManager.onlyStandalone)
        {
            return FinishAim1() && FinishAim2();
        }
        else
        {
            return FinishAim1() && FinishAim2() && FinishAim3();
        }
    }
    public override bool GetRewards()
    {
        if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg("背包已满！", FrameTipIcon.Sad);
            return false;
        }
        // Diamonds and the item are granted only after the IsFull check, so a refusal leaves the
        // day collectable.
        GameManager.archive.AddDiamond(1000);
        ItemEntity gift = new ItemEntity();
        gift.itemName = itemPre.itemName;
        gift.newItem = true;
        gift.SetCount(2);
        GameManager.archive.bag.AddItem(gift);
        return true;
    }
    /// <summary>
    /// Needs five heroes at level 20 or more and returns at the fifth.
    /// </summary>
    private bool FinishAim1()
    {
        int len = 0;
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            if (hero.level >= 20)
            {
                len++;
                if (len >= 5)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool FinishAim2()
    {
        // An entry missing from the archive counts as unmet.
        BaseCJEntity cjEntity = GameManager.archive.cj.GetCJ(cjName);
        return (cjEntity != null && cjEntity.finish);            
    }
    private bool FinishAim3()
    {
        // No evbetoEntity means the goal is unmet.
        if (GameManager.evbetoEntity != null)
        {
            return (GameManager.evbetoEntity.score >= 2500);
        }
        return false;
    }
}
