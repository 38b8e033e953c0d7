/*
 * One battle record row in the challenge or defend list. SetBattleEntity decides the outcome from
 * the local player's side and shows revenge only on battles where the player was not the
 * challenger. It also hides the replay and message buttons when they are unavailable, and formats
 * the elapsed time in its largest non-zero unit. Replay, message and revenge actions go back
 * through the challenge-and-defend panel. A confirmed revenge requests a match against the
 * challenger and starts a battle when exactly one result comes back.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using Syrivel.Utils;

public class MainUIBattleRecord : MonoBehaviour
{
	public GameObject winResult;
	public GameObject loseResult;
	public GameObject drawResult;
	public Text time;
	public Image icon;
	public Text otherName;
	public Text score;
	public Text rank;
	public MainUIBattleRecordBtt revengeBtt;
	public MainUIBattleRecordBtt vedioBtt;
	public MainUIBattleRecordBtt msgBtt;
	EvbetoBattleEntity _battleEntity;
	public string dayTipKey = "battle.net.record.day";
	public string hourTipKey = "battle.net.record.hour";
	public string minuteTipKey = "battle.net.record.minute";
	public string secondTipKey = "battle.net.record.second";
	public string noBattleHeroTipKey = "battle.net.battle.noHero";
	public string protectedTipKey = "battle.net.cantRevenge";
	public string noMatchTipKey = "battle.net.match.error";
	public string replayErrorTipKey = "battle.net.replay.error";

	public void SetBattleEntity(EvbetoBattleEntity newBattleEntity)
	{
		_battleEntity = newBattleEntity;
		winResult.SetActive (false);
		loseResult.SetActive (false);
		drawResult.SetActive (false);
		// When the local player is the challenger, result is read as is; otherwise it is inverted,
		// so 1 shows a loss and any value other than 1 or 0.5 a win, and the revenge button is
		// shown.
		if (MainUIBattleNetPanel.instance.evbetoEntity.subArchiveId == _battleEntity.challengerId) 
		{
			// 1 is a challenger win, 0.5 a draw, anything else a loss.
			if(_battleEntity.result == 1f)
			{
				winResult.SetActive(true);
			}
			else if(_battleEntity.result == 0.5f)
			{
				drawResult.SetActive(true);
			}
			else
			{
				loseResult.SetActive(true);
			}
			revengeBtt.gameObject.SetActive(false);
		}
		else 
		{
			revengeBtt.gameObject.SetActive(true);
			revengeBtt.Lock(_battleEntity.locked);
			if(_battleEntity.result == 1f)
			{
				loseResult.SetActive(true);
			}
			else if(_battleEntity.result == 0.5f)
			{
				drawResult.SetActive(true);
			}
			else
			{
				winResult.SetActive(true);
			}
		}
		// Locking hides the button, so records without a video or with a blank message show
		// neither button.
		vedioBtt.Lock(!_battleEntity.hasVedio);
		if (_battleEntity.msg == null || _battleEntity.msg.Trim () == string.Empty) {
			msgBtt.Lock(true);
		}
		else{
			msgBtt.Lock(false);
		}
		string timeStr = string.Empty;
		// Only the largest non-zero unit is shown; with day 0 and hour 3, the text is 3 followed
		// by the hour label, and seconds are used when all higher units are 0.
		if(_battleEntity.day > 0)
		{
			// The number is wrapped in a rich-text color tag for the Text component.
			timeStr = "<color=\"#00ff00\">"+_battleEntity.day+"</color> "+LanguageUtil.GetUIValue(dayTipKey);
		}
		else if(_battleEntity.hour > 0)
		{
			timeStr = "<color=\"#00ff00\">"+_battleEntity.hour+"</color> "+LanguageUtil.GetUIValue(hourTipKey);
		}
		else if(_battleEntity.minute > 0)
		{
			timeStr = "<color=\"#00ff00\">"+_battleEntity.minute+"</color> "+LanguageUtil.GetUIValue(minuteTipKey);
		}
		else
		{
			timeStr = "<color=\"#00ff00\">"+_battleEntity.second+"</color> "+LanguageUtil.GetUIValue(secondTipKey);
		}
		otherName.text = _battleEntity.chaName;
		score.text = _battleEntity.score + string.Empty;
		rank.text = _battleEntity.ranking + string.Empty;
		time.text = timeStr;
		Sprite s = MainUIBattleNetPanel.GetIcon(_battleEntity.icon);
		if(s != null)
		{
			icon.sprite = s;
		}
	}

	public EvbetoBattleEntity battleEntity
	{
		get{return _battleEntity;}
	}

	public void ShowReplayeSurePanel()
	{
		MainUIBattleChallengeAndDefendPanel.instance.ShowReplaySurePanel (this);
	}

	/// <summary>
	/// On a successful load the loading overlay is left on; only the failure callback turns it off.
	/// </summary>
	public void Replay()
	{
		if (_battleEntity.hasVedio) 
		{
			MainUIBattleNetPanel.instance.ShowLoadingPanel (true);
			GameVedioManager.instance.LoadVedioData (_battleEntity.vedioId, true,OnFinishLoadVedio);
		}
	}

	void OnFinishLoadVedio(bool result)
	{
		if (result == false) 
		{
			MainUIBattleNetPanel.instance.ShowLoadingPanel (false);
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(replayErrorTipKey),FrameTipIcon.Sad);
		}
	}

	public void ShowMsg()
	{
		if (_battleEntity.msg != null && _battleEntity.msg.Trim () != string.Empty) 
		{
			// The message is attributed to the challenger of this battle.
			MainUIBattleChallengeAndDefendPanel.instance.ShowMsgPanel(_battleEntity.challengerName,_battleEntity.msg);
		}
	}

	public void ShowRevengeSurePanel()
	{
		MainUIBattleChallengeAndDefendPanel.instance.ShowRevengeSurePanel (this);
	}

	public void Revenge ()
	{
		// Does nothing on a locked record; otherwise it warns when the player has no battle team.
		if (_battleEntity.locked == false) {
						if (MainUIBattleNetPanel.instance.evbetoEntity == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == string.Empty) {
								FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noBattleHeroTipKey));
						} else if (battleEntity.locked) {
								FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(protectedTipKey));
						} else {
								Match ();
						}
				}
	}

	public void Match()
	{
		StopCoroutine ("MatchIEnumerator");
		StartCoroutine ("MatchIEnumerator");
	}

	IEnumerator MatchIEnumerator ()
	{
		MainUIBattleNetPanel.instance.ShowLoadingPanel (true);
		WWWForm wf = new WWWForm ();
		// The challenger of this battle is the match target.
		wf.AddField ("targetId", battleEntity.challengerId);
		WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + "game/newevbeto/match",wf);
		yield return wp.www;
		yield return new WaitForSeconds(0.5f);
		Debug.Log(wp.msg);
		if (wp.status) {
			EvbetoMatchList matchList = (EvbetoMatchList)JsonUtil.DeserializeObject (wp.data, typeof(EvbetoMatchList));
			// Exactly one result is required; anything else hides the loading overlay and reports
			// no match.
			if (matchList != null && matchList.list.Count == 1) {
				GoBattle (matchList.list [0]);
			} else {
				MainUIBattleNetPanel.instance.ShowLoadingPanel (false);
				FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noMatchTipKey));
			}
		} else {
			MainUIBattleNetPanel.instance.ShowLoadingPanel (false);
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noMatchTipKey));
		}
	}

	void GoBattle(EvbetoMatchResult newMatchEntity)
	{
		if (MainUIBattleNetPanel.instance.evbetoEntity == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == string.Empty) {
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noBattleHeroTipKey));
		} else {
			if (newMatchEntity != null) {
				// Save errors are ignored so the battle still loads, and the loading overlay stays
				// on through the map load.
				try{
				MainUIBattleNetPanel.instance.SaveChanges();
				}catch{}
				GameManager.evbetoEntity = MainUIBattleNetPanel.instance.evbetoEntity;
				GameManager.matchEntity = newMatchEntity;
				GameManager.instance.RandLoadBattleNetMap ();
			}
		}
	}
}
