/*
 * Defend tab; showing it clears the archive's defend tip flag, and Init fills its record list from
 * the shared records' defend list.
 */
using UnityEngine;

public class MainUIBattleDefendPanel : MainUIWorkPanel {
	public MainUIBattleRecordList recordList;
	
	public override void Show() {
		gameObject.SetActive (true);
		GameManager.archive.defendTip = false;
	}
	
	public override void Hide() {
		gameObject.SetActive(false);
	}
	
	public override void Init() {
		recordList.Init (MainUIBattleChallengeAndDefendPanel.instance.challengeAndDefendRecordsEntity.defendList);
	}
}
