/*
 * Lists up to three matched opponents fetched from the server and starts a battle against the one
 * the player picks. A match request runs on the first Show while no list is held, or on ReMatch;
 * rows are hidden while it runs and filled by Render afterwards. Picking a row stores its result
 * and opens a confirmation. Its callback checks that the player has battle heroes, saves changes
 * and hands both entities to the game manager to load a map.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Syrivel.Utils;

public class MainUIBattleMatchPanel: MainUIWorkPanel
{
	public string matchErrorTipKey;
	public string noBattleHeroTipKey;
	public string battleTipKey;
	public MainUIBattleMatchRecord[] matchRecords = new MainUIBattleMatchRecord[3];
	EvbetoMatchResult _matchEntity;
	EvbetoMatchList _matchList;
	static MainUIBattleMatchPanel _instance;
	public override void Show() {
		gameObject.SetActive (true);
		if (_matchList == null) 
		{
			this.Match();
		}
	}
	public override void Hide() {
		gameObject.SetActive (false);
	}

	public override void Init() {
		
	}

	void Awake() {
		_instance = this;
	}
	
	public static MainUIBattleMatchPanel instance {
		get {
			return _instance; 
		}
	}

	public void ReMatch()
	{
		this.Match ();
	}
	
	void Match()
	{
		for(int i=0;i< matchRecords.Length;i++)
		{
			matchRecords[i].gameObject.SetActive(false);
		}
		// Stopping by name first keeps a single match request running when rematch is pressed
		// again.
		StopCoroutine ("MatchIEnumerator");
		StartCoroutine ("MatchIEnumerator");
	}
	
	IEnumerator MatchIEnumerator ()
	{
		WWWForm wf = new WWWForm ();
		WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + "game/newevbeto/match",wf);
		MainUIBattleNetPanel.instance.ShowLoadingPanel (true);
		yield return wp.www;
		yield return new WaitForSeconds(0.5f);
		MainUIBattleNetPanel.instance.ShowLoadingPanel (false);
		Debug.Log(wp.msg);
		if (wp.status) {
			_matchList = (EvbetoMatchList)JsonUtil.DeserializeObject (wp.data, typeof(EvbetoMatchList));
			Render();
		}
		else
		{
			// On failure every row is cleared, which hides it.
			for(int i=0;i< matchRecords.Length;i++)
			{
				matchRecords[i].SetMatchResult(null);
			}
			string matchErrorTip = LanguageUtil.GetUIValue (matchErrorTipKey);  
			FrameTip.instance.ShowMsg (matchErrorTip);
		}
	}

	/// <summary>
	/// Fills rows by position and hides the rest; with two results, rows 0 and 1 show them and row
	/// 2 is hidden.
	/// </summary>
	void Render()
	{
		if (_matchList != null && _matchList.list != null) {
			for(int i=0;i< matchRecords.Length;i++)
			{
				if (i < _matchList.list.Count) 
				{
					matchRecords[i].SetMatchResult(_matchList.list[i]);
				}
				else
				{
					matchRecords[i].SetMatchResult(null);
				}
			}
		}
	}

	public void GoBattle(bool sure)
	{
		if (sure) {
						// A missing entity or an empty hero string means there is no battle team,
						// so the player is told instead.
						if (MainUIBattleNetPanel.instance.evbetoEntity == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == string.Empty) {
								string noBattleHeroTip = LanguageUtil.GetUIValue (noBattleHeroTipKey);
								FrameTip.instance.ShowMsg (noBattleHeroTip);
						} else {
								MainUIBattleNetPanel.instance.ShowLoadingPanel (true);
								// Any exception while saving or loading only removes the loading
								// overlay.
								try {
										MainUIBattleNetPanel.instance.SaveChanges (); 
										if (_matchEntity != null) {
												GameManager.evbetoEntity = MainUIBattleNetPanel.instance.evbetoEntity;
												GameManager.matchEntity = _matchEntity;
												GameManager.instance.RandLoadBattleNetMap ();
										} else {
												MainUIBattleNetPanel.instance.ShowLoadingPanel (false);
												FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(matchErrorTipKey));
										}
								} catch {
										MainUIBattleNetPanel.instance.ShowLoadingPanel (false);
								}

						}
				}
	}

	public void GoBattle(EvbetoMatchResult mEntity)
	{
		_matchEntity = mEntity;
		UIComfirmPanel.ShowMsg (LanguageUtil.GetUIValue(battleTipKey),GoBattle);
	}
}
