/*
 * Builds a grid of hero buttons from all enemies sorted by level, then resizes its RectTransform
 * to fit the grid. Heroes not yet seen are locked unless debug mode is on. Selecting a button
 * releases the hero shown before and asks the panel to display the new one. A static cache keyed
 * by character name holds instantiated, disabled characters so GetHero can reuse them. Release
 * parks a cached character by moving it and making it idle instead of destroying it, and Awake
 * destroys whatever instances the static cache still holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaikeHeroList : MonoBehaviour
{
		/// <summary>
		/// Buttons per row when the grid is vertical.
		/// </summary>
		public int countPerRow = 2;
		/// <summary>
		/// Buttons per column when the grid is horizontal.
		/// </summary>
		public int countPerCol = 2;
		public float endSpace = 10f;
		public Vector2 offset = new Vector2 (110f, 110f);
		public BaikeChaBtt heroHeadBttPre;
		public Vector2 frontMagin;
		public bool autoSelectFirst = true;
		public AlignType alignType;
		public BaikePanel baikePanel;
		protected BaikeChaBtt _currentBtt;
		protected RectTransform _rt;

		protected List<BaikeChaBtt> allBtts = new List<BaikeChaBtt> ();
		protected Dictionary<string, BaikeChaBtt> heroBtts = new Dictionary<string, BaikeChaBtt> ();
		/// <summary>
		/// Static, so cached characters outlive one list instance; Awake empties it.
		/// </summary>
		protected static Dictionary<string, BaseCharactor> heros = new Dictionary<string, BaseCharactor> ();

		protected virtual void Awake ()
		{
				_rt = GetComponent<RectTransform> ();

				foreach (KeyValuePair<string, BaseCharactor> pair in heros)
				{
						if (pair.Value != null)
						{
								pair.Value.RemoveSelf ();
						}
				}
				heros.Clear ();
		}

		public virtual void Init ()
		{
				_rt = GetComponent<RectTransform> ();

				Dictionary<string, BaseCharactor> allEnemies = HeroResourceManager.allEnemies;
				List<BaseCharactor> sorted = HeroResourceManager.SortByLevel (allEnemies);
				int count = 0;
				int curRow;
				int curCol;
				int hasAdd = 0;

				List<string> allSawEnemies = GlobalUtil.GetAllSawEnemies ();

				// Buttons from an earlier Init are destroyed before rebuilding, so heroBtts.Add
				// below does not meet an old key.
				foreach (KeyValuePair<string, BaikeChaBtt> pair in heroBtts)
				{
						if (pair.Value != null)
						{
								Destroy (pair.Value.gameObject);
						}
				}
				heroBtts.Clear ();

				foreach (BaseCharactor hero in sorted)
				{
						BaikeChaBtt btt = Instantiate (heroHeadBttPre) as BaikeChaBtt;

						// Dictionary.Add throws if two heroes share a charactorName.
						heroBtts.Add (hero.charactorName, btt);

						if (GameManager.instance.IsDebug () || allSawEnemies.Contains (hero.charactorName))
						{
								btt.SetHero (hero, false);
						} else
						{
								btt.SetHero (hero, true);
						}
						btt.selectEvent = OnBttSelect;
						btt.heroList = this;
						btt.transform.SetParent (transform);
						RectTransform bttRt = btt.GetComponent<RectTransform> ();
						Vector2 position = Vector2.zero;
						// Vertical layout fills rows left to right: with countPerRow 2, item 3
						// lands at row 1, column 1, at (offset.x + frontMagin.x, -offset.y -
						// frontMagin.y). Horizontal layout fills columns top to bottom instead.
						if (alignType == AlignType.VERTICAL)
						{
								curRow = count / countPerRow;
								curCol = count % countPerRow;

								position = new Vector2 (curCol * offset.x + frontMagin.x, -curRow * offset.y - frontMagin.y);
						} else
						{
								curCol = count / countPerCol;
								curRow = count % countPerCol;

								position = new Vector2 (curCol * offset.x + frontMagin.x, -curRow * offset.y - frontMagin.y);
						}
						bttRt.anchoredPosition = position;
						bttRt.transform.localScale = new Vector3 (1, 1, 1);
						// The first button is pressed through BttUp so that it takes the normal
						// select path, setting the static currentBtt and the border.
						if (count == 0 && autoSelectFirst)
						{
								_currentBtt = btt;
								_currentBtt.BttUp (false);
						}
						allBtts.Add (btt);
						hasAdd++;
						count++;
				}

			Vector2 size = Vector2.zero;
				if (alignType == AlignType.VERTICAL)
				{
						int totalRow = 0;
						// The row count is a ceiling division: for 5 buttons and 2 per row, 5 / 2
						// is 2 in integer math, so the else branch yields 3 rows, and the height
						// is 3 * offset.y + endSpace.
						if (hasAdd % countPerRow == 0)
						{
								totalRow = hasAdd / countPerRow;
						} else
						{
								totalRow = Mathf.CeilToInt (hasAdd / countPerRow) + 1;
						}
						float height = totalRow * offset.y + endSpace;
						size = new Vector2 (_rt.sizeDelta.x, height);
				} else
				{
						int totalCol = 0;
						if (hasAdd % countPerCol == 0)
						{
								totalCol = hasAdd / countPerCol;
						} else
						{
								totalCol = Mathf.CeilToInt (hasAdd / countPerCol) + 1;
						}
						float width = totalCol * offset.x + endSpace;
						size = new Vector2 (width, _rt.sizeDelta.y);
				}
				_rt.sizeDelta = size;
		}

		protected virtual void OnBttSelect (AUIBtt newBtt)
		{
				// The cast assumes only BaikeChaBtt instances are wired to this handler.
				BaikeChaBtt hhbtt = (BaikeChaBtt)newBtt;
				if (_currentBtt != null)
				{
						Release (_currentBtt.heroPre);
				}
				_currentBtt = hhbtt;

				baikePanel.UpdateCha (hhbtt.heroPre);
		}

		public static BaseCharactor GetHero (string heroName)
		{
				// A cached, live instance is reactivated and returned; otherwise the prefab is
				// looked up by name and the overload instantiates it.
				if (heros.ContainsKey (heroName) && heros [heroName] != null)
				{
						heros [heroName].gameObject.SetActive (true);
						return heros [heroName];
				}
				BaseCharactor pre = HeroResourceManager.GetHero (heroName);
				return GetHero (pre);
		}

		public static BaseCharactor GetHero (BaseCharactor heroPre)
		{
				if (heroPre == null)
				{
						return null;
				}

				if (heros.ContainsKey (heroPre.charactorName) && heros [heroPre.charactorName] != null)
				{
						heros [heroPre.charactorName].gameObject.SetActive (true);
						return heros [heroPre.charactorName];
				}

				// The copy has its health bar hidden and enableCharactor turned off, so it serves
				// only as a display model.
				BaseCharactor hero = Instantiate (heroPre) as BaseCharactor;
				hero.healthBar.Hide ();
				hero.enableCharactor = false;
				// The indexer assignment covers a key whose cached object was destroyed and now
				// reads as null.
				if (heros.ContainsKey (hero.charactorName))
				{
						heros [hero.charactorName] = hero;
				} else
				{
						heros.Add (hero.charactorName, hero);
				}

				return hero;
		}

		public static void Release (BaseCharactor heroPre)
		{
				Release (heroPre.charactorName);
		}

		/// <summary>
		/// Parks the cached character 2000 units along x and returns it to idle. The object stays
		/// active and cached for reuse.
		/// </summary>
		public static void Release (string heroName)
		{
				if (heros.ContainsKey (heroName) && heros.ContainsKey (heroName) && heros [heroName] != null)
				{
						Vector3 pos = heros [heroName].transform.position;
						pos.x += 2000f;
						heros [heroName].transform.position = pos;
						heros [heroName].behaviour.Idle ();
				}
		}

		void OnDisable ()
		{
				// Releasing on disable keeps the shown hero from staying in place after the list
				// closes.
				if (_currentBtt != null && _currentBtt.heroPre != null)
				{
						Release (_currentBtt.heroPre);
				}
		}
}
