/*
 * Builds a grid of hero head buttons from the save archive and keeps a shared cache of
 * instantiated hero models for previews. Render destroys old buttons, places one button per
 * archive hero in save order and then a locked empty slot for each catalogue hero the archive
 * lacks, and resizes its own RectTransform to fit. In debug mode every catalogue hero gets an
 * unlocked button and a missing archive entry is created for it. Selecting a button goes through
 * OnBttSelect, which parks the previous hero model with Release. The static GetHero and Release
 * methods share one dictionary across all lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllHeroList : MonoBehaviour {
	/// <summary>
	/// Cache of instantiated hero models keyed by character name, shared by every list and
	/// subclass; Release moves models away instead of destroying them, so they stay here for reuse.
	/// </summary>
	protected static Dictionary<string, BaseCharactor> heros = new Dictionary<string, BaseCharactor>();

	public HeroHeadBtt heroHeadBttPre;

	public int countPerRow = 2;
	public int countPerCol = 2;
	public float endSpace = 10;
	public Vector2 offset = new Vector2(110, 110);
	public Vector2 frontMagin;
	public AlignType alignType;

	public bool showTip;
	public bool autoSelectFirst = true;
	public bool autoRender;

	/// <summary>
	/// Buttons in layout order; the index in this list equals the grid slot used for positioning.
	/// </summary>
	protected List<HeroHeadBtt> allBtts = new List<HeroHeadBtt>();
	/// <summary>
	/// Only buttons that have a hero, keyed by character name; empty slots are never added, so
	/// lookups by name skip them.
	/// </summary>
	protected Dictionary<string, HeroHeadBtt> heroBtts = new Dictionary<string, HeroHeadBtt>();
	/// <summary>
	/// Last selected button; it is set only through OnBttSelect or the auto-select in OnEnable.
	/// </summary>
	protected HeroHeadBtt _currentBtt;
	protected RectTransform _rt;

	protected virtual void Awake() {
		if(autoRender) {
			Render();
		}
	}

	/// <summary>
	/// Safe to call again: earlier buttons are destroyed and both collections are cleared before
	/// rebuilding.
	/// </summary>
	public virtual void Render() {
		//remove
		for(int i=0; i<allBtts.Count; i++) {
			if(allBtts[i] != null) {
				GameObject.Destroy(allBtts[i].gameObject);
			}
		}
		heroBtts.Clear();
		allBtts.Clear();


		_rt = GetComponent<RectTransform>();
		
		// This local shadows the static cache and holds the full hero catalogue, not instantiated
		// models.
		Dictionary<string, BaseCharactor> heros = HeroResourceManager.allHeros;
		
		// Running slot index shared by all loops, so empty slots continue after the archive
		// heroes.
		int count = 0;
		int rowCount;
		int colCount;

		List<string> configedHeroes = new List<string>();
		// Number of buttons created; it drives the final content size.
		int needH = 0;

		if(!GameManager.instance.IsDebug()) {
			if(GameManager.archive != null) {
				// An archive hero whose prefab can no longer be found is removed from the save,
				// and count is stepped back so the next entry, now at this index, is not skipped.
				for(; count<GameManager.archive.heros.Count; count++) {
					
					BaseCharactor bc = HeroResourceManager.GetHero(GameManager.archive.heros[count].heroName);
					if(bc != null) {
						HeroHeadBtt btt = GameObject.Instantiate(heroHeadBttPre) as HeroHeadBtt;
						
						configedHeroes.Add(bc.charactorName);
						heroBtts.Add(bc.charactorName, btt);
						
						btt.SetHero(bc, GameManager.archive.heros[count].locked);
						
						btt.selectEvent = OnBttSelect;
						btt.heroList = this;
						
						btt.transform.SetParent(transform);
						
						RectTransform brt = btt.GetComponent<RectTransform>();
						Vector2 initPos = Vector2.zero;
						// VERTICAL fills rows of countPerRow left to right; with countPerRow 2,
						// slot 3 gives row 1 and column 1, so it is placed at (110 + frontMagin.x,
						// -110 - frontMagin.y) with the default offset.
						if(alignType == AlignType.VERTICAL) {
							rowCount = count / countPerRow;
							colCount = count % countPerRow;
							initPos = new Vector2(colCount * offset.x + frontMagin.x, -rowCount * offset.y - frontMagin.y);
						} else {
							// Horizontal layout fills columns of countPerCol top to bottom
							// instead.
							colCount = count / countPerCol;
							rowCount = count % countPerCol;
							initPos = new Vector2(colCount * offset.x + frontMagin.x, -rowCount * offset.y - frontMagin.y);
						}
						
						
						brt.anchoredPosition = initPos;
						brt.transform.localScale = new Vector3(1, 1, 1);
						
						allBtts.Add(btt);
						needH ++;
					} else {
						GameManager.archive.heros.RemoveAt(count);
						count --;
					}
				}
			}
			
			//not configed heros
			foreach(KeyValuePair<string, BaseCharactor> item in heros) {
				if(!configedHeroes.Contains(item.Key)) {
					// Empty placeholder slot: no selectEvent is attached, and HeroHeadBtt.BttUp
					// ignores buttons without a hero anyway.
					HeroHeadBtt btt = GameObject.Instantiate(heroHeadBttPre) as HeroHeadBtt;
					btt.SetHero(null, true);
					btt.heroList = this;
					
					btt.transform.SetParent(transform);
					
					RectTransform brt = btt.GetComponent<RectTransform>();
					Vector2 initPos = Vector2.zero;
					if(alignType == AlignType.VERTICAL) {
						rowCount = count / countPerRow;
						colCount = count % countPerRow;
						initPos = new Vector2(colCount * offset.x + frontMagin.x, -rowCount * offset.y - frontMagin.y);
					} else {
						colCount = count / countPerCol;
						rowCount = count % countPerCol;
						initPos = new Vector2(colCount * offset.x + frontMagin.x, -rowCount * offset.y - frontMagin.y);
					}
					
					brt.anchoredPosition = initPos;
					brt.transform.localScale = new Vector3(1, 1, 1);
					
					count ++;
					allBtts.Add(btt);
					needH ++;
				}
			}
		} else {
			//debug mode
			foreach(KeyValuePair<string, BaseCharactor> item in heros) {
				HeroHeadBtt btt = GameObject.Instantiate(heroHeadBttPre) as HeroHeadBtt;
				// Debug mode makes sure every catalogue hero has a save entry so that currentHero
				// can resolve it.
				HeroEntity he = GameManager.archive.GetHero(item.Key);
				if(he == null) {
					he = new HeroEntity(item.Value);
					GameManager.archive.AddHero(he);
				}
				btt.SetHero(item.Value, false);
				
				btt.selectEvent = OnBttSelect;
				btt.heroList = this;
				
				btt.transform.SetParent(transform);
				
				RectTransform brt = btt.GetComponent<RectTransform>();
				Vector2 initPos = Vector2.zero;
				if(alignType == AlignType.VERTICAL) {
					rowCount = count / countPerRow;
					colCount = count % countPerRow;
					initPos = new Vector2(colCount * offset.x + frontMagin.x, -rowCount * offset.y - frontMagin.y);
				} else {
					colCount = count / countPerCol;
					rowCount = count % countPerCol;
					initPos = new Vector2(colCount * offset.x + frontMagin.x, -rowCount * offset.y - frontMagin.y);
				}
				
				brt.anchoredPosition = initPos;
				brt.transform.localScale = new Vector3(1, 1, 1);
				
				count ++;
				allBtts.Add(btt);
				needH ++;

				

			}
		}

		Vector2 sizeDelta = Vector2.zero;
		if(alignType == AlignType.VERTICAL) {
			int hCount = 0;
			// Number of lines needed, rounded up: needH 5 with countPerRow 2 gives 5 / 2 = 2, plus
			// 1, so 3 rows and a height of 3 * 110 + 10 = 340 with the defaults.
			if(needH % countPerRow == 0) {
				hCount = needH / countPerRow;
			} else {
				hCount = Mathf.CeilToInt(needH / countPerRow) + 1;
			}
			float h = hCount * offset.y + endSpace;
			sizeDelta = new Vector2(_rt.sizeDelta.x, h);
		} else {
			int hCount = 0;
			if(needH % countPerCol == 0) {
				hCount = needH / countPerCol;
			} else {
				hCount = Mathf.CeilToInt(needH / countPerCol) + 1;
			}
			float h = hCount * offset.x + endSpace;
			sizeDelta = new Vector2(h, _rt.sizeDelta.y);
		}
		
		_rt.sizeDelta = sizeDelta;
	}

	/// <summary>
	/// Lock icons are refreshed from the archive on each enable; the first button is auto-selected
	/// only if nothing is selected yet and it holds a hero, and BttUp(false) fires OnBttSelect
	/// without a sound.
	/// </summary>
	void OnEnable() {
		CheckBttsStatus();
		if(autoSelectFirst && _currentBtt == null && allBtts.Count > 0 && allBtts[0].heroPre != null) {
			_currentBtt = allBtts[0];
			_currentBtt.BttUp(false);
		}
	}

	/// <summary>
	/// Parks the model of the selected hero when the list is hidden.
	/// </summary>
	void OnDisable() {
		if(currentHero != null)
			Release(currentHero.heroName);
	}

	/// <summary>
	/// Only heroes that have a button are updated; archive entries with no matching button are
	/// ignored.
	/// </summary>
	public void CheckBttsStatus() {
		if(GameManager.archive != null) {
			for(int i=0; i<GameManager.archive.heros.Count; i++) {
				HeroEntity he = GameManager.archive.heros[i];
				if(he != null && he.heroName != null && heroBtts.ContainsKey(he.heroName)) {
					heroBtts[he.heroName].Lock(he.locked);
				}
			}
		}
	}

	/// <summary>
	/// Parks the previously selected hero's model before switching.
	/// </summary>
	protected virtual void OnBttSelect(AUIBtt newBtt) {
		HeroHeadBtt hheadBtt = (HeroHeadBtt)newBtt;
		if(_currentBtt != null) {
			Release(_currentBtt.heroPre);
		}
		_currentBtt = hheadBtt;
	}

	protected static HeroEntity GetArchiveHero(string heroName) {
		HeroEntity hero = null;
		if(GameManager.archive != null) {
			hero = GameManager.archive.GetHero(heroName);
		}
		return hero;
	}



	/// <summary>
	/// Returns the cached model reactivated if one exists; otherwise it loads the prefab by name
	/// and goes through the prefab overload, which returns null when the name is unknown.
	/// </summary>
	public static BaseCharactor GetHero(string heroName) {
		if(heros.ContainsKey(heroName) && heros[heroName] != null) {
			heros[heroName].gameObject.SetActive(true);
			return heros[heroName];
		}
		BaseCharactor heroPre = HeroResourceManager.GetHero(heroName);
		return GetHero(heroPre);
	}

	public static BaseCharactor GetHero(BaseCharactor heroPre) {
		if(heroPre == null) {
			return null;
		}
		if(heros.ContainsKey(heroPre.charactorName) && heros[heroPre.charactorName] != null) {
			heros[heroPre.charactorName].gameObject.SetActive(true);
			return heros[heroPre.charactorName];
		}
		// A new preview instance has its health bar hidden and is disabled as a character before
		// it is cached under its name.
		BaseCharactor hero = GameObject.Instantiate(heroPre) as BaseCharactor;
		hero.healthBar.Hide();
		hero.enableCharactor = false;
		if(heros.ContainsKey(hero.charactorName)) {
			heros[hero.charactorName] = hero;
		} else {
			heros.Add(hero.charactorName, hero);
		}
		return hero;
	}

	public static void Release(BaseCharactor heroPre) {
		Release(heroPre.charactorName);
	}

	/// <summary>
	/// Does not deactivate or destroy the model: it shifts it 2000 units along x, out of the way,
	/// and sets it to idle. Unknown names do nothing.
	/// </summary>
	public static void Release(string heroName) {
		if(heros.ContainsKey(heroName) && heros.ContainsKey(heroName) && heros[heroName] != null) {
			Vector3 p = heros[heroName].transform.position;
			p.x += 2000;
			heros[heroName].transform.position = p;
			heros[heroName].transform.position = p;
			heros[heroName].behaviour.Idle();
		}
	}

	/// <summary>
	/// Archive entry of the selected button's hero, or null when nothing with a hero is selected or
	/// there is no archive.
	/// </summary>
	public HeroEntity currentHero {
		get {
			if(_currentBtt == null || _currentBtt.heroPre == null) {
				return null;
			}
			return GetArchiveHero(_currentBtt.heroPre.charactorName);
		}
	}
}
