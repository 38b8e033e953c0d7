/*
 * Detail panel for a combination, either fusion or posy. ShowFusionCombination and
 * ShowPosyCombination each fill their own row of ingredient buttons, show that row's root and hide
 * the other root, then call ShowItemInfo for the result item. ShowItemInfo writes the name, type,
 * description and level and chains the header with UIUtil. It then destroys the rows from the last
 * call and rebuilds the effect and suit rows. Clicks on any ingredient button, wired in Awake, go
 * to ShoItemInfo, which opens the item tip at that button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainUIShenqiBaikePanel : MainUIWorkPanel {
    public Transform itemInfoRoot;
    public Transform line1;
    public Transform line2;
    /// <summary>
    /// Shown only for equipment, between line1 and line2.
    /// </summary>
    public Transform hideProperty;

    public Text itemName;
    public Text itemType;
    public Text attackTpe;
    public Text des;
    public PropertyRect requiredLevel;
    public PropertyRect itemEffectRectPre;
    public Text suitName;
    public SuitPropertyRect suitPropertyRectPre;
    public SuitPropertyRect suitEffectRectPre;
    public GameObject shenqiHCBttsRoot;
    public GameObject fuwuzhiyuHCBttsRoot;
    public GameObject readMePanel;
    public MainUIItemTipShowInfo itemInfoTip;

    /// <summary>
    /// Fusion ingredient slots; the number of slots limits how many fcItems entries can be shown.
    /// </summary>
    public MainUIItemBaikeShowBtt[] shenqiHCBtts = new MainUIItemBaikeShowBtt[4];
    /// <summary>
    /// Posy slots. ShowPosyCombination writes indices 0 to 3 directly, so this array needs at least
    /// four slots.
    /// </summary>
    public MainUIItemBaikeShowBtt[] fuwuzhiyuHCBtts = new MainUIItemBaikeShowBtt[4];

    /// <summary>
    /// Local x of each instantiated row; its vertical place comes from the alignment calls that
    /// follow.
    /// </summary>
    public float offSetX = 40f;

    /// <summary>
    /// Rows made by the last ShowItemInfo call; the next call destroys them.
    /// </summary>
    List<GameObject> _tempObjs = new List<GameObject>();

    /// <summary>
    /// Both arrays share one handler, so every ingredient opens the same tip.
    /// </summary>
    void Awake() {
        for (int i = 0; i < shenqiHCBtts.Length; i++) {
            shenqiHCBtts[i].OnClickEvent += ShoItemInfo;
        }
        for (int i = 0; i < fuwuzhiyuHCBtts.Length; i++) {
            fuwuzhiyuHCBtts[i].OnClickEvent += ShoItemInfo;
        }
    }

    public override void Show() {
        gameObject.SetActive(true);
    }

    public override void Hide() {
        gameObject.SetActive(false);
    }

    public void ShowFusionCombination(FusionCombination combination) {
        for (int i = 0; i < shenqiHCBtts.Length; i++) {
            // Each slot shows item1 if it is set, otherwise item2. Equipment uses the rarity
            // stored with that choice; other items use their own rarity.
            if (i < combination.fcItems.Count) {
                if (combination.fcItems[i].item1 != null) {
                    if (combination.fcItems[i].item1.IsEquipment) {
                        shenqiHCBtts[i].SetItem(combination.fcItems[i].item1, combination.fcItems[i].rarity1);
                    } else {
                        shenqiHCBtts[i].SetItem(combination.fcItems[i].item1);
                    }
                } else if (combination.fcItems[i].item2 != null) {
                    if (combination.fcItems[i].item2.IsEquipment) {
                        shenqiHCBtts[i].SetItem(combination.fcItems[i].item2, combination.fcItems[i].rarity2);
                    } else {
                        shenqiHCBtts[i].SetItem(combination.fcItems[i].item2);
                    }
                } else {
                    shenqiHCBtts[i].SetItem(null);
                }
            } else {
                // Slots beyond the combination's ingredients are cleared, so items from an earlier
                // combination do not remain.
                shenqiHCBtts[i].SetItem(null);
            }
        }

        // Only one ingredient row is visible at a time.
        fuwuzhiyuHCBttsRoot.SetActive(false);
        shenqiHCBttsRoot.SetActive(true);
        ShowItemInfo(combination.targetItem, combination.targetRarity);
    }

    public void ShowPosyCombination(PosyCombination combination) {
        if (combination.orignalItem1 != null) {
            // Slot 0 holds the base item, item1 preferred, shown at Common. Slots 1-3 hold the
            // three posies at their own rarities.
            fuwuzhiyuHCBtts[0].SetItem(combination.orignalItem1, RarityType.Common);
        } else {
            fuwuzhiyuHCBtts[0].SetItem(combination.orignalItem2, RarityType.Common);
        }
        
        fuwuzhiyuHCBtts[1].SetItem(combination.posy1);
        fuwuzhiyuHCBtts[2].SetItem(combination.posy2);
        fuwuzhiyuHCBtts[3].SetItem(combination.posy3);

        fuwuzhiyuHCBttsRoot.SetActive(true);
        shenqiHCBttsRoot.SetActive(false);
        // The result is always shown as Legend. For plain equipment this means the name is the
        // prefix alone and effect rows are built.
        ShowItemInfo(combination.targetItem, RarityType.Legend);
    }

    void ShowItemInfo(BaseItem item, RarityType rarity) {
      
        itemType.text = ItemInitUtil.GetTypeShowName(item.type);
        attackTpe.text = ItemInitUtil.GetAttackTypeShowName(item.chaAttackType);
        // Same naming rules as MainUIItemTipShowInfo.Show, except that here non-equipment is also
        // colored by its own rarity.
        if (item.IsEquipment) {
            if (item.isSuit) {
                itemName.text = item.GetAlias();
                itemName.color = RarityTypeUtil.GetSuitColor();
                des.text = item.itemDrop.GetSuitDes();
            } else {
                if (rarity == RarityType.Legend) {
                    itemName.text = item.itemDrop.GetPrefix(rarity);
                } else if (item.itemDrop.GetPrefix(rarity).Trim() != string.Empty) {
                    itemName.text = item.itemDrop.GetPrefix(rarity) + " " + item.GetAlias();
                } else {
                    itemName.text = item.GetAlias();
                }

                itemName.color = RarityTypeUtil.GetColor(rarity);
                des.text = item.itemDrop.GetRarityDes(rarity);
            }
        } else {
            itemName.color = RarityTypeUtil.GetColor(item.rarity);
            des.text = item.GetDescription();
            itemName.text = item.GetAlias();
        }

        requiredLevel.SetProperty(item.charactorLevelNeed + string.Empty);

        // Header chain: the name, then the description when it is not blank, then the required
        // level.
        if (des.text.Trim() != string.Empty) { 
            des.gameObject.SetActive(true);
            UIUtil.UpAndDownAlign(itemName, des); 
            UIUtil.UpAndDownAlign(des, requiredLevel);
        } else {
            des.gameObject.SetActive(false);
            UIUtil.UpAndDownAlign(itemName, requiredLevel);
        }

        // For equipment the chain continues with level, line1, hideProperty and line2; other items
        // hide all three.
        if (item.IsEquipment) {
            line1.gameObject.SetActive(true);
            hideProperty.gameObject.SetActive(true);
            line2.gameObject.SetActive(true);
            UIUtil.UpAndDownAlign(requiredLevel, line1);
            UIUtil.UpAndDownAlign(line1, hideProperty);
            UIUtil.UpAndDownAlign(hideProperty, line2);
        } else {
            line1.gameObject.SetActive(false);
            hideProperty.gameObject.SetActive(false);
            line2.gameObject.SetActive(false);
        }

        //  effects

        for (int i = 0; i < _tempObjs.Count; i++) {
            GameObject.Destroy(_tempObjs[i]);
        }
        _tempObjs.Clear();

        // lastTempObj marks the bottom of the row chain, so each new row is aligned under the row
        // before it.
        PropertyRect lastTempObj = null;
        if (item.IsEquipment) {
            // Only Legend equipment lists effects: one row for each AEffect component on the item,
            // with alias and description looked up by the component's index.
            if (rarity == RarityType.Legend) {
                AEffect[] effects = item.GetComponents<AEffect>();
                if (effects != null && effects.Length > 0) {
                    lastTempObj = null;
                    for (int i = 0; i < effects.Length; i++) {
						PropertyRect rect = (PropertyRect)GameObject.Instantiate(itemEffectRectPre);
                        rect.transform.SetParent(itemInfoRoot);
                        rect.transform.localScale = Vector3.one;
                        Vector3 pos = new Vector3(offSetX, 0f, 0f);
                        pos.z = 0f;
                        rect.transform.localPosition = pos;
                        string des = item.GetEffectDes(i);
                        // An effect whose description is null gets no text and stays out of the
                        // chain, so the next row aligns under the last described one.
                        if (des != null) {
                            rect.SetProperty(item.GetEffectAlias(i) + ":", des);
                            if (lastTempObj != null) {
                                UIUtil.UpAndDownAlign(lastTempObj, rect);
                            } else {
                                UIUtil.UpAndDownAlign(line2, rect);
                            }
                            lastTempObj = rect;
                            _tempObjs.Add(rect.gameObject);
                        }
                    }
                }
            }
            // Suit block: suitName goes under the last effect row, or under line2 if no effect row
            // was made.
            if (item.isSuit && item.suit != null) {
                if (lastTempObj != null) {
                    UIUtil.UpAndDownAlign(lastTempObj, suitName);
                } else {
                    UIUtil.UpAndDownAlign(line2, suitName);
                }
                suitName.gameObject.SetActive(true);
                suitName.color = ItemInitUtil.GetSuitColor();
                suitName.text = item.suit.GetPrefix();

                // Reset so that the first suit property row chains under suitName and not under an
                // effect row.
                lastTempObj = null;
                for (int i = 0; i < item.suit.properties.Count; i++) {
                    SuitPropertyRect rect = (SuitPropertyRect)GameObject.Instantiate(suitPropertyRectPre);
                    rect.transform.SetParent(itemInfoRoot);
                    rect.transform.localScale = Vector3.one;
                    Vector3 pos = new Vector3(offSetX, 0f, 0f);
                    pos.z = 0f;
                    rect.transform.localPosition = pos;

                    PropertyType property = item.suit.properties[i].property;
                    float value = item.suit.properties[i].value;
                    // needCount is passed as the third text value of the row.
                    int needCount = item.suit.properties[i].needCount;
                    bool isEffect = true;

                    rect.SetProperty(ItemInitUtil.GetShowName(property), PropertyUtil.GetPropertyShowValue(property, value), needCount +string.Empty, isEffect);
                    if (lastTempObj == null) {
                        UIUtil.UpAndDownAlign(suitName, rect);
                    } else {
                        UIUtil.UpAndDownAlign(lastTempObj, rect);
                    }
                    lastTempObj = rect;
                    _tempObjs.Add(rect.gameObject);
                }

                // Suit effect rows continue the same chain after the property rows.
                for (int i = 0; i < item.suit.effectNeedCounts.Count; i++) {
                    SuitPropertyRect rect = (SuitPropertyRect)GameObject.Instantiate(suitEffectRectPre);
                    rect.transform.SetParent(itemInfoRoot);
                    rect.transform.localScale = Vector3.one;
                    Vector3 pos = new Vector3(offSetX, 0f, 0f);
                    pos.z = 0f;
                    rect.transform.localPosition = pos;
                    string name = item.suit.GetEffectName(i) + ":";
                    string value = item.suit.GetEffectDes(i);
                    int needCount = item.suit.effectNeedCounts[i].needCount;
                    bool isEffect = true;

                    rect.SetProperty(name, value, needCount + string.Empty, isEffect);
                    if (lastTempObj == null) {
                        UIUtil.UpAndDownAlign(suitName, rect);
                    } else {
                        UIUtil.UpAndDownAlign(lastTempObj, rect);
                    }
                    lastTempObj = rect;
                    _tempObjs.Add(rect.gameObject);
                }
            } else {
                // Equipment without a suit hides the suit title.
                suitName.gameObject.SetActive(false);
            }
        }
    }

    public void ToggleReadMePanel() {
        readMePanel.SetActive(!readMePanel.activeSelf);
    }

    public void ShoItemInfo(MainUIItemBaikeShowBtt showBtt) {
        // Empty slots open no tip.
        if (showBtt.item != null) {
            RectTransform tipRect = itemInfoTip.GetComponent<RectTransform>();
            RectTransform bttRect = showBtt.GetComponent<RectTransform>();
            // Same placement as the drop panel uses: the button's world position, local z set to
            // zero, then raised by half the button's height.
            itemInfoTip.transform.position = showBtt.transform.position;
            Vector3 pos = itemInfoTip.transform.localPosition;
            pos.z = 0;
            itemInfoTip.transform.localPosition = pos;
            tipRect.anchoredPosition = tipRect.anchoredPosition + new Vector2(0, bttRect.sizeDelta.y / 2);
            // The button's stored rarity is passed along, so a fusion ingredient shows the rarity
            // the combination gives it.
            itemInfoTip.Show(showBtt.item, showBtt.rarity);
        }
    }
}
