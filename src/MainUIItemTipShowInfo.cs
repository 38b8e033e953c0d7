/*
 * A popup that describes one item at a given rarity. Show builds the display name and description,
 * sizes the description box to its text, and sizes the panel around it. Update hides the popup on
 * the next left mouse press anywhere on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIItemTipShowInfo : MonoBehaviour {
    public Text itemName;
    public Text itemDes;
    public Text levelValue;

    public void Show(BaseItem item, RarityType rarity) {
        gameObject.SetActive(true);

        string name = string.Empty;
        string des = string.Empty;
        // Naming rules for equipment: a suit uses its alias and suit text. Legend shows only the
        // rarity prefix. Other rarities put the prefix before the alias when the prefix is not
        // blank.
        if (item.IsEquipment) {
            if (item.isSuit) {
                name = item.GetAlias();
                itemName.color = RarityTypeUtil.GetSuitColor();
                des = item.itemDrop.GetSuitDes();
            } else {

                if (rarity == RarityType.Legend) {
                    name = item.itemDrop.GetPrefix(rarity);
                } else if (item.itemDrop.GetPrefix(rarity).Trim() != string.Empty) {
                    name = item.itemDrop.GetPrefix(rarity) + " " + item.GetAlias();
                } else {
                    name = item.GetAlias();
                }

                itemName.color = RarityTypeUtil.GetColor(rarity);
                des = item.itemDrop.GetRarityDes(rarity);
            }
        } else {
            name = item.GetAlias();
            des = item.GetDescription();
        }

        itemName.text = name;
        itemDes.text = des;
        levelValue.text = item.charactorLevelNeed + string.Empty;

        RectTransform itemDesRect = itemDes.GetComponent<RectTransform>();
        Vector2 temp = itemDesRect.sizeDelta;
        temp.y = itemDes.preferredHeight;
        itemDesRect.sizeDelta = temp;
        RectTransform root = base.GetComponent<RectTransform>();
        Vector2 tempRootPanelSize = root.sizeDelta;
        // Panel height is the description height plus 75 for the fixed parts; for example, a
        // description 40 units high gives 115.
        tempRootPanelSize.y = 75 + temp.y;
        root.sizeDelta = tempRootPanelSize;
    }

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            gameObject.SetActive(false);
        }
    }
}
