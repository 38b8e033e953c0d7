/*
 * Furnace fusion slot that accepts any item and stores it at fusionItems[index] in the archive
 * bag. Once linked by SetFusionPanel, it also refreshes the panel's cost.
 */
using UnityEngine;

/// <summary>
/// 主界面-熔炉-重铸-重铸装备按钮
/// </summary>
public class MainUIFusionItemBtt : MainUIFurnaceItemBtt
{
    /// <summary>
    /// 索引
    /// </summary>
    public int index;

    private MainUIFusionPanel fusionPanel;

    public override void ChangeItem(ItemEntity newItem)
    {
        this.SetItem(newItem);
        // index selects the archive slot, so each button needs a distinct index.
        GameManager.archive.bag.fusionItems[index] = newItem;

        if (fusionPanel != null)
        {
            fusionPanel.RefreshCost();
        }
    }

    public override bool CanSetItem(ItemEntity newItem)
    {
        return true;
    }

    public void SetFusionPanel(MainUIFusionPanel panel)
    {
        this.fusionPanel = panel;
    }

}
