/*
 * Hero list for choosing a battle party: buttons allow multiple selections, and each click toggles
 * that hero in the SelectedBattleHeroList. After building the grid, Render clears the party and
 * silently re-clicks each hero of the last battle that still has a button, and each of those
 * clicks goes through OnBttSelect.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapBattleHeroList : AllHeroList {
	public SelectedBattleHeroList battleList;

	public override void Render() {
		base.Render();

		FreshBtt();

		//last heros
		List<string> lastHeros = GameManager.archive.lastHeros;
		// The party must be emptied first, because each re-click below toggles its hero in or out.
		battleList.heros.Clear();
		for(int i=0; i<lastHeros.Count; i++) {
			if(heroBtts.ContainsKey(lastHeros[i])) {
				heroBtts[lastHeros[i]].BttUp(false);
			}
		}
	}

	/// <summary>
	/// Turning off singleSelect lets several buttons stay highlighted at once.
	/// </summary>
	private void FreshBtt() {
		for(int i=0; i<allBtts.Count; i++) {
			if(allBtts[i].heroPre != null) {
				allBtts[i].singleSelect = false;
			}
		}
	}

	/// <summary>
	/// The base call parks the previous preview model before this hero is toggled in the battle
	/// list.
	/// </summary>
	protected override void OnBttSelect(AUIBtt newBtt) {
		HeroHeadBtt hheadBtt = (HeroHeadBtt)newBtt;
		base.OnBttSelect(newBtt);

		AddOrRemove(hheadBtt.heroPre);
	}

	private void AddOrRemove(BaseCharactor heroPre) {
		battleList.AddOrRemoveBattleHero(heroPre);
	}

	/// <summary>
	/// BttUp always draws the selected border, even when a click removes the hero, so borders are
	/// redrawn here from battle list membership.
	/// </summary>
	public void Check() {
		for(int i=0; i<allBtts.Count; i++) {
			if(allBtts[i].heroPre != null) {
				if(battleList.HasSelectedHero(allBtts[i].heroPre)) {
					allBtts[i].border.color = allBtts[i].selectedBorderColor;
				} else {
					allBtts[i].border.color = allBtts[i].normalBorderColor;
				}
			}
		}
	}
}
