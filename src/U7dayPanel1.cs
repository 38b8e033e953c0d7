/*
 * Day-one goal panel: Show lights each goal button from its check, IsFinished requires every
 * check, and GetRewards pays 100 diamonds plus five of the smallDrugPre item. When
 * GameManager.onlyStandalone is set, the fifth goal, which depends on GameManager.evbetoEntity, is
 * hidden and left out of IsFinished.
 */
using UnityEngine;

public class U7dayPanel1 : U7DayBasePanel
{
    public ExpDrugItem smallDrugPre;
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
        // The full-bag check comes before any payout, so a refusal grants neither diamonds nor
        // items and the caller keeps the day collectable.
        if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg("背包已满！", FrameTipIcon.Sad);
            return false;
        }
        GameManager.archive.AddDiamond(100);
        ItemEntity gift = new ItemEntity();
        gift.itemName = smallDrugPre.itemName;
        gift.newItem = true;
        gift.SetCount(5);
        GameManager.archive.bag.AddItem(gift);
        return true;
    }
    /// <summary>
    /// Needs three heroes at level 8 or more and stops at the third: for levels 9, 5, 8 and 12 it
    /// returns true on reaching the hero at level 12.
    /// </summary>
    private bool FinishAim1()
    {
        int len = 0;
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            if (hero.level >= 8)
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
        return (GameManager.archive.pets.Count > 0);            
    }
    /// <summary>
    /// A legendary equipment item in the bag, or any legendary item a hero carries, meets this
    /// goal; hero items are not tested for IsEquipment.
    /// </summary>
    private bool FinishAim3()
    {
        for (int i = 0;i<GameManager.archive.bag.items.Count;i++)
        {
            ItemEntity item = GameManager.archive.bag.items[i];
            if (item != null && item.itemPre.IsEquipment && item.GetRarity() == RarityType.Legend)
            {
                return true;
            }
        }
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            for (int k = 0; k < hero.items.Count;k++ )
            {
                ItemEntity item = hero.items[k];
                if (item != null && item.GetRarity() == RarityType.Legend)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool FinishAim4()
    {
        return (GameManager.archive.otherData.record.gamble > 0);     
    }
    /// <summary>
    /// Met once any evbeto result exists, whether a win, a draw or a loss; false when there is no
    /// evbetoEntity.
    /// </summary>
    private bool FinishAim5()
    {
        if (GameManager.evbetoEntity != null)
        {
            return (GameManager.evbetoEntity.wins + GameManager.evbetoEntity.draws + GameManager.evbetoEntity.loses > 0);
        }
        return false;
    }
}
