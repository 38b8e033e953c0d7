/*
 * Day-four goal panel: a gcq record of at least 1, five bag pages, an fbs record above 0 and,
 * outside onlyStandalone, an evbeto score of 800. Its reward is 700 diamonds, five bigDrugPre and
 * one gemPre.
 */
using UnityEngine;

public class U7dayPanel4 : U7DayBasePanel
{
    public ExpDrugItem bigDrugPre;
    public ItemGem gemPre;
    public override void Show()
    {
        base.Show();
        aimBtts[0].Show(FinishAim1());
        aimBtts[1].Show(FinishAim2());
        aimBtts[2].Show(FinishAim3());
        if (GameManager.onlyStandalone)
        {
            aimBtts[3].gameObject.SetActive(false);
        }
        else
        {
            aimBtts[3].Show(FinishAim4());
        }
    }
    public override bool IsFinished()
    {
        if (GameManager.onlyStandalone)
        {
            return FinishAim1() && FinishAim2() && FinishAim3();
        }
        else
        {
            return FinishAim1() && FinishAim2() && FinishAim3() && FinishAim4();
        }
    }
    public override bool GetRewards()
    {
        // Two stacks are added, so this day asks bag.HasSpace(2) instead of testing IsFull; on
        // refusal nothing is paid.
        if (!GameManager.archive.bag.HasSpace(2))
        {
            FrameTip.instance.ShowMsg("至少需要两页空格背包！", FrameTipIcon.Sad);
            return false;
        }
        // Diamonds and both items are granted only after the space check has passed, all in this
        // one call.
        GameManager.archive.AddDiamond(700);
        ItemEntity gift1 = new ItemEntity();
        gift1.itemName = bigDrugPre.itemName;
        gift1.newItem = true;
        gift1.SetCount(5);
        ItemEntity gift2 = new ItemEntity();
        gift2.itemName = gemPre.itemName;
        gift2.newItem = true;
        gift2.SetCount(1);
        GameManager.archive.bag.AddItem(gift1);
        GameManager.archive.bag.AddItem(gift2);
        return true;
    }
    private bool FinishAim1()
    {
        return (GameManager.archive.otherData.record.gcq >= 1);            
    }
    private bool FinishAim2()
    {
        return (GameManager.archive.bag.pageCount >= 5);
    }
    private bool FinishAim3()
    {
        return (GameManager.archive.otherData.record.fbs > 0);
    }
    private bool FinishAim4()
    {
        // Unmet when there is no evbetoEntity; a score of exactly 800 counts.
        if (GameManager.evbetoEntity != null)
        {
            return (GameManager.evbetoEntity.score >= 800);
        }
        return false;
    }
}
