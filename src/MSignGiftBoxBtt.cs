/*
 * Drives one cumulative sign-in gift box. The box unlocks once the number of signed days in the
 * cycle reaches dayCount, and it stays claimable until MSignManager marks its gifIndex as claimed.
 * Clicking it opens the shared reward panel with a tip, or with no tip when the box can be
 * claimed. The panel's confirm button then calls back into OnSureGetGift, which pays out the gifts
 * and records the claim. The box listens to MSignManager's refresh event so its frames update
 * after signs and claims.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MSignGiftBoxBtt:MonoBehaviour,IPointerClickHandler {

	public string noGetTipBttKey="msign.giftbtt.noget";
	public string hasGetTipKey="msign.giftbtt.hasget";
	public string noGetTipLabelKey="msign.giftbtt.nogetTip";
	public string dayParam="${day}";
	/// <summary>
	/// Number of signed days needed to unlock the box; it is also substituted for dayParam in the
	/// tip texts.
	/// </summary>
	public int dayCount;
	public string bagIsFullTipKey="msign.gift.bagIsFull";
	public string successGetRewardTipKey="msign.success.getReward";
	/// <summary>
	/// Slot in the saved claim array, which Init sizes to five entries, so values run from 0 to 4.
	/// </summary>
	public int gifIndex;

	public GameObject frame;
	public GameObject rim;
	public GameObject lightFrame;
	public Text text;

	public SoundData sound;
	public List<GiftEntity> gifts=new List<GiftEntity>();

	/// <summary>
	/// There are three states: claimed hides all frames, unlocked and unclaimed shows frame and
	/// rim, and locked shows only the frame. Both unclaimed states use the same day-count label.
	/// </summary>
	void Start(){
		if(MSignManager.instance.GetTotalSignDays()>=dayCount){
			if(MSignManager.instance.HasGetReward(gifIndex)){
				frame.SetActive(false);
				rim.SetActive(false);
				lightFrame.SetActive(false);
				text.text=LanguageUtil.GetUIValue(hasGetTipKey);
			}else{
				frame.SetActive(true);
				rim.SetActive(true);
				lightFrame.SetActive(false);
				string str=LanguageUtil.GetUIValue(noGetTipBttKey);
				str=str.Replace(dayParam,dayCount+"");
				text.text=str;
			}
		}else{
			lightFrame.SetActive(false);
			rim.SetActive(false);
			frame.SetActive(true);
			string str=LanguageUtil.GetUIValue(noGetTipBttKey);
			str=str.Replace(dayParam,dayCount+"");
			text.text=str;
		}
		// Subscribing here keeps the visuals current when signs or claims happen while this box
		// exists.
		MSignManager.instance.OnRefreshEvent+=OnRefresh;
	}
	public void OnPointerClick(PointerEventData eventData){
		GlobalSoundManager.instance.PlaySound(sound);
		// Stays null for an unlocked, unclaimed box, which makes the reward panel show its confirm
		// button instead of a tip.
		string tip=null;
		if(MSignManager.instance.GetTotalSignDays()>=dayCount){
			if(MSignManager.instance.HasGetReward(gifIndex)){
				tip=LanguageUtil.GetUIValue(hasGetTipKey);
			}
		}else{
			tip=LanguageUtil.GetUIValue(noGetTipLabelKey);
			tip=tip.Replace(dayParam,dayCount+"");
		}
		MSignManager.instance.rewardPanel.ShowGift(this,tip);
		ShowLightFrame(true);
	}
	public void OnSureGetGift(){
		if(MSignManager.instance.HasGetReward(gifIndex)){
			return;
		}
		//计算所需的空格数
		int ncount=0;
		for(int i=0;i<gifts.Count;i++){
			if(gifts[i].gift.giftType==GiftType.Item){
				ncount++;
			}
		}
		// Space for all item gifts is checked at once before anything is granted. A box with two
		// item gifts and one diamond gift needs two free slots, and a bag without them grants
		// nothing and leaves the box unclaimed.
		if(GameManager.archive.bag.HasSpace(ncount)){
			for(int i=0;i<gifts.Count;i++){
				switch(gifts[i].gift.giftType){
				case GiftType.Diamond:
					GameManager.archive.AddDiamond(gifts[i].count);
					break;
				case GiftType.MagicCoin:
					GameManager.archive.AddPowerBean(gifts[i].count);
					break;
				case GiftType.PhyPower:
					GameManager.archive.AddPhyPower(gifts[i].count);
					break;
				case GiftType.Item:
					// Equipment is built from the prefab itself; other items are built by name,
					// with the gift's count as their stack size.
					if(gifts[i].gift.itemPre.IsEquipment){
						ItemEntity itemTmp=new ItemEntity(gifts[i].gift.itemPre);
						GameManager.archive.bag.AddItem(itemTmp);
					}else{
						ItemEntity itemTmp=new ItemEntity();
						itemTmp.itemName=gifts[i].gift.itemPre.itemName;
						itemTmp.SetCount(gifts[i].count);
						GameManager.archive.bag.AddItem(itemTmp);
					}
					break;
				case GiftType.Gold:
					// Gold counts are in units of ten thousand, so a count of 5 adds 50000,
					// matching the "5W" label the reward panel shows.
					GameManager.archive.AddGold(gifts[i].count*10000);
					break;
				}
			}
			// The claim is marked only after the gifts are granted; marking it fires the refresh
			// event, which hides this box's frames.
			MSignManager.instance.GetReward(gifIndex);

			string tip=LanguageUtil.GetUIValue(successGetRewardTipKey);
			FrameTip.instance.ShowMsg(tip,FrameTipIcon.Happy);
		}else{
			string fullTip=LanguageUtil.GetUIValue(bagIsFullTipKey);
			FrameTip.instance.ShowMsg(fullTip,FrameTipIcon.Sad);
		}
	}
	/// <summary>
	/// Only the unlocked cases change anything here; a box that is still locked keeps the state
	/// Start gave it.
	/// </summary>
	private void OnRefresh(){
		if(MSignManager.instance.GetTotalSignDays()>=dayCount){
			if(MSignManager.instance.HasGetReward(gifIndex)){
				frame.SetActive(false);
				rim.SetActive(false);
				text.text=LanguageUtil.GetUIValue(hasGetTipKey);
			}else{
				frame.SetActive(true);
				rim.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Called with true on click and with false when the reward panel hides.
	/// </summary>
	public void ShowLightFrame(bool value){
		lightFrame.SetActive(value);

	}
}
[System.Serializable]
public class GiftEntity{
	public int count;
	public MSignGiftItemBtt gift;
}
public enum GiftType{
	Diamond,//钻石
	MagicCoin,//魔豆
	PhyPower,//体力
	Item,//物品
	Gold//元宝
}
