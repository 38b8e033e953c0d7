/*
 * Chooses how many missed sign-in days to make up and shows the cost as count times
 * fixDiamondPerDay, so 3 days at 20 cost 60. Show starts at the largest allowed count. Plus stops
 * at that limit, Minus stops at 1, and Ok passes the count to SureFixSign and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSignFixPanel : MonoBehaviour {
	public Text countText;
	public Text diamond;
	
	private int _totalCount;

	public void Plus () {
		if (_totalCount < MSignManager.instance.GetCanFixSignDays()) {
			_totalCount ++;
			countText.text = _totalCount + string.Empty;
			diamond.text = (_totalCount * MSignManager.instance.fixDiamondPerDay) + string.Empty;
		}
	}
	
	public void Minus () {
		if (_totalCount > 1) {
			_totalCount --;
			countText.text = _totalCount + string.Empty;
			diamond.text = (_totalCount * MSignManager.instance.fixDiamondPerDay) + string.Empty;
		}
	}

	public void Show () {
		_totalCount = MSignManager.instance.GetCanFixSignDays();
		countText.text = _totalCount + string.Empty;
		diamond.text = (_totalCount * MSignManager.instance.fixDiamondPerDay) + string.Empty;

		this.gameObject.SetActive(true);
	}
	
	public void Hide () {
		this.gameObject.SetActive(false);
	}
	
	public void Ok () {
		MSignManager.instance.SureFixSign(_totalCount);
		this.Hide();
	}
}
