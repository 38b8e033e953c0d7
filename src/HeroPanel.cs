/*
 * Tabbed hero screen: each Show method first hides every section and then enables one. The stats,
 * skill and equipment tabs also show the hero list and its scrollbar. The passive skill tab shows
 * only its own section.
 */
using UnityEngine;

public class HeroPanel : MainPanel {
	public RectTransform allHeroP;
	public RectTransform heroScrollbar;
	public RectTransform statsP;
	public RectTransform skillP;
	public RectTransform equipmentP;
	public RectTransform pSkillP;

	public void ShowStatsPanel() {
		HideAllPanel();
		ShowAllHeroPanel();
		statsP.gameObject.SetActive (true);
	}

	public void ShowSkillPanel() {
		HideAllPanel();
		ShowAllHeroPanel();
		skillP.gameObject.SetActive (true);
	}

	public void ShowEquipmentPanel() {
		HideAllPanel();
		ShowAllHeroPanel();
		equipmentP.gameObject.SetActive (true);
	}

	public void ShowPSkillPanel() {
		HideAllPanel();
		pSkillP.gameObject.SetActive (true);
	}

	private void HideAllPanel() {
		allHeroP.gameObject.SetActive(false);
		heroScrollbar.gameObject.SetActive(false);
		statsP.gameObject.SetActive (false);
		skillP.gameObject.SetActive (false);
		equipmentP.gameObject.SetActive (false);
		pSkillP.gameObject.SetActive(false);
	}

	private void ShowAllHeroPanel() {
		allHeroP.gameObject.SetActive(true);
		heroScrollbar.gameObject.SetActive(true);
	}
}
