/*
 * Lays out a grid of player icon buttons, one per sprite in MainUIBattleNetPanel.allIcons, and
 * sizes its RectTransform to fit them. Init rebuilds the buttons and records whether the player
 * was a super player at that moment. Show runs Init again when that status has changed, then
 * highlights the button whose sprite name matches the player's stored icon and makes it the shared
 * current button.
 */
using System.Collections.Generic;
using UnityEngine;

//战斗界面的icon列表
public class MainUIBattleIconsList : MainUIWorkPanel
{
	public MainUIBattleIconsListBtt iconBttPre;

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
	/// 所有的icon按钮
	/// </summary>
	protected List<MainUIBattleIconsListBtt> allBtts;

	/// <summary>
	/// The rt.
	/// </summary>
	protected RectTransform _rt;

	/// <summary>
	/// The _super player.
	/// </summary>
	private bool _superPlayer = false;

	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		// allBtts exists only after Init, so Init must run before the first Show whenever the
		// status has not changed.
		if (_superPlayer != UITools.IsSuperPlayer ()) 
		{
			MainUIBattleNetPanel.RefreshIcons ();
			Init ();
		}

		// Cleared first so that, when no sprite name matches, no button stays current; when
		// several match, the last one wins.
		MainUIBattleIconsListBtt.currentBtt = null;
		gameObject.SetActive (true);

		for (int i = 0; i < allBtts.Count; i++) 
		{
			if (allBtts [i].icon.sprite.name == MainUIBattleNetPanel.instance.evbetoEntity.icon) 
			{
				allBtts [i].SelectShow (true);
				MainUIBattleIconsListBtt.currentBtt = allBtts [i];
			}
			else 
			{
				allBtts [i].SelectShow (false);
			}
		}
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		if (allBtts != null) 
		{
			for (int i = 0; i < allBtts.Count; i++) 
			{
				if (allBtts [i] != null) 
				{
					Destroy (allBtts [i].gameObject);
				}
			}
		}

		_superPlayer = UITools.IsSuperPlayer ();
		allBtts = new List<MainUIBattleIconsListBtt> ();
		_rt = GetComponent<RectTransform> ();
		Sprite[] allIcons = MainUIBattleNetPanel.allIcons;
		int count = 0;

		for (int i = 0; i < allIcons.Length; i++) 
		{
			MainUIBattleIconsListBtt newBtt = Instantiate<MainUIBattleIconsListBtt> (iconBttPre);
			newBtt.SetHero (allIcons [i]);
			newBtt.transform.SetParent (transform);
			RectTransform rt = newBtt.GetComponent<RectTransform> ();
			Vector2 anchoredPosition = Vector2.zero;
			int row, col;

			if (alignType == AlignType.VERTICAL) 
			{
				row = i / countPerRow;
				col = i % countPerRow;
				anchoredPosition = new Vector2 (col * offset.x + frontMagin.x, -row * offset.y - frontMagin.y);
			}
			else 
			{
				// Horizontal order fills columns top to bottom: index 3 at 2 per column is column
				// 1, row 1.
				col = i / countPerCol;
				row = i % countPerCol;
				anchoredPosition = new Vector2 (col * offset.x + frontMagin.x, -row * offset.y - frontMagin.y);
			}

			rt.anchoredPosition = anchoredPosition;
			rt.transform.localScale = Vector3.one;
			allBtts.Add (newBtt);
			count++;
		}

		Vector2 sizeDelta = Vector2.zero;
		
		if (alignType == AlignType.VERTICAL) 
		{
			int row = 0;

			if (count % countPerRow == 0) 
			{
				row = count / countPerRow;
			} 
			else 
			{
				row = Mathf.CeilToInt(count / countPerRow) + 1;
			}

			float desHeight = row * offset.y + endSpace;
			sizeDelta = new Vector2 (_rt.sizeDelta.x, desHeight);
		} 
		else 
		{
			int col = 0;
			
			// Columns use the same ceiling division: 7 icons at 2 per column give 3 + 1 = 4
			// columns and a width of 4 * 110 + 10 = 450.
			if (count % countPerCol == 0) 
			{
				col = count / countPerCol;
			} 
			else 
			{
				col = Mathf.CeilToInt(count / countPerCol) + 1;
			}
			
			float desWidth = col * offset.x + endSpace;
			sizeDelta = new Vector2 (desWidth, _rt.sizeDelta.y);
		}

		_rt.sizeDelta = sizeDelta;
	}
}
