/*
 * Rebuilds the battle record list: destroys the previous rows, creates one row per non-null battle
 * stacked downward with a left inset, and resizes the content rect to the row count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIBattleRecordList : MonoBehaviour
{
	public RectTransform rt;
	public MainUIBattleRecord recordPre;
	List<EvbetoBattleEntity> _allBattles;
	List<MainUIBattleRecord> _allRecords = new List<MainUIBattleRecord>();
	public float heightPerRow = 30f;
	public float topPadding = 10f;
	public float leftPadding = 10f;
	public float bottomPadding = 20f;

	public void Init(List<EvbetoBattleEntity> battles)
	{

		_allBattles = battles;
		for(int i=0;i < _allRecords.Count;i++)
		{
			if(_allRecords[i] != null)
			{
				GameObject.Destroy(_allRecords[i].gameObject);
			}
		}
		_allRecords.Clear();
		if (_allBattles != null) 
		{
			for(int i=0;i < _allBattles.Count;i++)
			{
				if(_allBattles[i] != null)
				{
					MainUIBattleRecord r = GameObject.Instantiate(recordPre);
					r.transform.SetParent(transform);
					// Position counts the rows already added, so null battles leave no gap; with
					// the defaults the second row is at x 10, y -40.
					float yPos = _allRecords.Count * heightPerRow + topPadding;
					r.transform.localPosition = new Vector3(leftPadding,-yPos,0f);
					r.transform.localScale = Vector3.one;
					r.SetBattleEntity(_allBattles[i]);
					_allRecords.Add(r);
				}
			}
		}
		// Three rows give 3*30+10+20 = 120; an empty or null list gives 30.
		float newHeight = _allRecords.Count * heightPerRow + topPadding + bottomPadding;
		Vector2 size = rt.sizeDelta;
		size.y = newHeight;
		rt.sizeDelta = size;
	}

	public List<EvbetoBattleEntity> allBattles
	{
		get{return _allBattles;}
	}
}
