/*
 * The win view for battles that unlock no hero. It copies the gold and diamond rewards and fills
 * up to five item slots from the battle result, passing null to slots beyond the dropped items.
 */
using UnityEngine;
using UnityEngine.UI;

public class FResultWinNoHeroPanel : MonoBehaviour
{
    public Text gold;
    public Text diamond;
    public ResultItemShowBtt[] itemBtts = new ResultItemShowBtt[5];

    public void Render()
	{
		BattleResultData battleData = GameManager.instance.battleData;
        gold.text = battleData.gold + "";
        diamond.text = battleData.diamond + "";
        for (int i = 0; i < itemBtts.Length; i++)
        {
            if (i < battleData.dropItems.Count)
            {
                itemBtts[i].SetItem(battleData.dropItems[i]);
            }
            else
            {
                itemBtts[i].SetItem(null);
            }
        }
	}
}
