/*
 * Builds the full achievement list once, instantiating one row per definition in CJManager's map
 * order and stacking the rows downward from the offset. It then sizes the content to fit them and
 * scrolls to the top after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class CJUIItemList : MonoBehaviour 
{
	public Vector2 offset = new Vector2(0, 20);
	public float itemHeight = 110;

	public CJUIItem cjUIItemPre;

	public UnityEngine.UI.Scrollbar scrollBar;

	private List<CJUIItem> _itemList;

	void OnEnable()
	{
		Render();
	}

	public void Render()
	{
		// Rows are built only on the first enable that finds an archive; later enables reuse them,
		// and the rows refresh themselves in their own OnEnable.
		if(_itemList == null && GameManager.archive != null)
		{
			_itemList = new List<CJUIItem>();
			int index = 0;
			foreach(KeyValuePair<string, CJItem> kvp in CJManager.instance.cjMap)
			{
				BaseCJEntity cjEntity = GameManager.archive.cj.GetCJ(kvp.Key);

				CJUIItem item = (CJUIItem)Instantiate(cjUIItemPre);
				item.SetCJEntity(cjEntity);
				item.transform.SetParent(transform);
				item.transform.localPosition = Vector3.zero;
				RectTransform rt = item.GetComponent<RectTransform>();
				// The rows go downward; for example, index 2 with offset.y 20 and itemHeight 110
				// sits at y -240.
				rt.anchoredPosition = new Vector2(offset.x, - (offset.y + index * itemHeight));
				item.transform.localScale = Vector3.one;
				
				_itemList.Add(item);
				
				index ++;
			}

			Debug.Log("总共有成就个数：" + _itemList.Count);

			RectTransform rt2 = GetComponent<RectTransform>();
			Vector2 v = rt2.sizeDelta;
			// The offset is added at the top and bottom; for example, 10 rows give a height of 40
			// + 1100 = 1140.
			v.y = offset.y * 2 + _itemList.Count * itemHeight;
			rt2.sizeDelta = v;

			// The scrollbar is set after a 0.05 second delay rather than in this call.
			Invoke("ScrollToTop", 0.05f);
		}
	}

	void ScrollToTop()
	{
		scrollBar.value = 1;
	}
}
