/*
 * Holds the item data a dropped item displays, set through Set; GetItemColor returns green
 * whatever the data.
 */
using UnityEngine;
public class NDropShowItem : MonoBehaviour {

	private int num;
	public int IntValue
	{ 
		get { return num; } 
		private set {
			
			Debug.Log("xx:"+value);
			num = value; 
		}
	}
	public SpriteRenderer iconRender;
	NABaseItemData _itemData;

	public NABaseItemData itemData
	{
		get
		{
			return _itemData;
		}
	}

	public void Set(NABaseItemData itemData)
	{
		this._itemData = itemData;
	}

	public Color GetItemColor()
	{
		return Color.green;
	}

}
