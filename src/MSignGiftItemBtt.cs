/*
 * Shows the amount of one gift and holds its kind and item prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSignGiftItemBtt:MonoBehaviour {

	public GiftType giftType;//礼物类
	public Text count;//数量
	public BaseItem itemPre;//物品预制体

	public void Show(string value){
		count.text=value;
	}
}
