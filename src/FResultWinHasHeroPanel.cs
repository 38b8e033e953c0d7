/*
 * A win view that presents a newly unlocked hero alongside the gold, diamond and dropped-item
 * rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class FResultWinHasHeroPanel : MonoBehaviour
{
    public Text gold;
    public Text diamond;
    public Image unlockHeroIcon;
    public Text unlockHeroIntro;
    public ResultItemShowBtt[] itemBtts = new ResultItemShowBtt[5];
    public string unlockHeroIntroSuffix = ",新英雄";

    public void Render(HeroEntity unlockHero)
    {
        BattleResultData battleData = GameManager.instance.battleData;
        gold.text = battleData.gold + "";
        diamond.text = battleData.diamond + "";
        // Up to five drops are shown. Unused slots get null, and any further drops are not
        // displayed.
        for(int i = 0; i < itemBtts.Length; i++)
        {
            if(i < battleData.dropItems.Count)
            {
                itemBtts[i].SetItem(battleData.dropItems[i]);
            }
            else
            {
                itemBtts[i].SetItem(null);
            }
        }

        BaseCharactor h = HeroResourceManager.GetHero(unlockHero.heroName);
        unlockHeroIcon.sprite = h.icon;
        // Builds text such as alias + "(L3" + suffix + ")" for a level-3 unlocked hero.
        unlockHeroIntro.text = h.alias + "(L" + unlockHero.level + unlockHeroIntroSuffix + ")";
    }
}
