/*
 * Day-seven goal panel: five heroes at level 30, fifteen five-star legendary items, any suit item,
 * ten bag pages and, outside onlyStandalone, an evbeto score of 3000. The reward is 1500 diamonds,
 * one more unit of store size and unlocking the hero named heroName.
 */
using UnityEngine;

public class U7dayPanel7 : U7DayBasePanel
{
    public string heroName;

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
        // The IsFull test gates the whole reward: a full bag blocks the diamonds, the store size
        // and the hero.
        if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg("背包已满！", FrameTipIcon.Sad);
            return false;
        }
        GameManager.archive.AddDiamond(1500);
        // Grows the store capacity by one each time this reward is paid.
        GameManager.archive.store.size ++;

        // A hero not found in the archive is skipped, and the reward still returns true.
        HeroEntity hero = GameManager.archive.GetHero(heroName);
        if (hero != null)
        {
            hero.locked = false;
        }
        return true;
    }
    /// <summary>
    /// Returns as soon as a fifth hero at level 30 or more is found.
    /// </summary>
    private bool FinishAim1()
    {
        int len = 0;
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            if (hero.level >= 30)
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
        // A shared counter runs over bag and hero items toward 15 in total; for example, ten in
        // the bag and five on heroes return true at the fifth hero item.
        int index = 0;
        for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
        {
            ItemEntity item = GameManager.archive.bag.items[i];
            if (item != null && item.itemPre.IsEquipment
                && item.starCount == 5 && item.GetRarity() == RarityType.Legend)
            {
                index++;
                if (index >= 15) return true;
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
                    index++;
                    if (index >= 15) return true;
                }
            }
        }
        return false;
    }
    private bool FinishAim3()
    {
        // Any single item whose itemPre.isSuit is set, in the bag or on a hero, meets this goal.
        for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
        {
            ItemEntity item = GameManager.archive.bag.items[i];
            if (item != null && item.itemPre.isSuit)
            {
                return true;
            }
        }
        for (int i = 0; i < GameManager.archive.heros.Count; i++)
        {
            HeroEntity hero = GameManager.archive.heros[i];
            for (int k = 0; k < hero.items.Count; k++)
            {
                ItemEntity item = hero.items[k];
                if (item != null && item.itemPre.isSuit)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool FinishAim4()
    {
        return (GameManager.archive.bag.pageCount >= 10);
    }
    private bool FinishAim5()
    {
        // Without an evbetoEntity the goal is unmet.
        if (GameManager.evbetoEntity != null)
        {
            return (GameManager.evbetoEntity.score >= 3000);
        }
        return false;
    }
}
