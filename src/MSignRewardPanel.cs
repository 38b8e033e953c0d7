/*
 * Shows the gifts of the last clicked gift box as a centered row of copies of its gift displays,
 * together with either a tip or a confirm button. Confirming calls back to that box to claim, then
 * hides the panel and clears the box's highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MSignRewardPanel:MonoBehaviour {

	public GameObject listRoot;
	public float giftItemSize;
	public GameObject okBtt;
	public Text tipText;

	private MSignGiftBoxBtt _giftBtt;
	private List<MSignGiftItemBtt> itemList=new List<MSignGiftItemBtt>();

	public void ShowGift(MSignGiftBoxBtt gifBtt,string tip){
		gameObject.SetActive(true);
		_giftBtt=gifBtt;

		// Copies left from the previous box are destroyed first, so only the current box's gifts
		// appear.
		for(int i=0;i<itemList.Count;i++){
			Destroy(itemList[i].gameObject);
		}
		itemList.Clear();

		// Centers the row on zero: three gifts at size 100 sit at -100, 0 and 100.
		float xpos=-giftItemSize*((gifBtt.gifts.Count-1f)/2f);
		for(int i=0;i<gifBtt.gifts.Count;i++){
			MSignGiftItemBtt gif=GameObject.Instantiate<MSignGiftItemBtt>(gifBtt.gifts[i].gift);
			gif.transform.SetParent(listRoot.transform);
			gif.transform.localScale=Vector3.one;
			RectTransform tran=gif.GetComponent<RectTransform>();
			Vector2 pos=Vector2.zero;
			pos.x=xpos+i*giftItemSize;
			tran.anchoredPosition=pos;
			itemList.Add(gif);
			if(gifBtt.gifts[i].gift.giftType==GiftType.Gold){
				gif.Show(gifBtt.gifts[i].count+"W");
			}else{
				gif.Show(gifBtt.gifts[i].count+"");
			}
		}
		// A null tip means the box can be claimed now, so the confirm button is shown instead.
		if(tip!=null){
			tipText.text=tip;
			tipText.gameObject.SetActive(true);
			okBtt.SetActive(false);
		}else{
			tipText.gameObject.SetActive(false);
			okBtt.SetActive(true);
		}
	}
	public void ShowTipValue(string tip){
		tipText.text=tip;
	}
	public void GetGift(){
		_giftBtt.OnSureGetGift();
		Hide();
	}
	public void Hide(){
		gameObject.SetActive(false);
		if(_giftBtt!=null){
			_giftBtt.ShowLightFrame(false);
		}
	}
}
