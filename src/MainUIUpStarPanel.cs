/*
 * Upgrade screen that applies one consumable from the star slot to the item in the equipment slot.
 * UpStar checks both slots, covers a gold shortfall with diamonds through a confirmation dialog,
 * makes sure the equipment has a slots list, then dispatches on the consumable's type to DoStar,
 * DoGem or DoPosy. Each of those either returns early without charging or finishes with AfterUp,
 * which takes the gold and one unit of the consumable. Update redraws the price and gold total
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIUpStarPanel : MainUIWorkPanel
{
    public SoundData successSound;
    public SoundData failSound;
    public string noGoldTipKey = "noGold";
    public string noStarTipKey;
    public string noEquipmentTipKey;
    public Text costGoldText;
    public Text totalGoldText;
    public string maxSlotCountTipKey = "furnace.maxSlotCount";
    public string cantClearSlotTipKey = "furnace.cantClearSlot";
    public string noSlotTipKey = "furnace.noSlot";
    public string addSlotFailTipKey = "furnace.addSlotFail";
    public string clearSlotFailTipKey = "furnace.clearSlotFail";
    public string fullStarTipKey;
    public string bagFullTipKey = "bagIsFull";

    public string posyEquipmentTipKey = "funace.posyEquipment";
    public string useResetGameSuccessTipKey = "funace.success.useResetGem";
    /// <summary>
    /// Both slot buttons are restored from bag.upStar and bag.upEquipment in Init and write back to
    /// them on ChangeItem.
    /// </summary>
    public MainUIUpStarItemBtt upStarItemBtt;
    public MainUIUpEquipmentBtt upEquipmentItemBtt;
    public GameObject readMePanel;


    public void ShowReadMePanel()
    {
        readMePanel.SetActive(true);
    }

    public void HideReadMePanel()
    {
        readMePanel.SetActive(false);
    }

    public void ToggleReadMePanel()
    {
        readMePanel.SetActive(!readMePanel.activeSelf);
    }

    void OnDisable()
    {
        HideReadMePanel();
    }

    public override void Show()
    {
        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public override void Init()
	{
        base.Init();

        upStarItemBtt.SetItem(GameManager.archive.bag.upStar);
        upEquipmentItemBtt.SetItem(GameManager.archive.bag.upEquipment);
	}


    public void UpStar()
    {
        if (upStarItemBtt.item==null)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noStarTipKey));
            return;
        }
        if (upEquipmentItemBtt.item == null)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noEquipmentTipKey));
            return;
        }
        // Same shortfall conversion as the fusion screen: if diamonds cover the rounded-up gap,
        // the dialog's callback converts them and calls UpStar again.
        if (GameManager.archive.GetGold() < Cost)
        {
            long loss = Cost - GameManager.archive.GetGold();

            int needDiamondCount = Mathf.CeilToInt((float)loss / GameInitConfigUtil.config.goldDimaondRatio);
            if(needDiamondCount>GameManager.archive.GetDiamond())
            {
                FrameTip.instance.ShowMsg( LanguageUtil.GetUIValue(noGoldTipKey) );
                return;
            }else
            {
                UIUseDiamondPanel.instance.ShowForNoGold(needDiamondCount,OnSureUseDiamond);
                return;
            }

        }
        // Later steps index into and add to slots, so a missing list is created here.
        if(upEquipmentItemBtt.item.slots == null)
        {
            upEquipmentItemBtt.item.slots = new System.Collections.Generic.List<string>();
        }
        switch (upStarItemBtt.item.type)
        {
            case ItemType.Star:
                DoStar();break;
            case ItemType.Gem:
                DoGem();break;
            case ItemType.Posy:
                DoPosy();break;
        }
    }

    /// <summary>
    /// Must run while both slots still hold their items, because Cost returns 0 once either is
    /// empty. The consumable drops by one, at zero its slot is cleared, and both buttons are
    /// refreshed through ChangeItem so the bag fields stay in step.
    /// </summary>
    void AfterUp()
    {
        GameManager.archive.AddGold(-Cost);
        upStarItemBtt.item.SetCount(upStarItemBtt.item.GetCount() - 1);
        if (upStarItemBtt.item.GetCount() < 1)
        {
            upStarItemBtt.ChangeItem(null);
        }
        else
        {
            upStarItemBtt.ChangeItem(upStarItemBtt.item);
        }
        upEquipmentItemBtt.ChangeItem(upEquipmentItemBtt.item);
    }

    void DoStar()
    {
        // do star
        if (upEquipmentItemBtt.item.starCount == 5)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(fullStarTipKey));
            return;
        }

        // The records count the attempt before the outcome is known, and AfterUp consumes the star
        // whether UpStar succeeds or not.
        GameManager.archive.otherData.record.upStar++;
        GameManager.archive.cj.starCount++;
        if (upEquipmentItemBtt.item.UpStar(upStarItemBtt.item.GetRarity()))
        {
            GlobalSoundManager.instance.PlaySound(successSound);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(failSound);
        }

        AfterUp();
    }

    void DoGem()
    {
		BaseItem gem = upStarItemBtt.item.itemPre;
        // do gem
        if (gem is ItemAddSlotGem)
        {

            // Legend or suit equipment can hold at most two slots, everything else three.
            if (upEquipmentItemBtt.item.GetRarity() == RarityType.Legend || upEquipmentItemBtt.item.itemPre.isSuit)
            {
                if (upEquipmentItemBtt.item.slots.Count >= 2)
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(maxSlotCountTipKey));
                    return;
                }
            }
            else
            {
                if (upEquipmentItemBtt.item.slots.Count >= 3)
                {
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(maxSlotCountTipKey));
                    return;
                }
            }
			float chancePercent = 0;
			ItemAddSlotGem addSlotGem = (ItemAddSlotGem)gem ;
			// The chance table is indexed by the current slot count. Example: equipment with one
			// slot uses entry 1 at its chance for the equipment's rarity; with no such entry the
			// chance stays 0 and the roll always fails.
			if(addSlotGem.addSlotPercentChances!=null  && addSlotGem.addSlotPercentChances.Length>upEquipmentItemBtt.item.slots.Count)
			{
				chancePercent= addSlotGem.addSlotPercentChances[upEquipmentItemBtt.item.slots.Count].GetChance(upEquipmentItemBtt.item.GetRarity());
			}

			// A failed roll does not return, so the gem is still consumed and charged by AfterUp.
			if(UnityEngine.Random.Range(0f,100)<chancePercent)
            {
                GlobalSoundManager.instance.PlaySound(successSound);
                if(upEquipmentItemBtt.item.slots == null)
                {
                    upEquipmentItemBtt.item.slots = new System.Collections.Generic.List<string>();
                }
                // A new slot starts empty, as null.
                upEquipmentItemBtt.item.slots.Add(null);
            }
            else
            {
                GlobalSoundManager.instance.PlaySound(failSound);

                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(addSlotFailTipKey));
            }
        }else if (gem is ItemClearSlotGem)
        {
            ItemClearSlotGem clearSlotGem = (ItemClearSlotGem)gem;

            bool hasSlot = false;
            int slotIndex = -1;
            if(upEquipmentItemBtt.item.slots.Count>0)
            {
                // Scans from the end, so the last filled slot is the one emptied.
                for(int i=upEquipmentItemBtt.item.slots.Count-1;i>=0;i--)
                {
                    if(upEquipmentItemBtt.item.slots[i]!=null)
                    {
                        slotIndex = i;
                        hasSlot=true;
                        break;
                    }
                }
            }

            if (hasSlot)
            {
                if (UnityEngine.Random.Range(0f, 100f) < clearSlotGem.chancePercent)
                {
                    // On a successful roll with a full bag it returns before AfterUp, so the gem
                    // is kept and no gold is taken.
                    if(GameManager.archive.bag.IsFull())
                    {
                        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagFullTipKey));
                        return;
                    }else
                    {
                        GlobalSoundManager.instance.PlaySound(successSound);
                        BaseItem gemItem = ItemResourceManager.GetItem(upEquipmentItemBtt.item.slots[slotIndex]);
                        // The freed item is rebuilt from the slot's item name with the rarity of
                        // its resource, and the slot stays in the list but is set back to null.
                        ItemEntity dropEntity = new ItemEntity();
                        dropEntity.itemName = upEquipmentItemBtt.item.slots[slotIndex];
                        dropEntity.newItem = true;
                        dropEntity.SetRarity(gemItem.rarity);
                        upEquipmentItemBtt.item.slots[slotIndex] = null;
                        AddToBagProxy(dropEntity);

                        MainUIMysticShopResultItemPanel.instance.ShowItem(dropEntity);
                    }
                }
                else
                {
                    GlobalSoundManager.instance.PlaySound(failSound);
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(clearSlotFailTipKey));
                }
            }else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(cantClearSlotTipKey));
                return;
            }

        }else if (gem is ItemResetPGem)
        {
            GlobalSoundManager.instance.PlaySound(successSound);
            // Random.Range with ints excludes the maximum, so the new seed is between 1 and
            // int.MaxValue - 1.
            upEquipmentItemBtt.item.SetSeed(UnityEngine.Random.Range(1,int.MaxValue));
            upEquipmentItemBtt.CancelSelect();

            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(useResetGameSuccessTipKey), FrameTipIcon.Happy );
        }
        else
        {
            // Ordinary gems go into the first empty slot; with none, it returns without consuming
            // the gem.
            int index = -1;
            for (int i = 0; i < upEquipmentItemBtt.item.slots.Count; i++)
            {
                if (upEquipmentItemBtt.item.slots[i] == null)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noSlotTipKey));
                return;
            }

            GlobalSoundManager.instance.PlaySound(successSound);
            upEquipmentItemBtt.item.slots[index] = upStarItemBtt.item.itemName;
        }
        GameManager.archive.otherData.record.upGem++;
        AfterUp();
    }

    void DoPosy()
    {
        int posyIndex = -1;
        // Takes the first slot that is empty or whose stored name no longer resolves to an item;
        // such a stale slot is cleared and reused.
        for (int i = 0; i < upEquipmentItemBtt.item.slots.Count; i++)
        {
            if (upEquipmentItemBtt.item.slots[i] == null)
            {
                posyIndex = i;
                break;
            }
            if(ItemResourceManager.GetItem(upEquipmentItemBtt.item.slots[i])==null)
            {
                upEquipmentItemBtt.item.slots[i] =null;
                posyIndex=i;
                break;
            }
        }
        if (posyIndex < 0)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noSlotTipKey));
            return;
        }

        GlobalSoundManager.instance.PlaySound(successSound);
        upEquipmentItemBtt.item.slots[posyIndex] = upStarItemBtt.item.itemName;
        GameManager.archive.otherData.record.upPosy++;
        // AfterUp runs before the conversion check, so the charge uses the original equipment.
        AfterUp();

        // If ItemPosyConfig maps the inscribed equipment to a target item, a Legend drop of it is
        // shown; when the bag takes it the equipment slot is emptied, otherwise the new item
        // replaces the equipment in the slot.
        BaseItem equipment = ItemPosyConfig.instance.GetTargetItem(upEquipmentItemBtt.item);
        if(equipment!=null && equipment.itemDrop!=null)
        {
            ItemEntity dropEntity = ItemDropUtil.GetDropItemEntity(equipment.itemDrop, RarityType.Legend);
            if(dropEntity!=null)
            {
                MainUIMysticShopResultItemPanel.instance.ShowItem(dropEntity);

                if (GameManager.archive.bag.AddItem(dropEntity))
                {
                    dropEntity.newItem = true;
                    UIBagItemPanel.instance.UpdateCurrentPage();
                    GameManager.instance.TriggerArchiveBagChangeEvent();
                    upEquipmentItemBtt.ChangeItem(null);
                }
                else
                {
                    upEquipmentItemBtt.ChangeItem(dropEntity);
                }
                GameManager.archive.otherData.record.posyItemCount++;
            }
        }
    }

    /// <summary>
    /// Adds the item to the bag and marks it new; if the bag refuses it, the item is placed in the
    /// equipment slot instead.
    /// </summary>
    void AddToBagProxy(ItemEntity item)
    {
        if (GameManager.archive.bag.AddItem(item))
        {
            item.newItem = true;
            UIBagItemPanel.instance.UpdateCurrentPage();
            GameManager.instance.TriggerArchiveBagChangeEvent();
        }
        else
        {
            upEquipmentItemBtt.ChangeItem(item);
        }
    }

    /// <summary>
    /// Converts only the missing gold, then retries UpStar.
    /// </summary>
    void OnSureUseDiamond(bool sure)
    {
        if (sure)
        {
            int leftGold = (int)(Cost - GameManager.archive.GetGold());
            int needDiamondCount = Mathf.CeilToInt((float)leftGold / GameInitConfigUtil.config.goldDimaondRatio);
            if (needDiamondCount <= GameManager.archive.GetDiamond())
            {
                GameManager.archive.AddDiamond(-needDiamondCount);
                GameManager.archive.AddGold(leftGold);
                UpStar();
            }
        }
    }


    /// <summary>
    /// Recomputes Cost each frame, so the labels follow slot changes without explicit refresh
    /// calls.
    /// </summary>
    void Update()
    {
        costGoldText.text = Cost+"";
        totalGoldText.text = GameManager.archive.GetGold()+"";
    }
    /// <summary>
    /// Price is the equipment's charactorLevelNeed times the multiplier for the consumable
    /// template's rarity, truncated. Example: level 20 with a multiplier of 1.5 costs 30. Either
    /// slot empty gives 0.
    /// </summary>
    int Cost
    {
        get
        {
            if (upStarItemBtt.item != null && upEquipmentItemBtt.item!=null)
            {
                int rarityType = (int)(upStarItemBtt.item.itemPre.rarity);
                int cost = (int)(upEquipmentItemBtt.item.charactorLevelNeed * GameInitConfigUtil.config.upStarRarityCostMuls[rarityType]);
                return cost;
            }
            return 0;
        }
    }
}
