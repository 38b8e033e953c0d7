/*
 * Shows achievements a page at a time. Finished but unclaimed achievements come first, and the
 * rest follow in CJManager's list order. The page index lives in the archive, so it is kept
 * between openings. Opening the list jumps to the first page when any reward is waiting. Refresh
 * destroys the current rows and builds the rows of the current page. The page buttons play a
 * success sound when they move and a failed sound at either end.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaimUICJList : MonoBehaviour 
{
	public SoundData successSound;
	public SoundData failedSound;

	public Vector2 offset = new Vector2(0, 20);
	public float itemHeight = 110;
	public int pageSize = 4;
	
	public CJUIItem cjUIItemPre;

	public UnityEngine.UI.Text pageShow;

	private List<CJUIItem> _itemList = new List<CJUIItem>();
	private int _currentPageIndex;
	private List<BaseCJEntity> _allCjs = new List<BaseCJEntity>();
	void OnEnable()
	{
		// Two lists keep definition order inside each group while moving unclaimed rewards ahead.
		List<BaseCJEntity> unReceiveCjs = new List<BaseCJEntity>();
		List<BaseCJEntity> otherCjs = new List<BaseCJEntity>();


		for(int i = 0; i < CJManager.instance.cjList.Count; i ++)
		{
			BaseCJEntity cjEntity = GameManager.archive.cj.GetCJ(CJManager.instance.cjList[i].cjName);

			if(cjEntity.finish && !cjEntity.receive)
			{
				unReceiveCjs.Add(cjEntity);
			}
			else
			{
				otherCjs.Add(cjEntity);
			}
		}
		_allCjs.Clear();
		_allCjs.AddRange(unReceiveCjs);
		_allCjs.AddRange(otherCjs);
		
		if(unReceiveCjs.Count > 0)
		{
			// This jump to page 0 makes the unclaimed rewards, which are sorted first, the first
			// rows seen.
			GameManager.archive.cj.cjPageIndex = 0;
		}
		Refresh();
	}
	
	void Refresh()
	{
		_currentPageIndex = GameManager.archive.cj.cjPageIndex;
		for(int i = 0; i < _itemList.Count; i ++)
		{
			if(_itemList[i] != null)
			{
				Destroy(_itemList[i].gameObject);
			}
		}
		_itemList.Clear();

		// Rounds up so a partial last page counts; for example, 10 achievements with pageSize 4
		// give 3 pages.
		int pageCount = Mathf.CeilToInt((float)CJManager.instance.cjList.Count / pageSize);

		// Clamps a stale page index. With no achievements, pageCount is 0 and the index stays at
		// 0.
		if(_currentPageIndex >= pageCount)
		{
			_currentPageIndex = pageCount - 1;
		}
		if(_currentPageIndex < 0)
		{
			_currentPageIndex = 0;
		}
		
		// For example, on page index 2 with pageSize 4, entries 8 and 9 of 10 are shown and the
		// label reads 3 / 3.
		int beginIndex = _currentPageIndex * pageSize;
		for(int i = beginIndex; i < (beginIndex + pageSize) && i < _allCjs.Count; i ++)
		{
			BaseCJEntity cjEntity = _allCjs[i];
			
			CJUIItem item = (CJUIItem)Instantiate(cjUIItemPre);
			item.SetCJEntity(cjEntity);
			item.transform.SetParent(transform);
			item.transform.localPosition = Vector3.zero;
			RectTransform rt = item.GetComponent<RectTransform>();
			// Positions are relative to the page start, so every page begins at the top offset.
			rt.anchoredPosition = new Vector2(offset.x, - (offset.y + (i - beginIndex) * itemHeight));
			item.transform.localScale = Vector3.one;
			
			_itemList.Add(item);
		}

		pageShow.text = (_currentPageIndex + 1) + " / " + pageCount;
	}

	public void ShowLastPage ()
	{
		//向上按钮
		if(GameManager.archive.cj.cjPageIndex > 0)
		{
			GlobalSoundManager.instance.PlaySound(successSound);
			GameManager.archive.cj.cjPageIndex--;
			Refresh ();
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(failedSound);
		}
	}
	
	public void ShowNextPage ()
	{
		int pageCount = Mathf.CeilToInt((float)CJManager.instance.cjList.Count / pageSize);
		// Only the stored index is checked here; Refresh then clamps the copy it renders.
		if(GameManager.archive.cj.cjPageIndex < (pageCount - 1))
		{
			GlobalSoundManager.instance.PlaySound(successSound);
			GameManager.archive.cj.cjPageIndex++;
			Refresh ();	
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(failedSound);
		}
	}
}
