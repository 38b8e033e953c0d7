using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//对战的玩家信息界面
public class MainUIBattleInfoPanel : MainUIWorkPanel
{
	/// <summary>
	/// The player icon.
	/// </summary>
	public Image playerIcon;

	/// <summary>
	/// The name of the player.
	/// </summary>
	public Text playerName;

	/// <summary>
	/// The score.
	/// </summary>
	public Text score;

	/// <summary>
	/// The range.
	/// </summary>
	public Text range;

	/// <summary>
	/// The win.
	/// </summary>
	public Text win;

	/// <summary>
	/// The fail.
	/// </summary>
	public Text fail;

	/// <summary>
	/// The draw.
	/// </summary>
	public Text draw;

	/// <summary>
	/// The win rate.
	/// </summary>
	public Text winRate;

	/// <summary>
	/// The show btts.
	/// </summary>
	public MainUIBattleNetHeroShowBtt[] showBtts = new MainUIBattleNetHeroShowBtt[5];

	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		Sprite icon = MainUIBattleNetPanel.instance.GetPlayerIcon ();

		// Without a stored portrait, the first available icon is used and written back to the
		// player entity.
		if (icon == null) 
		{
			icon = MainUIBattleNetPanel.allIcons[0];
			MainUIBattleNetPanel.instance.evbetoEntity.icon = icon.name;
		}

		playerIcon.sprite = icon;
		playerName.text = MainUIBattleNetPanel.instance.evbetoEntity.chaName + string.Empty;
		score.text = MainUIBattleNetPanel.instance.evbetoEntity.score + "";
		range.text = MainUIBattleNetPanel.instance.evbetoEntity.ranking + "";
		win.text = MainUIBattleNetPanel.instance.evbetoEntity.wins + "";
		fail.text = MainUIBattleNetPanel.instance.evbetoEntity.loses + "";
		draw.text = MainUIBattleNetPanel.instance.evbetoEntity.draws + "";

		float winRateCount = 0;
		// Summed as a float so the rate below is fractional. For example, 1 win out of 4 battles
		// shows "25.0%".
		float battleCount = MainUIBattleNetPanel.instance.evbetoEntity.draws +
			MainUIBattleNetPanel.instance.evbetoEntity.wins +
				MainUIBattleNetPanel.instance.evbetoEntity.loses;

		if (battleCount > 0) 
		{
			winRateCount = MainUIBattleNetPanel.instance.evbetoEntity.wins / battleCount;
		}

		winRateCount = winRateCount * 100;

		winRate.text = winRateCount.ToString ("0.0") + "%";
		RfreshBattleHeros ();
	}

	/// <summary>
	/// 刷新出战英雄
	/// </summary>
	public void RfreshBattleHeros()
	{
		List<HeroEntity> battleHeros = MainUIBattleNetPanel.instance.evbetoEntity.GetHeros ();

		// Buttons beyond the lineup length show the empty placeholder.
		for (int i = 0; i < showBtts.Length; i++) 
		{
			if (i < battleHeros.Count) 
			{
				showBtts[i].SetHero (battleHeros [i]);
			} 
			else 
			{
				showBtts[i].SetHero (null);
			}
		}
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
	}

	/// <summary>
	/// Sets the icon sprite.
	/// </summary>
	/// <param name="iconSprite">Icon sprite.</param>
	public void SetIconSprite(Sprite iconSprite)
	{
		if (iconSprite != null) 
		{
			playerIcon.sprite = iconSprite;
		}
	}
}
