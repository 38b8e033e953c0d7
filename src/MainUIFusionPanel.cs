/*
 * Fusion screen that combines the items in its slot buttons, which mirror the archive bag's
 * fusionItems array. Fusion first looks for a configured FusionCombination; if none matches, it
 * asks each child BaseEquipmentFusionRule in turn. The gold price comes from the Cost property,
 * which runs the same matching without consuming anything. When gold is short but diamonds cover
 * the gap, a confirmation dialog calls OnSureUseDiamond, which converts diamonds to exactly the
 * missing gold and runs Fusion again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainUIFusionPanel : MainUIWorkPanel
{
    public SoundData sucessSound;
    public SoundData failSound;
    public GameObject readMePanel;
    public string noGoldTipKey = "noGold";
    public string bagFullTipKey = "bagIsFull";
    public string noEnoughCountTipKey;
    public string cantFusionTipKey;

    public MainUIFusionItemBtt[] fusionBtts = new MainUIFusionItemBtt[4];
    public Text costGoldText;
    public Text totalGoldText;
    /// <summary>
    /// Filled in Awake from child components; until then Cost returns 0.
    /// </summary>
    BaseEquipmentFusionRule[] rules;

    void Awake()
    {
        rules = GetComponentsInChildren<BaseEquipmentFusionRule>();
    }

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

    void OnEnable()
    {
        RefreshCost();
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

        for(int i=0;i<fusionBtts.Length;i++)
        {
			// Slot i is bound to bag.fusionItems[i], so that array needs at least as many entries
			// as fusionBtts.
			fusionBtts[i].SetItem(GameManager.archive.bag.fusionItems[i]);
			fusionBtts[i].SetFusionPanel(this);
        }
        RefreshCost();
    }

    public void Fusion()
    {
        List<ItemEntity> ies = new List<ItemEntity>();
        for(int i=0;i<fusionBtts.Length;i++)
        {
            if(fusionBtts[i].item!=null)
            {
                ies.Add(fusionBtts[i].item);
            }
        }

        FusionCombination fc = ItemFusionConfig.instance.GetFusionCombination(ies);
        FusionDataEntity fde = null;
        ItemEntity dropEntity = null;

        if(fc==null)
        {
            fde = new FusionDataEntity(ies);
            // Rules are tried in the order GetComponentsInChildren returns them, and the first
            // non-null result wins.
            for(int i=0;i<rules.Length;i++)
            {
                dropEntity = rules[i].Fusion(fde);
                if(dropEntity!=null)
                {
                    break;
                }
            }

            if(dropEntity==null)
            {
                GlobalSoundManager.instance.PlaySound(failSound);
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(cantFusionTipKey));
                return;
            }
        }

        if(GameManager.archive.GetGold() < Cost )
        {
            long loss = Cost - GameManager.archive.GetGold();

            // Example: cost 1000 and gold 750 give a loss of 250; with goldDimaondRatio 100 that
            // is 2.5, rounded up to 3 diamonds.
            int needDiamondCount = Mathf.CeilToInt( (float)loss / GameInitConfigUtil.config.goldDimaondRatio );
            if(needDiamondCount>GameManager.archive.GetDiamond())
            {
                FrameTip.instance.ShowMsg( LanguageUtil.GetUIValue(noGoldTipKey) );
                return;
            }
            else
            {
                UIUseDiamondPanel.instance.ShowForNoGold(needDiamondCount,OnSureUseDiamond);
                return;
            }
            
        }

        // Cost is read here, before the slots change, because Cost is derived from the items
        // currently in the buttons.
        int cost = Cost;
        if(fc!=null)
        {
            // The full-bag check comes before any input is consumed, so a full bag leaves the
            // slots untouched.
            if(GameManager.archive.bag.IsFull())
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagFullTipKey));
                return;
            }
            if(fc.targetItem.IsEquipment)
            {
                dropEntity = ItemDropUtil.GetDropItemEntity(fc.targetItem.itemDrop, fc.targetRarity);
            }
            else
            {
                dropEntity = new ItemEntity(fc.targetItem);
            }
            if(dropEntity==null)
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(cantFusionTipKey));
                return;
            }

            for(int i=0;i<fusionBtts.Length;i++)
            {
                if(GameManager.archive.bag.fusionItems[i]!=null)
                {
                    // Each slot loses the count the combination needs for that item name, and a
                    // slot that reaches zero is emptied. Example: 5 in the slot and a need of 3
                    // leaves 2.
                    int leftCount = GameManager.archive.bag.fusionItems[i].GetCount() - fc.GetNeedCount(GameManager.archive.bag.fusionItems[i].itemName);
                    GameManager.archive.bag.fusionItems[i].SetCount( leftCount);
                    if(GameManager.archive.bag.fusionItems[i].GetCount()<=0)
                    {
                        GameManager.archive.bag.fusionItems[i] = null;
                    }
                }
                fusionBtts[i].ChangeItem(GameManager.archive.bag.fusionItems[i]);
            }
            // If the bag refuses the result, it goes into the first empty fusion slot instead.
            if(!GameManager.archive.bag.AddItem(dropEntity))
			{
				for(int i=0;i<GameManager.archive.bag.fusionItems.Length;i++)
				{
					if(GameManager.archive.bag.fusionItems[i]==null)
					{
						GameManager.archive.bag.fusionItems[i] = dropEntity;
						fusionBtts[i].ChangeItem(GameManager.archive.bag.fusionItems[i]);

						break;
					}
				}
			}else
			{
				UIBagItemPanel.instance.UpdateCurrentPage();
			}

            if(dropEntity.itemPre is ItemGem || dropEntity.itemPre is ItemAddSlotGem)
            {
                GameManager.archive.otherData.record.fbs++;
            }

			MainUIMysticShopResultItemPanel.instance.ShowItem(dropEntity);
        }else
        {
            if(dropEntity!=null)
            {
                // A rule result consumes every input regardless of its count: it replaces slot 0
                // and the other slots are cleared.
                fusionBtts[0].ChangeItem( dropEntity);
                GameManager.archive.bag.fusionItems[0] = dropEntity ;
                for(int i=1;i<fusionBtts.Length;i++)
                {
                    fusionBtts[i].ChangeItem(null);
                    GameManager.archive.bag.fusionItems[i] = null;
                }
            }
        }
        GameManager.archive.cj.fusionCount++;
        GameManager.archive.otherData.record.fusion++;
        GameManager.archive.AddGold(-cost);
        GlobalSoundManager.instance.PlaySound(sucessSound);
    }

    void OnSureUseDiamond(bool sure)
    {
        if(sure)
        {
            int leftGold = (int)(Cost - GameManager.archive.GetGold());
            // Converts only the shortfall, then retries Fusion, which now passes the gold check.
            int needDiamondCount = Mathf.CeilToInt( (float)leftGold / GameInitConfigUtil.config.goldDimaondRatio );
            if(needDiamondCount<=GameManager.archive.GetDiamond())
            {
                GameManager.archive.AddDiamond(-needDiamondCount);
                GameManager.archive.AddGold(leftGold);
                Fusion();
            }
        }
    }

    public void RefreshCost()
    {
        costGoldText.text = Cost+"";
        totalGoldText.text = GameManager.archive.GetGold()+"";
    }

    int Cost
    {
        get
        {
            if(rules==null)
            {
                return 0;
            }
            List<ItemEntity> ies = new List<ItemEntity>();
            for(int i=0;i<fusionBtts.Length;i++)
            {
                if(fusionBtts[i].item!=null)
                {
                    ies.Add(fusionBtts[i].item);
                }
            }

            // Rules are consulted only with three or more items, while a configured combination
            // may match fewer.
            bool canFusion = false;
            FusionCombination fc = ItemFusionConfig.instance.GetFusionCombination(ies);
            if(fc!=null)
            {
                canFusion = true;
            }else if(ies.Count>=3)
            {

				
				FusionDataEntity fde = new FusionDataEntity(ies);
                for(int i=0;i<rules.Length;i++)
                {
                    if(rules[i].CanFusion(fde))
                    {
                        canFusion=true;
                        break;
                    }
                }

            }

            if(canFusion)
            {

                int cost=0;
                for(int i=0;i<ies.Count;i++)
                {
                    if(fc!=null)
                    {
                        cost+=ies[i].cost * fc.GetNeedCount(ies[i].itemName);
                    }else
                    {
                        cost+=ies[i].cost;
                    }
                }
                // The sum is divided by the item count with integer division before the
                // multiplier. Example: costs 100, 200 and 201 sum to 501, 501 / 3 = 167, and with
                // fusionCostMul 1.5 the price truncates to 250. With a combination, each cost is
                // first multiplied by its needed count.
                cost = (int)(cost / ies.Count * GameInitConfigUtil.config.fusionCostMul);
                return cost;
            }


            return 0;
        }
    }
}
