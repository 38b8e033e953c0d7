/*
 * Detail panel for one item drop guide entry. showItemDropGuid writes the target's name,
 * description and required level, and chains them top to bottom with UIUtil. It then rebuilds the
 * property rows for the item's type between the two divider lines and fills the drop character
 * buttons. Rows made for the previous entry are destroyed first; _tempObjs tracks them. Clicks on
 * the drop buttons, wired in Awake, place chaInfoTip at the clicked button and show either that
 * character or a localized note.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainUIItemFromBaikePanel : MainUIWorkPanel {
    public Transform itemInfoRoot;

    public Text itemName;
    public Text des;
    public PropertyRect requiredLevel;
    public Transform line1;
    public Transform line2;
    public SlotPropertyRect slotPropertyRectPre;
    public SlotPropertyRect gemSlotPropertyRectPre;
    public PropertyRect itemPropertyPre;
    public GameObject readMePanel;

    public MainUIChaInfoTip chaInfoTip;

    /// <summary>
    /// When the entry has gt30Drop set, the first button serves as a marker slot.
    /// </summary>
    public List<MainUIBaikeItemDropChaShowBtt> dropChaShowBtts = new List<MainUIBaikeItemDropChaShowBtt>();

    /// <summary>
    /// Extra space passed to UIUtil.ResetTextHeight for the description text.
    /// </summary>
    public float desBottomPadding = 10f;
    /// <summary>
    /// Local x of each instantiated row; the alignment calls that follow set its vertical place.
    /// </summary>
    public float offSetX = 40f;

    /// <summary>
    /// Localization key for the note shown when the marker button is clicked.
    /// </summary>
    public string gt30DropTipKey=  "baike.item.gt30drop";

    /// <summary>
    /// Rows instantiated for the entry now shown; the next call destroys them.
    /// </summary>
    List<GameObject> _tempObjs = new List<GameObject>();

    void Awake() {
        for (int i = 0; i < dropChaShowBtts.Count; i++) {
            dropChaShowBtts[i].OnClickEvent += OnClickShowChaBtt;
        }
    }

    public override void Show() {
        gameObject.SetActive(true);
    }

    public override void Hide() {
        gameObject.SetActive(false);
    }

    public void showItemDropGuid(ItemDropGuidDataEntity dropGuid) {
        itemName.text = dropGuid.target.GetAlias();
        des.text = dropGuid.target.GetDescription();
        requiredLevel.SetProperty(dropGuid.target.charactorLevelNeed + string.Empty);

        // A blank or whitespace-only description is hidden, and the level then chains directly
        // under the name.
        if (des.text.Trim() != string.Empty) { 
            des.gameObject.SetActive(true);
            UIUtil.ResetTextHeight(des, desBottomPadding);
            UIUtil.UpAndDownAlign(itemName, des); 
            UIUtil.UpAndDownAlign(des, requiredLevel);
        } else {
            des.gameObject.SetActive(false);
            UIUtil.UpAndDownAlign(itemName, requiredLevel);
        }

        UIUtil.UpAndDownAlign(requiredLevel, line1);

        // Old rows are removed before new ones are made; Unity carries out Destroy at the end of
        // the frame.
        for (int i = 0; i < _tempObjs.Count; i++) {
            GameObject.Destroy(_tempObjs[i]);
        }
        _tempObjs.Clear();

        BaseItem baseItem = dropGuid.target;
        // A gem gets one row per equipment slot type. Each row shows the property the gem gives in
        // that slot, together with the slot's icon. The rows chain down from line1, and line2
        // closes the block.
        if (baseItem is ItemGem) {
            line1.gameObject.SetActive(true);
            line2.gameObject.SetActive(true);
            ItemGem gem = (ItemGem)baseItem;
            UIUtil.UpAndDownAlign(requiredLevel, line1);
            PropertyRect lastTempObj = null;
            // The fixed order of the eight slot rows, top to bottom.
            List<ItemType> types = new List<ItemType>();
            types.Add(ItemType.Helmet);
            types.Add(ItemType.NeckLace);
            types.Add(ItemType.Clothes);
            types.Add(ItemType.Weapon);
            types.Add(ItemType.Shoes);
            types.Add(ItemType.Jewelry);
            types.Add(ItemType.Gloves);
            types.Add(ItemType.OffHand);

            for (int i = 0; i < types.Count; i++) {
                SlotPropertyRect rect = (SlotPropertyRect)GameObject.Instantiate(gemSlotPropertyRectPre);
                rect.transform.SetParent(itemInfoRoot);
                rect.transform.localScale = Vector3.one;
                Vector3 pos = new Vector3(offSetX, 0f, 0f);
                pos.z = 0f;
                rect.transform.localPosition = pos;

                PropertyValuePair propertyPair = gem.GetProperty(types[i]);
                rect.SetProperty(ItemInitUtil.GetShowName(propertyPair.property), PropertyUtil.GetPropertyShowValue(propertyPair.property, propertyPair.value), ItemInitUtil.GetTypeIcon(types[i]),false);
                if (lastTempObj == null) {
                    UIUtil.UpAndDownAlign(line1, rect);
                } else {
                    UIUtil.UpAndDownAlign(lastTempObj, rect);
                }
                lastTempObj = rect;
                _tempObjs.Add(rect.gameObject);
            }

            // line2 goes under the last slot row.
            UIUtil.UpAndDownAlign(lastTempObj, line2);

        } else if (baseItem is ItemPosy) {
            line1.gameObject.SetActive(true);
            line2.gameObject.SetActive(true);
            ItemPosy posy = (ItemPosy)baseItem;
            // A posy has a single property, so only one row sits between the lines.
            PropertyRect rect = (PropertyRect)GameObject.Instantiate(itemPropertyPre);
            rect.transform.SetParent(itemInfoRoot);
            rect.transform.localScale = Vector3.one;
            Vector3 pos = new Vector3(offSetX, 0f, 0f);
            pos.z = 0f;
            rect.transform.localPosition = pos;
            rect.SetProperty(ItemInitUtil.GetShowName(posy.property), PropertyUtil.GetPropertyShowValue(posy.property, posy.value));
            UIUtil.UpAndDownAlign(line1, rect);
            _tempObjs.Add(rect.gameObject);
            UIUtil.UpAndDownAlign(rect, line2);
        } else {
            // Other items get no property rows and no divider lines.
            line1.gameObject.SetActive(false);
            line2.gameObject.SetActive(false);
        }

        int startIndex = 0;
        // Example: gt30Drop with 5 buttons and 2 characters puts the marker on button 0 and the
        // characters on buttons 1 and 2, and clears buttons 3 and 4.
        if (dropGuid.gt30Drop) {
            dropChaShowBtts[0].gt30Drop = true;
            startIndex = 1;
        }
        for (int i = startIndex; i < dropChaShowBtts.Count; i++) {
            // Buttons index dropGuid.list offset by startIndex, so list index 0 goes to the first
            // non-marker button.
            if (i - startIndex < dropGuid.list.Count) {
                dropChaShowBtts[i].SetCha(dropGuid.list[i - startIndex]);
            } else {
                dropChaShowBtts[i].SetCha(null);
            }
        }
    }

    public void ToggleReadMePanel() {
        readMePanel.SetActive(!readMePanel.activeSelf);
    }

    void OnClickShowChaBtt(MainUIBaikeItemDropChaShowBtt showBtt) {
        // An empty button without the marker does nothing.
        if (showBtt.cha != null || showBtt.gt30Drop) {
            RectTransform tipRect = chaInfoTip.GetComponent<RectTransform>();
            RectTransform bttRect = showBtt.GetComponent<RectTransform>();
            // The tip first moves to the button's world position. Its local z is then zeroed, and
            // it is raised by half the button's height.
            chaInfoTip.transform.position = showBtt.transform.position;
            Vector3 pos = chaInfoTip.transform.localPosition;
            pos.z = 0;
            chaInfoTip.transform.localPosition = pos;
            tipRect.anchoredPosition = tipRect.anchoredPosition + new Vector2(0, bttRect.sizeDelta.y / 2);
            // The marker flag is checked first, so a marker button shows the note even if it also
            // holds a character.
            if (showBtt.gt30Drop) {
                chaInfoTip.ShowDes(LanguageUtil.GetUIValue(gt30DropTipKey));
            } else {
                chaInfoTip.Show(showBtt.cha, showBtt.cha.property.level);
            }

        }
    }
}
