/*
 * One row of the match list: shows an opponent's icon, name, score, ranking and up to five hero
 * heads, and forwards watch and select actions to the battle panels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainUIBattleMatchRecord : MonoBehaviour
{
	public MainUIBattleMatchHeroHeadBtt[] headBtts = new MainUIBattleMatchHeroHeadBtt[5];
	public Image chaIcon;
	public Text chaName;
	public Text score;
	public Text ranking;
	EvbetoMatchResult _matchResult;
	public void SetMatchResult(EvbetoMatchResult newResult)
	{
		_matchResult = newResult;
		if (newResult == null) 
		{
			gameObject.SetActive(false);
		}
		else 
		{
			gameObject.SetActive(true);
			Sprite s = MainUIBattleNetPanel.GetIcon(_matchResult.evbeto.icon);
			// A null icon lookup keeps the sprite already on the image.
			if(s != null)
			{
				chaIcon.sprite = s;
			}
			chaName.text = _matchResult.chaName;
			score.text = _matchResult.evbeto.score + string.Empty;
			ranking.text = _matchResult.evbeto.ranking + string.Empty;
			for(int i=0;i<headBtts.Length;i++)
			{
				// With three heroes, heads 3 and 4 get null and show the placeholder.
				if(i < _matchResult.heros.Count)
				{
					headBtts[i].SetHero(_matchResult.heros[i].heroName);
				}
				else
				{
					headBtts[i].SetHero(null);
				}
			}
		}
	}

	public void Watch()
	{
		// Watching is skipped on Android.
		if(_matchResult != null && Application.platform != RuntimePlatform.Android)
		{
			MainUIBattleNetPanel.instance.watchPanel.Show(_matchResult);
		}
	}

	public void Select()
	{
		MainUIBattleMatchPanel.instance.GoBattle (_matchResult);
	}
}
