/*
 * Furnace decompose panel. The player places one item in oldItemBtt. The OK button either
 * decomposes it into up to three items in newItemBtts or, while any new item is still waiting,
 * collects those into the bag. Decomposing costs gold taken from DecomposeConfigUtil, and a
 * shortfall can be covered with diamonds after confirmation. Slot contents live in the archive's
 * decomposeItems, index 0 for the old item and 1-3 for the new ones, so they survive closing the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 主界面-熔炉-装备分解面板
/// </summary>
public class MainUIDecomposePanel : MainUIWorkPanel
{
    [System.Serializable]
    public class DecomposeExpectItem
    {
        public ABaseItem itemPre;/*道具预设*/
        public float ratePrecent;/*出现百分比 一位小数*/
    }

    /// <summary>
    /// 分解出来的三个装备
    /// </summary>
    public MainUIDecomposeNewItem[] newItemBtts = new MainUIDecomposeNewItem[3];
    public bool showLog;
    /// <summary>
    /// 分解的音效
    /// </summary>
    public SoundData decomposeSound;
    /// <summary>
    /// 收纳百宝的音效
    /// </summary>
    public SoundData collectSound;
    public SoundData noClickSound;
    /// <summary>
    /// 需要的金币数
    /// </summary>
    public Text costGoldText;
    /// <summary>
    /// 当前拥有的金币数
    /// </summary>
    public Text totalGoldText;
    //没有分解的装备
    public string noOldItemTipKey;
    //熔炉里还有新装备
    public string hasNewItemTipKey;
    //什么也没得到
    public string getNothingTipKey;
    public Text okBttLabel;
    public string noGoldTipKey = "noGold";
    public string diamondAddTipKey = "diamond.add";
    public string bagFullTipKey = "bagIsFull";
    public string decomposeBttLableKey = "furance.btt.decompose";
    public string collectBttLableKey = "furance.btt.collect";
    public GameObject readMePanel;
    public MainUIDecomposeOldItem oldItemBtt;
    public bool testInEditor = false;

    /// <summary>
    /// Filled in Start from localization; Update shows one or the other every frame, depending on
    /// hasNewItem.
    /// </summary>
    private string decomposeLableStr = string.Empty;
    private string collectLableStr = string.Empty;

    void Start()
    {
        decomposeLableStr = LanguageUtil.GetUIValue(decomposeBttLableKey);
        collectLableStr = LanguageUtil.GetUIValue(collectBttLableKey);
    }

    void Update()
    {
        if (hasNewItem)
        {
            okBttLabel.text = collectLableStr;
        }
        else
        {
            okBttLabel.text = decomposeLableStr;
        }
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

    /// <summary>
    /// Closes the help panel so it is not still open when the furnace panel is shown again.
    /// </summary>
    void OnDisable()
    {
        HideReadMePanel();    
    }

    /// <summary>
    /// Refreshes the cost and gold numbers each time the panel becomes active.
    /// </summary>
    void OnEnable()
    {
        RefreshCost();
    }

    public override void Show()
    {
        this.gameObject.SetActive(true);
    }

    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public override void Init()
    {
        base.Init();
        // Restores slots from the archive: slot 0 goes into oldItemBtt and slots 1-3 into
        // newItemBtts in order. It also links the old slot back to this panel for cost updates.
        oldItemBtt.SetItem(GameManager.archive.bag.decomposeItems[0]);
        oldItemBtt.SetDecomposePanel(this);
        for (int j = 0; j < newItemBtts.Length; j++)
        {
            newItemBtts[j].SetItem(GameManager.archive.bag.decomposeItems[j + 1]);
        }
    }

    /// <summary>
    /// 熔炉里是否还有新道具
    /// </summary>
    bool hasNewItem
    {
        get
        {
            bool result = false;
            for (int i = 0; i < newItemBtts.Length; i++)
            {
                if (newItemBtts[i].item != null)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }

    public void OkBtt()
    {
        // Collecting comes first: no decompose happens while any output slot is filled, so outputs
        // are never overwritten.
        if (hasNewItem)
        {
            GlobalSoundManager.instance.PlaySound(collectSound);
            for (int i = 0; i < newItemBtts.Length; i++)
            {
                if (newItemBtts[i].item != null)
                {
                    // Each added item is cleared from its slot. On the first full-bag failure the
                    // loop stops, leaving that item and later ones in the furnace.
                    if (GameManager.archive.bag.AddItem(newItemBtts[i].item))
                    {
                        newItemBtts[i].ChangeItem(null);
                    }
                    else
                    {
                        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagFullTipKey));
                        break;
                    }
                }
            }
            // Redraws the visible bag page so collected items appear.
            MainUIFurnacePanel.instance.bagPanel.UpdateCurrentPage();
        }
        else
        {
            Decompose();
        }
    }






    private void Decompose()
    {
        if (oldItemBtt.item == null)
        {
            //如果没选择要分解的装备
            GlobalSoundManager.instance.PlaySound(noClickSound);
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noOldItemTipKey), FrameTipIcon.Sad);
        }
        else if (GameManager.archive.GetGold() < Cost)
        {
            //金币不够 使用钻石
            int needGold = (int)(Cost - GameManager.archive.GetGold());
            // Example: Cost 1000, gold 250 and goldDimaondRatio 100 give needGold 750, and 7.5
            // rounds up to 8 diamonds. If the player has fewer diamonds, only the no-gold tip is
            // shown.
            int needDiamond = Mathf.CeilToInt((float)needGold / GameInitConfigUtil.config.goldDimaondRatio);
            if (needDiamond > GameManager.archive.GetDiamond())
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noGoldTipKey));
            }
            else
            {
                // Opens a confirmation; the decompose itself continues in OnSureUseDiamond.
                UIUseDiamondPanel.instance.ShowForNoGold(needDiamond, OnSureUseDiamond);
            }            
        }
        else
        {
            //可以进行分解了
            GlobalSoundManager.instance.PlaySound(decomposeSound);
            GameManager.archive.otherData.record.decompose++;
            // Must run before oldItemBtt is cleared below, since Cost is read from the old item.
            GameManager.archive.AddGold(-Cost);

            //==============================开始出装备===================================
            if (oldItemBtt.item.GetRarity() == RarityType.Legend || oldItemBtt.item.itemPre.isSuit)
            {
                /***********如果是传说或者是一件套***********/
                int addDiamond = 0;
                // Legend or suit items use a separate table that returns the items plus a diamond
                // bonus. List entries fill output slots from 0, so the list must not exceed three
                // entries.
                List<ItemEntity> list = DecomposeConfigUtil.config.DecomposeLegend(oldItemBtt.item, out addDiamond);
                for (int i = 0; i < list.Count; i++)
                {
                    newItemBtts[i].ChangeItem(list[i]);
                }
                if (addDiamond != 0)
                {
                    GameManager.archive.AddDiamond(addDiamond);
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(diamondAddTipKey) + addDiamond, FrameTipIcon.Happy);
                }
            }
            else
            {
                // Other items roll each of the three output slots independently, then roll a
                // diamond bonus; showLog is passed through to the config.
                newItemBtts[0].ChangeItem(DecomposeConfigUtil.config.CalDecomposeItem(oldItemBtt.item, showLog));
                newItemBtts[1].ChangeItem(DecomposeConfigUtil.config.CalDecomposeItem(oldItemBtt.item, showLog));
                newItemBtts[2].ChangeItem(DecomposeConfigUtil.config.CalDecomposeItem(oldItemBtt.item, showLog));

                int addDaimond = DecomposeConfigUtil.config.CalDiamond(oldItemBtt.item, showLog);
                if (addDaimond != 0)
                {
                    GameManager.archive.AddDiamond(addDaimond);
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(diamondAddTipKey) + addDaimond, FrameTipIcon.Happy);
                }
            }

            // The old item is consumed, except when testInEditor is on and the game runs in the
            // Windows editor, where it stays in its slot.
            if (!testInEditor || Application.platform != RuntimePlatform.WindowsEditor)
            {
                oldItemBtt.ChangeItem(null);
            }
        }
    }

    /// <summary>
    /// 确定使用钻石购买不足的金币
    /// </summary>
    /// <param name="sure"></param>
    private void OnSureUseDiamond(bool sure)
    {
        if (sure)
        {
            // Recomputed from current gold when the player confirms. In the 1000/250 example, 8
            // diamonds are taken and exactly 750 gold added, so the retried Decompose finds gold
            // equal to Cost and proceeds.
            int needGold = (int)(Cost - GameManager.archive.GetGold());
            int needDiamond = Mathf.CeilToInt((float)needGold / GameInitConfigUtil.config.goldDimaondRatio);
            if (needDiamond <= GameManager.archive.GetDiamond())
            {
                GameManager.archive.AddDiamond(-needDiamond);
                GameManager.archive.AddGold(needGold);
                Decompose();
            }
        }
    }

    /// <summary>
    /// 需要的消耗
    /// </summary>
    int Cost
    {
        get
        {
            // Depends on the item in the old slot, so it changes whenever that slot changes.
            return DecomposeConfigUtil.config.GetCost(oldItemBtt.item);
        }
    }
    /// <summary>
    /// 刷新消耗页面
    /// </summary>
    public void RefreshCost()
    {
        costGoldText.text = Cost + "";
        totalGoldText.text = GameManager.archive.GetGold() + "";
    }
}
