/*
 * Shows another player's profile and up to three of their battle heroes, then the items and level
 * of whichever hero button is selected. One Show overload takes a match result that already
 * carries the hero list; the other takes a player entity and fetches the heroes from the server in
 * a coroutine. Both compute the win rate the same way and skip all refreshing when the target has
 * not changed. RendHeroBtts orders the fetched heroes by the target's comma-separated hero names
 * and fills the buttons.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Syrivel.Utils;
using UnityEngine.UI;

public class MainUIBattleWatchPanel : MonoBehaviour
{
	public MainUIBattleWatchHeroBtt[] heroBtts = new MainUIBattleWatchHeroBtt[3];
	public MainUIHeroBodyItemBtt[] heroBodyItems = new MainUIHeroBodyItemBtt[8];
	public Image headIcon;
	public Text playerName;
	public Text score;
	public Text rankValue;
	public Text winValue;
	public Text drawValue;
	public Text failValue;
	public Text winRateValue;
	public Text currentHeroName;
	public Text currentHeroLevel;
	public string getHerosErrorTipKey;
	private EvbetoEntity _targetPlayer;
	private EvbetoHeroListEntity _heroListEntity;
	private static MainUIBattleWatchPanel _instance;

	public void Show (EvbetoMatchResult matchResult)
	{
		gameObject.SetActive (true);

		// The same target is recognised by subArchiveId, so reopening for that player only
		// reactivates the panel and keeps its texts.
		if (_targetPlayer == null || _targetPlayer.subArchiveId != matchResult.evbeto.subArchiveId) 
		{
			_targetPlayer = matchResult.evbeto;
			// The match result already carries the hero list, so no server request is made here,
			// unlike the EvbetoEntity overload.
			_heroListEntity = new EvbetoHeroListEntity ();
			_heroListEntity.heros = matchResult.heros;

			Sprite icon = MainUIBattleNetPanel.GetIcon (_targetPlayer.icon);

			if (icon != null) 
			{
				headIcon.sprite = icon;
			}

			playerName.text = _targetPlayer.chaName;
			score.text = _targetPlayer.score + "";
			rankValue.text = _targetPlayer.ranking + "";
			winValue.text = _targetPlayer.wins + "";
			drawValue.text = _targetPlayer.draws + "";
			failValue.text = _targetPlayer.loses + "";


			// battleCount is a float, so the division is not integer: 3 wins of 8 battles give
			// 0.375, shown as 37.5%; no battles give 0.0%.
			float winRate = 0;
			float battleCount = _targetPlayer.draws + _targetPlayer.wins + _targetPlayer.loses;

			if (battleCount > 0) 
			{
				winRate = _targetPlayer.wins / battleCount;
			}

			winRate = winRate * 100;

			winRateValue.text = winRate.ToString ("0.0") + "%";
			currentHeroName.text = string.Empty;
			currentHeroLevel.text = string.Empty;
			RendHeroBtts ();
		}
	}

	public void Show(EvbetoEntity newTargetPlayer)
	{
		gameObject.SetActive (true);

		// Unlike the other overload this compares by reference, so a different object for the same
		// player refreshes and refetches.
		if (_targetPlayer != newTargetPlayer) 
		{
			_targetPlayer = newTargetPlayer;
			Sprite icon = MainUIBattleNetPanel.GetIcon (_targetPlayer.icon);

			if (icon != null) 
			{
				headIcon.sprite = icon;
			}

			playerName.text = _targetPlayer.chaName;
			score.text = _targetPlayer.score + "";
			rankValue.text = _targetPlayer.ranking + "";
			winValue.text = _targetPlayer.wins + "";
			drawValue.text = _targetPlayer.draws + "";
			failValue.text = _targetPlayer.loses + "";


			float winRate = 0;
			float battleCount = _targetPlayer.draws + _targetPlayer.wins + _targetPlayer.loses;

			if (battleCount > 0) 
			{
				winRate = _targetPlayer.wins / battleCount;
			}

			winRate = winRate * 100;

			winRateValue.text = winRate.ToString ("0.0") + "%";
			currentHeroName.text = string.Empty;
			currentHeroLevel.text = string.Empty;
			GetTargetHeros ();
		}
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public static MainUIBattleWatchPanel instance
	{
		get{return _instance;}
	}

	public void OnWatchBttSelect(MainUIBattleWatchHeroBtt btt)
	{
		if (btt.hero != null && btt.hero.items != null) 
		{
			for (int i = 0; i < heroBodyItems.Length; i++) 
			{
				heroBodyItems [i].SetItem (btt.hero.GetItem(heroBodyItems [i].itemType));
			}

			// The alias is read without a null check, so the hero name must be known to
			// HeroResourceManager.
			BaseCharactor heroBc = HeroResourceManager.GetHero (btt.hero.heroName);

			currentHeroName.text = heroBc.alias;
			currentHeroLevel.text = btt.hero.level + "";
		}
	}

	private void GetTargetHeros()
	{
		// Stopping by name first ends a request still running for an earlier target, so only the
		// latest target's response is rendered.
		StopCoroutine ("GetHerosIEnumerator");
		StartCoroutine ("GetHerosIEnumerator");
	}

	private IEnumerator GetHerosIEnumerator()
	{
		// Clearing the list first makes the next call empty every button while the request is
		// pending.
		_heroListEntity = null;

		RendHeroBtts ();

		WWWForm wf = new WWWForm ();
		wf.AddField ("subArchiveId", _targetPlayer.subArchiveId);
		WWWWraper wp = new WWWWraper (WWWUrlConst.SERVER_URL + "game/newevbeto/getHeros", wf);
		MainUIBattleNetPanel.instance.ShowLoadingPanel (true);
		yield return wp.www;
		// The loading panel stays up at least half a second after the response arrives.
		yield return new WaitForSeconds (0.5f);
		MainUIBattleNetPanel.instance.ShowLoadingPanel (false);

		Debug.Log (wp.msg);

		if (wp.status) 
		{
			_heroListEntity = (EvbetoHeroListEntity)JsonUtil.DeserializeObject (wp.data, typeof(EvbetoHeroListEntity));
			RendHeroBtts ();
		} 
		else 
		{
			for (int i = 0; i < heroBtts.Length; i++) 
			{
				heroBtts[i].SetHero (null);
			}

			FrameTip.instance.ShowMsg (LanguageUtil.GetUIValue(getHerosErrorTipKey));
		}
	}

	private void RendHeroBtts()
	{
		if (_heroListEntity != null && _heroListEntity.heros != null) 
		{
			// Names not found are skipped and later heroes move up: names A,B,C with only A and C
			// fetched fill the buttons with A, C and an empty slot.
			string[] heroNames = _targetPlayer.heros.Split (',');
			List<HeroEntity> targetHeros = new List<HeroEntity> ();

			for (int i = 0; i < heroNames.Length; i++) 
			{
				for (int j = 0; j < _heroListEntity.heros.Count; j++) 
				{
					if (_heroListEntity.heros[j].heroName == heroNames[i]) 
					{
						targetHeros.Add (_heroListEntity.heros [j]);
						break;
					}
				}
			}

			for (int i = 0; i < heroBtts.Length; i++) 
			{
				if (i < targetHeros.Count) 
				{
					heroBtts [i].SetHero (targetHeros[i]);
				} 
				else 
				{
					heroBtts [i].SetHero (null);
				}
			}
		} 
		else 
		{
			for (int i = 0; i < heroBtts.Length; i++) 
			{
				heroBtts [i].SetHero (null);
			}
		}

		// Index 0 is used unconditionally, so heroBtts needs at least one element.
		heroBtts [0].Select ();
	}

	void Awake () 
	{
		_instance = this;
	}
}
