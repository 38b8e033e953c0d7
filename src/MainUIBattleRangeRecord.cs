/*
 * One leaderboard row: shows rank, icon, name and score, offers watching the player's team, and
 * can start a battle against that player directly. Match asks the server for a match with this
 * row's archive id. When exactly one result comes back, it goes straight to battle without a
 * confirmation dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using Syrivel.Utils;

public class MainUIBattleRangeRecord : MonoBehaviour
{
	public Text range;
	public Image icon;
	public Text playerName;
	public Text score;
	public GameObject watchBtt;
	public string matchErrorTipKey = "battle.net.match.error";
	public string noBattleHeroTipKey = "battle.net.battle.noHero";
	EvbetoEntity _evbeToEntity;

	public void SetEvbetoEntity(EvbetoEntity newResult,int ranking)
	{
		_evbeToEntity = newResult;
		_evbeToEntity.ranking = ranking;
		if (_evbeToEntity == null) 
		{
			gameObject.SetActive(false);
		}
		else {
			// The watch button is hidden on Android, on the player's own row, and when the entity
			// has no heroes.
			if(Application.platform == RuntimePlatform.Android || _evbeToEntity.subArchiveId == MainUIBattleNetPanel.instance.evbetoEntity.subArchiveId || _evbeToEntity.GetHeros().Count == 0)
			{
				watchBtt.SetActive(false);
			}
			else
			{
				watchBtt.SetActive(true);
			}
			gameObject.SetActive(true);
			Sprite s = MainUIBattleNetPanel.GetIcon(_evbeToEntity.icon);
			if(s != null)
			{
				icon.sprite = s;
			}
			playerName.text = _evbeToEntity.chaName;
			score.text = _evbeToEntity.score + string.Empty;
			range.text = ranking + string.Empty;
		}
	}
	
	public void Watch()
	{
		MainUIBattleNetPanel.instance.watchPanel.Show(_evbeToEntity);
	}
	
	public void Match()
	{
		// Restarting by name keeps only one request per row running.
		StopCoroutine ("MatchIEnumerator");
		StartCoroutine ("MatchIEnumerator");
	}
	
	IEnumerator MatchIEnumerator ()
	{
		WWWForm wf = new WWWForm ();
		wf.AddField ("subArchiveId", _evbeToEntity.subArchiveId);
		WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + "game/newevbeto/match",wf);
		yield return wp.www;
		Debug.Log (wp.msg);
		if (wp.status) {
			EvbetoMatchList matchList = (EvbetoMatchList)JsonUtil.DeserializeObject (wp.data, typeof(EvbetoMatchList));
			// Any count other than one is treated as a failed match.
			if (matchList != null && matchList.list.Count == 1) {
				GoBattle (matchList.list [0]);
			} else {
				FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(matchErrorTipKey));
			}
		} else {
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(matchErrorTipKey));
		}
	}
	
	void GoBattle(EvbetoMatchResult newMatchEntity)
	{
		if (MainUIBattleNetPanel.instance.evbetoEntity == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == null || MainUIBattleNetPanel.instance.evbetoEntity.heros == string.Empty) {
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noBattleHeroTipKey));
		} else {
			if (newMatchEntity != null) {
				// Errors from saving are ignored so the battle still loads.
				try{
					MainUIBattleNetPanel.instance.SaveChanges();
				}catch{}
				// Both entities are handed to the game manager before the map load is called.
				GameManager.evbetoEntity = MainUIBattleNetPanel.instance.evbetoEntity;
				GameManager.matchEntity = newMatchEntity;
				GameManager.instance.RandLoadBattleNetMap ();
			}
		}
	}
}
