/*
 * Shows one sign-in reward in a popup. Show fills the title, name and count labels for the gift's
 * type, leaves only the matching icon active and fires the animator's show trigger. Hide fires the
 * hide trigger and turns root off half a second later through a delayed Invoke. While the panel is
 * shown, Update hides it on any left mouse press. Show and Hide both cancel pending invokes first,
 * so a delayed HideRoot from an earlier Hide cannot switch off a panel that was just shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MDayRewardPanel : MonoBehaviour {
	public GameObject root;
	public Text title;
	public GameObject goldIcon;
	public GameObject diamondIcon;
	public GameObject magicCoinIcon;
	public GameObject phyPowerIcon;
	public Image itemIcon;
	public Text itemName;
	public Text countText;
	public Animator ani;

	public string goldNameTipKey = "gift.label.gold";
	public string diamondNameTipKey = "gift.label.diamond";
	public string magicCoinNameTipKey = "gift.label.magicCoin";
	public string phyPowerNameTipKey = "gift.label.phyPower";

	public string titleStrTip = "签到奖励(<color=#ff0000>${param}</color>日)";

	public string showParam = "show";
	public string hideParam = "hide";

	private bool _show;

	public void Show (GiftEntity gift, bool showTitle, int index) {
		base.CancelInvoke();
		root.SetActive(true);

		title.gameObject.SetActive(showTitle);
		if (showTitle) {
			// index is zero-based and the title shows index + 1, so index 2 puts 3 in place of
			// ${param}.
			string info = titleStrTip.Replace("${param}", (index + 1) + string.Empty);
			title.text = info;
		}
		//金币，钻石，物品
		switch (gift.gift.giftType) {
		// A gift type with no case here leaves the labels and icons from the previous showing
		// unchanged.
		case GiftType.Gold:
			itemName.text = LanguageUtil.GetUIValue(goldNameTipKey);
			// Only gold adds a W after the count, so a count of 5 shows as "+ 5W".
			countText.text = "+ " + gift.count + "W";
			goldIcon.SetActive(true);
			diamondIcon.SetActive(false);
			magicCoinIcon.SetActive(false);
			phyPowerIcon.SetActive(false);
			itemIcon.gameObject.SetActive(false);
			break;
		case GiftType.Diamond:
			itemName.text = LanguageUtil.GetUIValue(diamondNameTipKey);
			countText.text = "+ " + gift.count;
			goldIcon.SetActive(false);
			diamondIcon.SetActive(true);
			magicCoinIcon.SetActive(false);
			phyPowerIcon.SetActive(false);
			itemIcon.gameObject.SetActive(false);
			break;
		case GiftType.PhyPower:
			itemName.text = LanguageUtil.GetUIValue(phyPowerNameTipKey);
			countText.text = "+ " + gift.count;
			goldIcon.SetActive(false);
			diamondIcon.SetActive(false);
			magicCoinIcon.SetActive(false);
			phyPowerIcon.SetActive(true);
			itemIcon.gameObject.SetActive(false);
			break;
		case GiftType.MagicCoin:
			itemName.text = LanguageUtil.GetUIValue(magicCoinNameTipKey);
			countText.text = "+ " + gift.count;
			goldIcon.SetActive(false);
			diamondIcon.SetActive(false);
			magicCoinIcon.SetActive(true);
			phyPowerIcon.SetActive(false);
			itemIcon.gameObject.SetActive(false);
			break;
		case GiftType.Item:
			itemName.text = gift.gift.itemPre.GetAlias();
			countText.text = "+ " + gift.count;
			goldIcon.SetActive(false);
			diamondIcon.SetActive(false);
			magicCoinIcon.SetActive(false);
			phyPowerIcon.SetActive(false);
			itemIcon.gameObject.SetActive(true);
			itemIcon.sprite = gift.gift.itemPre.icon;
			break;
		}

		_show = true;
		ani.SetTrigger(showParam);
	}

	public void Hide () {
		base.CancelInvoke();
		_show = false;
		ani.SetTrigger(hideParam);
		//动画之后需要隐藏
		base.Invoke("HideRoot", 0.5f);
	}

	private void HideRoot () {
		root.SetActive(false);
	}

	void Update () {
		if (_show) {
			if (Input.GetMouseButtonDown(0)) {
				this.Hide();
			}
		}
	}
}
