/*
 * Rebuilds the ranking list: destroys the old rows, creates one row per non-null entity stacked
 * downward, and resizes the content rect to fit.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIBattleRangeList : MonoBehaviour
{
	public RectTransform rt;
	public MainUIBattleRangeRecord recordPre;
	public float heightPerRow = 30f;
	public float topPadding = 10f;
	public float bottomPadding = 20f;
	List<MainUIBattleRangeRecord> _allRecords = new List<MainUIBattleRangeRecord>();
	public void Init(List<EvbetoEntity> godEntities)
	{
		for(int i=0;i < _allRecords.Count;i++)
		{
			if(_allRecords[i] != null)
			{
				GameObject.Destroy(_allRecords[i].gameObject);
			}
		}
		_allRecords.Clear();
		if (godEntities != null) 
		{
			for(int i=0;i < godEntities.Count;i++)
			{
				if(godEntities[i] != null)
				{
					MainUIBattleRangeRecord r = GameObject.Instantiate(recordPre);
					r.transform.SetParent(transform);
					// Uses the count of rows already placed, so null entries leave no gap; with
					// the defaults the third row sits at 2*30+10 = 70.
					float yPos = _allRecords.Count * heightPerRow + topPadding;
					r.transform.localPosition = new Vector3(0f,-yPos,0f);
					r.transform.localScale = Vector3.one;
					// The rank passed is i+1 from the source list, so it still counts skipped null
					// entries.
					r.SetEvbetoEntity(godEntities[i],i + 1);
					_allRecords.Add(r);
				}
			}
		}
		float newHeight = _allRecords.Count * heightPerRow + topPadding + bottomPadding;
		Vector2 size = rt.sizeDelta;
		size.y = newHeight;
		rt.sizeDelta = size;
	}
}
