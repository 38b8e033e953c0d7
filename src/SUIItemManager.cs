/*
 * Single-panel item tooltip manager used where MainUIItemManager is not: a bag item shows in one
 * panel, with a Use button only for reels that report CanUse. The battleIntro scene gets no
 * buttons, and locked equipment loses them. UseItem consumes one reel, announces it with a
 * FrameTip message and refreshes the bag page.
 */
using UnityEngine;

public class SUIItemManager : UIItemManager 
{
    public UIItemInfoPanel itemInfoPanel;
    public string useReelTipKey = "reel.usetip";
    //在背包中展示物品;
	public override void ShowBagItemInfo(ItemEntity item, System.Action OnLockInfoChange, bool switchShow) 
	{
        //如果该物品是角色装备类型;
        if (item != null)
        {
            // In the battleIntro scene the panel shows no buttons at all.
            if (Application.loadedLevelName == "battleIntro")
            {
                itemInfoPanel.HideBtts();
            }
            else
            {
                // Only reels can be usable; every other type falls through to the plain sell
                // button.
                bool canuse = false;
                if (item.itemPre.type == ItemType.Reel)
                {
                    ////纹章类需要在这里单独检测可用条件
                    AItemReel reel = item.itemPre as AItemReel;
                    canuse = reel.CanUse();
                }
                if (canuse)
                {
                    _currentToUseItem = item;
                    itemInfoPanel.ShowSellBtt(LanguageUtil.GetUIValue(useBttLabelKey), UseItem);
                }
                else
                {
                    itemInfoPanel.ShowSellBtt();
                }
            }
            // The lock hides buttons only for items whose model is equipment.
            if (item.itemPre.IsEquipment && item.locked)
            {
                itemInfoPanel.HideBtts();
            }
            // switchShow false marks a re-show after a lock change; the panel's autoHide is off
            // only for that ShowItem call.
            if (switchShow)
            {
                itemInfoPanel.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
            }
            else
            {
                itemInfoPanel.autoHide = false;
                itemInfoPanel.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                itemInfoPanel.autoHide = true;
            }
        }
	}

    public override void HideAllItemInfo()
    {
        itemInfoPanel.Hide();
    }

    void UseItem()
    {
        if (_currentToUseItem != null)
        {
            BaseItem model = _currentToUseItem.itemPre;
            if (model != null)
            {
                if (model.type == ItemType.Reel)
                {
                    //检查是纹章操作了嘛？
                    AItemReel reel = (AItemReel)model;
                    if (reel.CanUse())
                    {
                        //纹章使用成功，消耗物品，回收纹章
                        reel.Use();
                        // The tip text is the localized useReelTipKey string followed by the
                        // reel's alias.
                        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(useReelTipKey)+ reel.GetAlias(), FrameTipIcon.Happy);
                        // Example: 2 reels become 1 and the panel stays; 1 becomes 0, the entity
                        // leaves the bag and the panel closes.
                        _currentToUseItem.SetCount(_currentToUseItem.GetCount() - 1);
                        //数量没了就销毁
                        if (_currentToUseItem.GetCount() <= 0)
                        {
                            GameManager.archive.bag.RemoveItem(_currentToUseItem);
							HideAllItemInfo();
                        }
                        //更新UI
                        UIBagItemPanel.instance.UpdateCurrentPage();
                        GlobalSoundManager.instance.PlaySound(useReelSound);
                    }
                    else
                    {
                        GlobalSoundManager.instance.PlaySound(cantUseSound);
                    }
                }
            }
        }
    }
}
