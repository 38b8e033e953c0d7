/*
 * Runs bulk selling and decomposition of bag equipment for the rarities the player has ticked,
 * plus sorting, and reports outcomes as localized tip messages. Sell and Decompose validate, then
 * start a named coroutine with the archive's shared rarity list. The coroutine shows the load bar
 * and scans every bag slot with one filter: non-null, equipment, unlocked, not part of a suit,
 * rarity selected. It yields a frame per match, then refreshes the visible bag page, raises the
 * bag change event when anything changed and plays the success sound. Awake registers the static
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBagManagerPanel : MonoBehaviour
{
    public SoundData sucessSellSound;
    public BaseItem testItem;



    private static UIBagManagerPanel _instance;



    public GameObject loadBar;

    public GameObject panelRoot;

    /// <summary>
    /// These tip fields hold localization keys resolved through LanguageUtil.GetUIValue, not
    /// display text.
    /// </summary>
    public string noItemToSellTipKey = "ui.bag.noItemToSell";
    public string sucessSellTipKey = "ui.bag.successSell";
    public string noItemToDescomposeTipKey = "ui.bag.noItemToDescompose";
    public string sucessDecomposeTipKey = "ui.bag.successDescompose";
    public string bagIsFullCantDecomposeTipKey = "ui.bag.bagIsFullCantDecompose";
    public string noGoldTipKey = "noGold";
    public string noGoldToDecomposeTipKey = "ui.bag.decompose.noGold";
    public string diamondAddTipKey = "diamond.add";
    public static UIBagManagerPanel instance
    {
        get
        {
            return _instance;
        }
    }


    void Awake()
    {
        _instance = this;
    }

    private IEnumerator TestDecompose()
    {
        GameManager.archive.bag.pageCount = 15;
        GameManager.archive.bag.items.Clear();
        loadBar.SetActive(true);
        yield return new WaitForEndOfFrame();
        ItemEntity item = new ItemEntity(testItem);
        item.SetRarity(RarityType.Legend);
        int totaldiamond = 0;
        for (int i = 0; i < 1540; i++)
        {
            int diamond = 0;
            List<ItemEntity> list = DecomposeConfigUtil.config.DecomposeLegend(item, out diamond);
            for (int m = 0; m < list.Count; m++)
            {
                GameManager.archive.bag.AddItem(list[m]);
            }
            totaldiamond += diamond;
            if (i % 200 == 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        for (int level = 1; level < 15; level++)
        {
            for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
            {
                if (GameManager.archive.bag.items[i] != null && GameManager.archive.bag.items[i].itemPre is ItemPosy)
                {
                    ItemPosy posy = (ItemPosy)GameManager.archive.bag.items[i].itemPre;
                    if (posy.charactorLevelNeed == level)
                    {
                        int count = GameManager.archive.bag.items[i].GetCount();
                        int newCount = count / 3;
                        int diyu = count % 3;
                        GameManager.archive.bag.items[i].SetCount(diyu);
                        if (diyu == 0)
                        {
                            GameManager.archive.bag.items[i] = null;
                        }
                        if (newCount > 0)
                        {
                            ItemEntity newItem = new ItemEntity();
                            newItem.itemName = "posy_" + (level + 1);
                            newItem.SetCount(newCount);
                            GameManager.archive.bag.AddItem(newItem);
                        }
                    }
                }
            }
        }
        GameManager.archive.bag.Sort();
        UIBagItemPanel.instance.UpdateCurrentPage();
        FrameTip.instance.ShowMsg("钻石:" + totaldiamond);
        loadBar.SetActive(false);
    }
    /// <summary>
    /// Sorts the archive bag and redraws the current page if a bag panel has been enabled.
    /// </summary>
    public void Sort()
    {
        GameManager.archive.bag.Sort();
        if (UIBagItemPanel.instance != null)
        {
            UIBagItemPanel.instance.UpdateCurrentPage();
        }
    }
    public void Sell()
    {
        if (GameManager.archive.otherData.lastSellSets.Count > 0)
        {
            // Stopping by name before starting means a second press restarts the pass instead of
            // running two at once; the string-based start is what lets this string-based stop find
            // it.
            StopCoroutine("DoSellItems");
            // The list is passed by reference, so toggling rarities while the pass runs changes
            // which later slots match.
            StartCoroutine("DoSellItems", GameManager.archive.otherData.lastSellSets);
        }
        else
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noItemToSellTipKey), FrameTipIcon.Embarrassed);
        }
    }
    public void Show(bool value)
    {
        panelRoot.SetActive(value);
    }
    private IEnumerator DoSellItems(List<RarityType> rarityList)
    {
        loadBar.SetActive(true);
        yield return new WaitForEndOfFrame();
        int count = 0;
        // Sold slots are set to null rather than removed, so indices and bag size stay fixed
        // during the scan.
        for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
        {
            ItemEntity item = GameManager.archive.bag.items[i];
            if (item != null && item.itemPre != null && item.itemPre.IsEquipment && !item.locked && !item.itemPre.isSuit && rarityList.Contains(item.GetRarity()))
            {
                count++;
                // Each sale adds the item's cost to gold.
                GameManager.archive.AddGold(item.cost);
                GameManager.archive.bag.items[i] = null;
                // One frame per sold item: 40 matches spread the pass over about 40 frames, with
                // the load bar visible.
                yield return new WaitForEndOfFrame();
            }
        }
        loadBar.SetActive(false);
        if (UIBagItemPanel.instance != null)
        {
            UIBagItemPanel.instance.UpdateCurrentPage();
        }

        if (count > 0)
        {
            GameManager.instance.TriggerArchiveBagChangeEvent();

            GlobalSoundManager.instance.PlaySound(sucessSellSound);
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(sucessSellTipKey), FrameTipIcon.Happy, 1.5f);
        }
        else
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noItemToSellTipKey), FrameTipIcon.Embarrassed, 1.5f);
        }
    }
    public void Decompose()
    {
        if (GameManager.archive.otherData.lastSellSets.Count > 0)
        {
            // Checked up front so a full bag gets its own tip rather than a run that ends by
            // reporting nothing to decompose.
            if (GameManager.archive.bag.HasSpace(2))
            {
                StopCoroutine("DoDecompose");
                StartCoroutine("DoDecompose", GameManager.archive.otherData.lastSellSets);
            }
            else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagIsFullCantDecomposeTipKey), FrameTipIcon.Sad);
            }
        }
        else
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noItemToDescomposeTipKey), FrameTipIcon.Embarrassed);
        }

    }
    /// <summary>
    /// For each matching item the coroutine checks bag space, looks up the gold cost and stops the
    /// whole pass if gold is short. It then produces output items, clears the slot, adds the
    /// outputs, counts the item and charges the cost. Diamonds are summed and credited once after
    /// the loop.
    /// </summary>
    private IEnumerator DoDecompose(List<RarityType> rarityList)
    {
        loadBar.SetActive(true);
        yield return new WaitForEndOfFrame();
        int totalDiamond = 0;
        bool finish = true;
        int count = 0;
        bool result = true;
        for (int i = 0; i < GameManager.archive.bag.items.Count; i++)
        {
            ItemEntity item = GameManager.archive.bag.items[i];
            if (item != null && item.itemPre != null && item.itemPre.IsEquipment && !item.locked && !item.itemPre.isSuit && rarityList.Contains(item.GetRarity()))
            {
                // Re-checked per item because outputs fill the bag; a match that fails this check
                // stays in place but still costs a frame.
                if (GameManager.archive.bag.HasSpace(2))
                {
                    int cost = DecomposeConfigUtil.config.GetCost(item);
                    int diamond = 0;
                    List<ItemEntity> list = null;
                    // Gold is checked before anything changes, so the item that can't be paid for
                    // stays in the bag and the pass ends by break; items already processed keep
                    // their results.
                    if (GameManager.archive.GetGold() < cost)
                    {
                        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noGoldTipKey));
                        finish = false;
                        result = false;
                        break;

                    }
                    // Legend items go through DecomposeLegend, which returns the outputs and sets
                    // the diamond count. Other rarities roll CalDecomposeItem three times and keep
                    // only non-null results, giving zero to three items.
                    if (item.GetRarity() == RarityType.Legend)
                    {
                        list = DecomposeConfigUtil.config.DecomposeLegend(GameManager.archive.bag.items[i], out diamond);
                    }
                    else
                    {
                        list = new List<ItemEntity>();
                        for (int k = 0; k < 3; k++)
                        {
                            ItemEntity newItem = DecomposeConfigUtil.config.CalDecomposeItem(GameManager.archive.bag.items[i], false);
                            if (newItem != null)
                            {
                                list.Add(newItem);
                            }
                        }
                        diamond = DecomposeConfigUtil.config.CalDiamond(GameManager.archive.bag.items[i], false);
                    }
                    totalDiamond += diamond;
                    GameManager.archive.bag.items[i] = null;
                    for (int m = 0; m < list.Count; m++)
                    {
                        GameManager.archive.bag.AddItem(list[m]);
                    }
                    count++;
                    GameManager.archive.otherData.record.decompose++;

                    // The cost is charged only after a decomposition: with 100 gold and a cost of
                    // 30, three items go through and the fourth breaks the loop at 10 gold.
                    GameManager.archive.AddGold(-cost);
                }
                yield return new WaitForEndOfFrame();
            }
        }
        loadBar.SetActive(false);
        // Credited even when zero or when the loop broke early, so diamonds from items already
        // decomposed are kept.
        GameManager.archive.AddDiamond(totalDiamond);
        if (count > 0)
        {
            GameManager.instance.TriggerArchiveBagChangeEvent();
            GlobalSoundManager.instance.PlaySound(sucessSellSound);
            if (UIBagItemPanel.instance != null)
            {
                UIBagItemPanel.instance.UpdateCurrentPage();
            }
            if (totalDiamond > 0)
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(diamondAddTipKey) + totalDiamond, FrameTipIcon.Happy);
                // Spaces the diamond tip and the completion tip 1.5 seconds apart.
                yield return new WaitForSeconds(1.5f);
            }

            if (finish)
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(sucessDecomposeTipKey), FrameTipIcon.Happy, 1.5f);
            }
            else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagIsFullCantDecomposeTipKey), FrameTipIcon.Embarrassed, 1.5f);
            }
        }
        else
        {
            // With nothing decomposed, result separates a gold shortfall on the first match from
            // having no match at all.
            if (!result)
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noGoldToDecomposeTipKey), FrameTipIcon.Embarrassed, 1.5f);
            }
            else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noItemToDescomposeTipKey), FrameTipIcon.Embarrassed, 1.5f);
            }
        }
    }
}
