/*
 * Day-five goal panel: ten gambles, the skill named by flashPSkillName unlocked, ten five-star
 * legendary items and, outside onlyStandalone, an evbeto score of 1500. The reward gives five
 * bigDrugPre and unlocks the skill named by firePSkillName, creating its entry when the archive
 * has none. No diamonds are paid on this day.
 */
using UnityEngine;

public class U7dayPanel5 : U7DayBasePanel
{
    public ExpDrugItem bigDrugPre;
    public string flashPSkillName = string.Empty;
    public string firePSkillName = string.Empty;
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
        // Only one stack is added, so one free space is enough.
        if (!GameManager.archive.bag.HasSpace(1))
        {
            FrameTip.instance.ShowMsg("背包已满！", FrameTipIcon.Sad);
            return false;
        }
        ItemEntity gift = new ItemEntity();
        gift.itemName = bigDrugPre.itemName;
        gift.newItem = true;
        gift.SetCount(5);
        GameManager.archive.bag.AddItem(gift);

        // An existing skill entry is simply unlocked, and a missing one is created unlocked and
        // registered with AddPSkill, so either way the skill ends up unlocked.
        PlayerSkillEntity ps = GameManager.archive.GetPskill(firePSkillName);
        if (ps != null)
        {
            ps.locked = false;
        }
        else
        {
            ps = new PlayerSkillEntity();
            ps.skillName = firePSkillName;
            ps.locked = false;
            GameManager.archive.AddPSkill(ps);
        }
        return true;
    }
    private bool FinishAim1()
    {
        return (GameManager.archive.otherData.record.gamble >= 10);
    }
    private bool FinishAim2()
    {
        // A skill absent from the archive counts as unmet, the same as a locked one.
        PlayerSkillEntity ps = GameManager.archive.GetPskill(flashPSkillName);
        return (ps != null && !ps.locked);            
    }
    private bool FinishAim3()
    {
        // One counter runs across the bag and then the hero items until it reaches 10; only bag
        // items must be equipment.
        int index = 0;
        for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
        {
            ItemEntity item = GameManager.archive.bag.items[i];
            if (item != null && item.itemPre.IsEquipment
                && item.starCount == 5 && item.GetRarity() == RarityType.Legend)
            {
                index++;
                if (index >= 10) return true;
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
                    if (index >= 10) return true;
                }
            }
        }
        return false;
    }
    private bool FinishAim4()
    {
        // Unmet without an evbetoEntity.
        if (GameManager.evbetoEntity != null)
        {
            return (GameManager.evbetoEntity.score >= 1500);
        }
        return false;
    }
}
