/*
 * Builds a grid of hero head buttons and sizes its RectTransform to fit them. Init destroys any
 * earlier buttons and makes one button per hero in the player's archive, then empty slots up to
 * the number of hero resources; InitBtt places each button by its index. Show highlights the
 * buttons whose hero is among those chosen for battle, and CheckHerosInfo refreshes each button's
 * lock icon. A static set in Awake publishes the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//对战主界面的所有英雄列表
public class MainUIBattleAllHerosList : MonoBehaviour
{
	/// <summary>
	/// The hero head btt pre.
	/// </summary>
	public MainUIBattleHeroBtt heroHeadBttPre;

	/// <summary>
	/// 列表前部的偏移量
	/// </summary>
	public Vector2 frontMagin;

	/// <summary>
	/// The count per row.
	/// </summary>
	public int countPerRow = 2;

	/// <summary>
	/// 每列的个数
	/// </summary>
	public int countPerCol = 2;

	/// <summary>
	/// 尾部多余的面积
	/// </summary>
	public float endSpace = 10;

	/// <summary>
	/// 每个icon的偏移量
	/// </summary>
	public Vector2 offset = new Vector2 (110, 110);

	/// <summary>
	/// 对齐的类型，是按行有序还是按列有序排列
	/// </summary>
	public AlignType alignType;

	/// <summary>
	/// The rt.
	/// </summary>
	private RectTransform _rt;

	/// <summary>
	/// The _all btts.
	/// </summary>
	private List<MainUIBattleHeroBtt> _allBtts = new List<MainUIBattleHeroBtt>();

	/// <summary>
	/// The _instance.
	/// </summary>
	private static MainUIBattleAllHerosList _instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static MainUIBattleAllHerosList instance
	{
		get{ return _instance;}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Each Awake overwrites the static, so instance is null until the first Awake and then
		// refers to the most recently woken list.
		_instance = this;
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		List<HeroEntity> selectedHeros = MainUIBattleNetPanel.instance.evbetoEntity.GetHeros ();

		for (int i = 0; i < _allBtts.Count; i++) 
		{
			if (selectedHeros.Contains (_allBtts [i].hero)) 
			{
				_allBtts [i].SelectShow (true);
			} 
			else 
			{
				_allBtts [i].SelectShow (false);
			}
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < _allBtts.Count; i++) 
		{
			if (_allBtts [i] != null) 
			{
				Destroy (_allBtts [i].gameObject);
			}
		}

		_allBtts.Clear ();

		_rt = GetComponent<RectTransform> ();

		Dictionary<string, BaseCharactor> allHeros = HeroResourceManager.allHeros;

		for (int i = 0; i < GameManager.archive.heros.Count; i++) 
		{
			MainUIBattleHeroBtt newBtt = Instantiate<MainUIBattleHeroBtt> (heroHeadBttPre);
			newBtt.SetHero (GameManager.archive.heros[i]);
			InitBtt (newBtt, i);
			_allBtts.Add (newBtt);
		}

		// Empty slots start at the archive count so the grid reaches allHeros.Count cells; if the
		// archive holds as many heroes or more, no empty slot is made.
		for (int i = GameManager.archive.heros.Count; i < allHeros.Count; i++) 
		{
			MainUIBattleHeroBtt newBtt = Instantiate<MainUIBattleHeroBtt> (heroHeadBttPre);
			newBtt.SetHero (null);
			InitBtt (newBtt, i);
			_allBtts.Add (newBtt);
		}

		Vector2 sizeDelta = Vector2.zero;
		
		if (alignType == AlignType.VERTICAL) 
		{
			int row = 0;

			// Rows use a ceiling division: 5 heroes at 2 per row give 5 / 2 = 2 by integer
			// division, plus 1 for the partial row, so 3 rows and a height of 3 * 110 + 10 = 340
			// with the default offset and endSpace.
			if (allHeros.Count % countPerRow == 0) 
			{
				row = allHeros.Count / countPerRow;
			} 
			else 
			{
				row = Mathf.CeilToInt(allHeros.Count / countPerRow) + 1;
			}

			float desHeight = row * offset.y + endSpace;
			sizeDelta = new Vector2 (_rt.sizeDelta.x, desHeight);
		} 
		else 
		{
			int col = 0;
			
			if (allHeros.Count % countPerCol == 0) 
			{
				col = allHeros.Count / countPerCol;
			} 
			else 
			{
				col = Mathf.CeilToInt(allHeros.Count / countPerCol) + 1;
			}
			
			float desWidth = col * offset.x + endSpace;
			sizeDelta = new Vector2 (desWidth, _rt.sizeDelta.y);
		}

		_rt.sizeDelta = sizeDelta;
	}

	/// <summary>
	/// Inits the button.
	/// </summary>
	/// <param name="newBtt">New button.</param>
	/// <param name="index">Index.</param>
	private void InitBtt(MainUIBattleHeroBtt newBtt, int index)
	{
		newBtt.transform.SetParent (transform);
		int row = 0;
		int col = 0;
		RectTransform rt = newBtt.GetComponent<RectTransform> ();
		Vector2 anchoredPosition = Vector2.zero;

		if (alignType == AlignType.VERTICAL) 
		{
			// Vertical order fills rows left to right: index 5 at 2 per row lands at row 2, column
			// 1, so at x = 110 + frontMagin.x and y = -220 - frontMagin.y; y is negative so rows
			// go downward.
			row = index / countPerRow;
			col = index % countPerRow;
			anchoredPosition = new Vector2 (col * offset.x + frontMagin.x, -row * offset.y - frontMagin.y);
		}
		else 
		{
			col = index / countPerCol;
			row = index % countPerCol;
			anchoredPosition = new Vector2 (col * offset.x + frontMagin.x, -row * offset.y - frontMagin.y);
		}

		rt.anchoredPosition = anchoredPosition;
		// SetParent keeps the world transform by default, which can leave a local scale other than
		// one under a scaled parent, so the scale is reset.
		rt.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 检测所有英雄的信息
	/// </summary>
	public void CheckHerosInfo()
	{
		for (int i = 0; i < _allBtts.Count; i++) 
		{
			_allBtts [i].CheckHeroInfo ();
		}
	}
}
