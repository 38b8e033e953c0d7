/*
 * Day-three goal panel: three heroes at level 25, a gxy record of at least 1, five five-star
 * legendary items and, outside onlyStandalone, an evbeto score of 500, whose button is hidden
 * otherwise. GetRewards pays 500 diamonds and one Legend itemPre after checking the bag.
 */
using UnityEngine;

public class U7dayPanel3 : U7DayBasePanel
{
    public BaseItem itemPre;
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
        if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg("背包已满！", FrameTipIcon.Sad);
            return false;
        }
        GameManager.archive.AddDiamond(500);
        ItemEntity gift = new ItemEntity();
        gift.itemName = itemPre.itemName;
        gift.SetRarity(RarityType.Legend);
        gift.newItem = true;
        gift.SetCount(1);
        GameManager.archive.bag.AddItem(gift);
        return true;
    }
    /// <summary>
    /// Stops at the third hero at level 25 or more.
    /// </summary>
    private bool FinishAim1()
    {
        int len = 0;
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            if (hero.level >= 25)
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
        return (GameManager.archive.otherData.record.gxy >= 1);            
    }
    /// <summary>
    /// One counter runs over the bag and then over the heroes' items, so both sources add up: three
    /// matching bag items plus two on heroes reach 5 and return true.
    /// </summary>
    private bool FinishAim3()
    {
        int index = 0;
        for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
        {
            ItemEntity item = GameManager.archive.bag.items[i];
            // In the bag only equipment counts; hero items are taken without the IsEquipment test.
            if (item != null && item.itemPre.IsEquipment 
                && item.starCount == 5 && item.GetRarity() == RarityType.Legend)
            {
                index ++;
                // Returning at 5 ends the scan, so the remaining items are never examined.
                if (index >= 5) return true;
            }
        }
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            for (int k = 0; k < hero.items.Count; k++)
            {
                ItemEntity item = hero.items[k];
                if (item != null && item.starCount == 5  
                    && item.GetRarity() == RarityType.Legend)
                {
                    index ++;
                    if (index >= 5) return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// A score of exactly 500 already meets the goal; with no evbetoEntity the goal is unmet.
    /// </summary>
    private bool FinishAim4()
    {
        if (GameManager.evbetoEntity != null)
        {
            return (GameManager.evbetoEntity.score >= 500);
        }
        return false;
    }
}
