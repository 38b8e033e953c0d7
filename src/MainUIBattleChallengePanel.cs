/*
 * Challenge tab; Init fills its record list from the shared records' attack list, so those records
 * must already be loaded.
 */
using UnityEngine;

public class MainUIBattleChallengePanel : MainUIWorkPanel {
	public MainUIBattleRecordList recordList;

	public override void Show() {
		gameObject.SetActive (true);
	}

	public override void Hide() {
		gameObject.SetActive(false);
	}

	public override void Init() {
		recordList.Init (MainUIBattleChallengeAndDefendPanel.instance.challengeAndDefendRecordsEntity.attackList);
	}
}
