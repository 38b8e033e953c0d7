/*
 * Reward item cell. SetItem shows the prefab's icon and a shade colour taken from its rarity, and
 * builds an ItemEntity that a click passes to the central item info panel while lighting the
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIDayRewardItemBtt : MonoBehaviour , IPointerClickHandler {
	public SoundData sound;
	public Image icon;
	public Image shade;
	public GameObject lightFrame;

	private BaseItem _itemPre;
	private ItemEntity _item;
	public void SetItem (BaseItem itemPre) {
		_itemPre = itemPre;
		icon.sprite = _itemPre.icon;
		_item = new ItemEntity(itemPre);
		shade.color = ItemInitUtil.GetShaderColor(itemPre.rarity);
	}

	public void OnPointerClick (PointerEventData eventData) {
		GlobalSoundManager.instance.PlaySound(sound);
		MainUIItemManager.myInstance.ShowCentertemInfo(_item);
		lightFrame.SetActive(true);
	}

	void Update () {
		if (lightFrame.activeSelf) {
			// Turns the highlight off once the info panel is hidden, empty or showing an item with
			// a different itemName.
			if (!MainUIItemManager.myInstance.itemInfoPanel1.gameObject.activeSelf || MainUIItemManager.myInstance.itemInfoPanel1.itemEntity == null || MainUIItemManager.myInstance.itemInfoPanel1.itemEntity.itemName != _item.itemName) {
				lightFrame.SetActive(false);
			}
		}
	}
}
