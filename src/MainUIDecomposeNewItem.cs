using UnityEngine;

/// <summary>
/// 主界面-熔炉-分解-新装备按钮
/// </summary>
public class MainUIDecomposeNewItem : UIBagItemBtt
{
    /// <summary>
    /// 内部下标
    /// </summary>
    public int index;

    /// <summary>
    /// 当改变道具的时候
    /// </summary>
    /// <param name="newItem"></param>
    public override void ChangeItem(ItemEntity newItem)
    {
        this.SetItem(newItem);
        // Result slots fill decomposeItems from index 1 up, because slot 0 holds the item being
        // broken down.
        GameManager.archive.bag.decomposeItems[index + 1] = newItem;
    }

    /// <summary>
    /// 是否可以设置道具，判断是否是新装备
    /// </summary>
    /// <param name="newItem"></param>
    /// <returns></returns>
    public override bool CanSetItem(ItemEntity newItem)
    {
        // Only accepts null, so players cannot drop items into result slots; they can only be
        // emptied.
        return newItem == null;
    }

    protected override void ShowItemInfo()
    {
        MainUIItemManager.myInstance.ShowFunaceItem(_itemEntity);
    }
}
