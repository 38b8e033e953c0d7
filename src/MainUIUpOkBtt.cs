/*
 * Upgrade button: a click runs one UpStar, and holding it longer than one second repeats UpStar
 * every tenth of a second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIUpOkBtt : MonoBehaviour , IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {

	
	public MainUIUpStarPanel upPanel;
	float downTime;
	float lastUpTime;
	bool down;
	public void OnPointerClick(PointerEventData eventData)
	{
		upPanel.UpStar();
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		down=true;
		downTime = Time.time;
	} 
	
	public void OnPointerUp(PointerEventData eventData)
	{
		down=false;
	}
	
	void Update()
	{
		if(down && downTime+1<Time.time && lastUpTime+.1f<Time.time)
		{
			lastUpTime = Time.time;
			// Auto-repeat runs only while a Star item sits on equipment below five stars, so gems
			// and posies are never repeated.
			if(upPanel.upStarItemBtt.item!=null && upPanel.upEquipmentItemBtt.item!=null && upPanel.upStarItemBtt.item.type == ItemType.Star&& upPanel.upEquipmentItemBtt.item.itemPre.IsEquipment && upPanel.upEquipmentItemBtt.item.starCount<5 )
			{
				upPanel.UpStar();
			}
		}
	}
}
