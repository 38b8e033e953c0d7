/*
 * Holds the single equipment slot to be decomposed. Each change is written to decomposeItems[0] in
 * the bag archive and fires the bag change event. It also updates the panel's cost display once
 * SetDecomposePanel has linked the panel.
 */
using UnityEngine;

/// <summary>
/// 主界面-熔炉-分解-旧装备按钮
/// </summary>
public class MainUIDecomposeOldItem : UIBagItemBtt 
{
    private MainUIDecomposePanel decomposePanel;

    /// <summary>
    /// 当旧装备发生变化的时候
    /// </summary>
    /// <param name="newItem"></param>
    public override void ChangeItem(ItemEntity newItem)
    {
        if (newItem != null)
        {
            // Placing an item here clears its new-item mark.
            newItem.newItem = false;
        }
        this.SetItem(newItem);
        GameManager.archive.bag.decomposeItems[0] = newItem;
        GameManager.instance.TriggerArchiveBagChangeEvent();

        if (decomposePanel != null)
        {
            decomposePanel.RefreshCost();
        }
    }

    /// <summary>
    /// 是否可以设置装备 判断是否是武器
    /// </summary>
    /// <param name="newItem"></param>
    /// <returns></returns>
    public override bool CanSetItem(ItemEntity newItem)
    {
        if (newItem == null)
        {
            return true;
        }
        else 
        {
            // Accepts items without a preset or whose preset is equipment. Null is always accepted
            // so the slot can be emptied.
            return newItem.itemPre == null || newItem.itemPre.IsEquipment;
        }
    }

    protected override void ShowItemInfo()
    {
        MainUIItemManager.myInstance.ShowFunaceItem(_itemEntity);
    }

    public void SetDecomposePanel(MainUIDecomposePanel panel)
    {
        decomposePanel = panel;
    }
}
