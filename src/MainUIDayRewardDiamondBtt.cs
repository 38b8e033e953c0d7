/*
 * Shows a diamond count with a plus sign, so 50 reads "+ 50".
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIDayRewardDiamondBtt : MonoBehaviour {
	public Text countLabel;

	public void Show (int count) {
		countLabel.text = "+ " + count;
	}
}
