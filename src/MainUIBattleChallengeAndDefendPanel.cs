/*
 * Hosts the challenge and defend tabs of the battle records view, plus a message popup. The
 * records are fetched from the server once, on the first Show or tab switch while none are held.
 * Once parsed, both tabs are initialised from them through the static instance. Replay and revenge
 * go through a confirmation dialog: the record is stored first, and the confirm callback acts on
 * it only when the player agrees.
 */
using UnityEngine;
using System.Collections;
using Syrivel.Utils;

public class MainUIBattleChallengeAndDefendPanel : MainUIWorkPanel {
	public MainUIBattleChallengePanel challengePanel;
	public MainUIBattleDefendPanel defendPanel;
	public MainUIBattleRecordMsgPanel msgPanel;
	public string replayTipKey;
	public string revengeTipKey;
	public string errorTipKey;
	/// <summary>
	/// Set in Awake; the tab panels and record rows reach this panel through it.
	/// </summary>
	static MainUIBattleChallengeAndDefendPanel _instance;
	BattleNetChallengeAndDefendRecordsEntity _challengeAndDefendRecordsEntity;
	MainUIBattleRecord _wantToReplayRecord;
	MainUIBattleRecord _wantToRevengeRecord;


	public void ShowReplaySurePanel(MainUIBattleRecord record)
	{
		_wantToReplayRecord = record;
		UIComfirmPanel.ShowMsg (LanguageUtil.GetUIValue(replayTipKey),SureReplay);
	}

	public void SureReplay(bool sure)
	{
		if (sure)
		{
			_wantToReplayRecord.Replay ();
		}
	}

	public void ShowRevengeSurePanel(MainUIBattleRecord record)
	{
		_wantToRevengeRecord = record;
		UIComfirmPanel.ShowMsg (LanguageUtil.GetUIValue(revengeTipKey),SureRevenge);
	}
	
	public void SureRevenge(bool sure)
	{
		if (sure) 
		{
			_wantToRevengeRecord.Revenge();
		}
	}

	public BattleNetChallengeAndDefendRecordsEntity challengeAndDefendRecordsEntity
	{
		get{return _challengeAndDefendRecordsEntity;}
	}

	public override void Show() {
		gameObject.SetActive(true);
		// When neither tab is active, the challenge tab opens by default.
		if(!challengePanel.gameObject.activeSelf && !defendPanel.gameObject.activeSelf)
		{
			challengePanel.Show();
		}
		if(_challengeAndDefendRecordsEntity == null)
		{
			StartCoroutine("GetBoardListIEnumerator");
		}
		msgPanel.Hide ();
	}

	public void ShowMsgPanel(string fromName,string msg)
	{
		msgPanel.Show (fromName, msg);
	}
	
	void OnDisable()
	{
		msgPanel.Hide ();
	}

	public void ShowChallengePanel() {
		gameObject.SetActive(true);
		challengePanel.Show();
		defendPanel.Hide();
		if(_challengeAndDefendRecordsEntity == null)
		{
			StartCoroutine("GetBoardListIEnumerator");
		}
	}
	
	public void ShowDefendPanel() {
		gameObject.SetActive(true);
		challengePanel.Hide();
		defendPanel.Show();
		if(_challengeAndDefendRecordsEntity == null)
		{
			StartCoroutine("GetBoardListIEnumerator");
		}
	}
	
	public override void Hide() {
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			// Deactivating the object stops a running fetch, so the loading overlay that the fetch
			// turned on is cleared here.
			MainUIBattleNetPanel.instance.ShowLoadingPanel(false);
		}
	}

	public override void Init() {
	}

	IEnumerator GetBoardListIEnumerator ()
	{
		WWWForm wf = new WWWForm ();
		WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + "game/newevbeto/getBattleList",wf);
		MainUIBattleNetPanel.instance.ShowLoadingPanel(true);
		yield return wp.www;
		// Waits half a second after the response before hiding the loading overlay.
		yield return new WaitForSeconds(0.5f);
		MainUIBattleNetPanel.instance.ShowLoadingPanel(false);
		Debug.Log(wp.msg);
		if (wp.status) {
			_challengeAndDefendRecordsEntity = (BattleNetChallengeAndDefendRecordsEntity)JsonUtil.DeserializeObject (wp.data, typeof(BattleNetChallengeAndDefendRecordsEntity));
			// Tabs are initialised only from a parsed result; if parsing gives null, the entity
			// stays null and the next Show fetches again.
			if(_challengeAndDefendRecordsEntity != null)
			{
				challengePanel.Init();
				defendPanel.Init();
			}
		}
		else
		{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorTipKey));
		}
	}

	void Awake() {
		_instance = this; 
	}
	
	public static MainUIBattleChallengeAndDefendPanel instance {
		get {
			return _instance; 
		}
	}
}
