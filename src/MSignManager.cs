/*
 * Runs a 30-day sign-in cycle backed by the saved sign data: one flag per day for signing, one
 * flag per gift box for claiming, a make-up count and the cycle start time. Show and IsSigned both
 * go through Init. Init runs once: it sizes the saved arrays, works out today's index from the
 * start time, resets the cycle when it has run out or lies in the future, and builds the 30 day
 * buttons. Signing today or making up a missed day grants that day's gift and fires OnRefreshEvent
 * so gift boxes update, while RefreshInfo rewrites the summary text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MSignManager:MonoBehaviour {
	/// <summary>
	/// Cap on make-up signs per cycle, counted through hasFixedDayCount.
	/// </summary>
	private const int MAX_FIX_Day=4;//最大补签天数
	public Text info;
	public MDayRewardPanel dRewardPanel;
	public GameObject panelRoot;
	public string infoTip="已累计签到 <color=red>${sday}</color> 天，已补签 <color=red>${fday}</color> 天";//已签到天数提示，${sday}签到天数，${fday}补签
	public string signDayParam="${sday}";
	public string fixDayParam="${fday}";
	public MSignFixPanel fixPanel;
	public MSignRewardPanel rewardPanel;
	[Header("天签到奖励")]
	public GiftEntity[] dayGifts=new GiftEntity[30];
	/// <summary>
	/// Zero-based index of today within the cycle; it holds a meaningful value only after Init has
	/// run.
	/// </summary>
	public int _signIndex;
	public int coutPerRow=10;
	public GameObject dayBttRoot;
	public MSignDayBtt dayBttPre;
	public Vector2 topPadding;
	public Vector2 dayBttSize;
	public int fixDiamondPerDay=200;
	public string noDayFixTipKey="msign.noFixSign";
	public string noDiamondTipKey="noDiamond";
	public string bagIsFullTipKey="msign.gift.bagIsFull";
	/// <summary>
	/// Raised after each sign, make-up sign or claim; gift boxes subscribe to it to redraw.
	/// </summary>
	public System.Action OnRefreshEvent;

	private bool _hasInit=false;
	private List<MSignDayBtt> dayBtts;
	private static MSignManager _instance;
	public static MSignManager instance{get{return _instance;}}
	public bool isShow{get{return panelRoot.activeSelf;}}
	void Awake(){
		// Set on Awake so other components can reach the manager through instance; a later manager
		// replaces an earlier one.
		_instance=this;
	}
	public void Show(){
		Init();
		panelRoot.SetActive(true);
	}
	public void Hide(){
		panelRoot.SetActive(false);
		MSignTopUIBtt.instance.HideLightBorder();
	}
	private void RefreshInfo(){
		string tip=infoTip.Replace(signDayParam,GetTotalSignDays()+"");
		tip=tip.Replace(fixDayParam,GameManager.archive.otherData.signData.hasFixedDayCount+"");
		info.text=tip;
	}
	/// <summary>
	/// Guarded by _hasInit, so today's index and the day buttons are computed only on the first
	/// call.
	/// </summary>
	void Init(){
		if(_hasInit){
			return;
		}
		_hasInit=true;
		//初始化状态
		if(GameManager.archive.otherData.signData.monthSigns==null||GameManager.archive.otherData.signData.monthSigns.Length!=30){
			GameManager.archive.otherData.signData.monthSigns=new int[30];
		}
		if(GameManager.archive.otherData.signData.mRewards==null||GameManager.archive.otherData.signData.mRewards.Length!=5){
			GameManager.archive.otherData.signData.mRewards=new int[5];
		}
		DateTime now=GlobalUtil.GetNowDateTime();
		// A missing start time makes today the first day of a new cycle.
		if(GameManager.archive.otherData.signData.mBeginTime==null){
			GameManager.archive.otherData.signData.mBeginTime=GlobalUtil.FormateDateTime(now);
		}
		//加载并计算当前的位置
		DateTime start=GlobalUtil.ParsTime(GameManager.archive.otherData.signData.mBeginTime);
		var result=now-start;
		// After 30 days or more, the new cycle starts at the last multiple of 30. For example,
		// with 47.5 days elapsed the index is 17, the start moves to 17 days ago, and all signs,
		// claims and make-up counts clear.
		if(result.TotalDays>=30){
			//重置
			_signIndex=(int)(result.TotalDays%30);
			start=now.AddDays(-_signIndex);
			GameManager.archive.otherData.signData.mBeginTime=GlobalUtil.FormateDateTime(start);
			for(int i=0;i<GameManager.archive.otherData.signData.monthSigns.Length;i++){
				GameManager.archive.otherData.signData.monthSigns[i]=0;
			}
			for(int i=0;i<GameManager.archive.otherData.signData.mRewards.Length;i++){
				GameManager.archive.otherData.signData.mRewards[i]=0;
			}
			GameManager.archive.otherData.signData.hasFixedDayCount=0;
		}else if(result.TotalDays<0){
			//重置
			_signIndex=0;
			// A start time later than now restarts the cycle from today, with all signs, claims
			// and make-up counts cleared.
			start=now;
			GameManager.archive.otherData.signData.mBeginTime=GlobalUtil.FormateDateTime(start);
			for(int i=0;i<GameManager.archive.otherData.signData.monthSigns.Length;i++){
				GameManager.archive.otherData.signData.monthSigns[i]=0;
			}
			for(int i=0;i<GameManager.archive.otherData.signData.mRewards.Length;i++){
				GameManager.archive.otherData.signData.mRewards[i]=0;
			}
			GameManager.archive.otherData.signData.hasFixedDayCount=0;
		}else{
			// Within the cycle the index is the whole number of elapsed days, so 2.9 days gives
			// index 2.
			_signIndex=(int)result.TotalDays;
		}
		//初始化天数
		dayBtts=new List<MSignDayBtt>();
		for(int i=0;i<30;i++){
			MSignDayBtt dayBtt=GameObject.Instantiate<MSignDayBtt>(dayBttPre);
			dayBtt.Show((i+1)+"",GameManager.archive.otherData.signData.monthSigns[i]==1);
			dayBtt.transform.SetParent(dayBttRoot.transform);
			dayBtt.transform.localScale=Vector3.one;
			dayBtt.index=i;
			RectTransform dayTran=dayBtt.GetComponent<RectTransform>();
			// Buttons fill rows of coutPerRow from the top left. With 10 per row, day index 23
			// lands in row 2, column 3, and y is negated so rows run downward.
			int row=i/coutPerRow;
			int col=i%coutPerRow;
			Vector2 pos=Vector2.zero;
			pos.x=col*dayBttSize.x+topPadding.x;
			pos.y=-(row*dayBttSize.y+topPadding.y);
			dayTran.anchoredPosition=pos;
			dayBtts.Add(dayBtt);
		}
		RefreshInfo();
	}
	//补签
	public void FixSign(){
		if(GetCanFixSignDays()>0){
			SureFixSign(1);//目前只能补签一次
		}else{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDayFixTipKey),FrameTipIcon.Embarrassed);
		}
	}
	//确认补签
	public void SureFixSign(int count){
		// Diamonds are checked before signing, and they are charged only for days actually
		// signed.
		int costDiamond=count*fixDiamondPerDay;
		if(costDiamond>GameManager.archive.GetDiamond()){
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey),FrameTipIcon.Sad);
			return;
		}
		int nums=0;
		// Walks the days before today from the earliest, signing unsigned ones until count are
		// done; today and later days are never made up.
		for(int i=0;i<_signIndex;i++){
			if(nums<count){
				if(GameManager.archive.otherData.signData.monthSigns[i]==0){
					Sign(i);
					// Sign leaves the flag at 0 when an item gift finds the bag full, so the loop
					// stops and that day is neither counted nor charged.
					if(GameManager.archive.otherData.signData.monthSigns[i]==0){
						break;
					}
					nums++;
				}
			}else{
				break;
			}
		}
		GameManager.archive.otherData.signData.hasFixedDayCount+=nums;
		// With count 1 and 200 per day, 200 diamonds are charged if a day was signed and none
		// otherwise.
		GameManager.archive.AddDiamond(-nums*fixDiamondPerDay);
		if(OnRefreshEvent!=null){
			OnRefreshEvent();
		}
		RefreshInfo();
	}

	//签到
	public void Sign(){
		Sign(_signIndex);
	}
	public void Sign(int index){
		// Days already signed are ignored, so repeated calls grant nothing.
		if(GameManager.archive.otherData.signData.monthSigns[index]==0){//没有签到
			GiftEntity gift=dayGifts[index];
			if(gift.gift.giftType==GiftType.Item){
				//物品要单独判断，背包无法容纳的情况下
				if(GameManager.archive.bag.IsFull()){
					string fullTip=LanguageUtil.GetUIValue(bagIsFullTipKey);
					FrameTip.instance.ShowMsg(fullTip,FrameTipIcon.Sad);
					return;
				}
			}

			// The flag is set before the gift is granted and before the refresh, so listeners and
			// the info text see the new total.
			GameManager.archive.otherData.signData.monthSigns[index]=1;
			dayBtts[index].Show((index+1)+"",true);
			if(OnRefreshEvent!=null){
				OnRefreshEvent();
			}
			RefreshInfo();
			//领取奖励
			switch(gift.gift.giftType){
			case GiftType.Gold:
				GameManager.archive.AddGold(gift.count*10000);//1代表1万
				break;
			case GiftType.Diamond:
				GameManager.archive.AddDiamond(gift.count);
				break;
			case GiftType.PhyPower:
				GameManager.archive.AddPhyPower(gift.count);
				break;
			case GiftType.MagicCoin:
				GameManager.archive.AddPowerBean(gift.count);
				break;
			case GiftType.Item:
				// Built from the prefab, given the gift's count and flagged as new.
				ItemEntity item=new ItemEntity(gift.gift.itemPre);
				item.SetCount(gift.count);
				item.newItem=true;
				GameManager.archive.bag.AddItem(item);
				break;
			}
			//每日签到说明
			ShowDayReward(index,false);
		}
	}
	//显示每日签到奖励
	public void ShowDayReward(int index,bool showTitle){
		GiftEntity giftDay=dayGifts[index];
		dRewardPanel.Show(giftDay,showTitle,index);

	}
	public bool IsSigned(int index){
		return GameManager.archive.otherData.signData.monthSigns[index]==1;
	}
	public bool IsSigned(){
		// Init runs first so that _signIndex points at today before it is read.
		Init();
		return IsSigned(_signIndex);
	}
	public bool HasGetReward(int index){
		// The index must be 0 to 4, the size Init gives the claim array.
		return GameManager.archive.otherData.signData.mRewards[index]==1;
	}
	public void GetReward(int index){
		// Setting the flag fires the refresh event, which switches the matching gift box to its
		// claimed state.
		GameManager.archive.otherData.signData.mRewards[index]=1;
		if(OnRefreshEvent!=null){
			OnRefreshEvent();
		}
	}
	//总签到天数
	public int GetTotalSignDays(){
		int nums=0;
		// Counts signed days anywhere in the cycle, make-up signs included.
		for(int i=0;i<GameManager.archive.otherData.signData.monthSigns.Length;i++){
			if(GameManager.archive.otherData.signData.monthSigns[i]==1){
				nums++;
			}
		}
		return nums;
	}
	//可补签天数
	public int GetCanFixSignDays(){
		// Example: with 1 make-up sign used, today at index 10 and 5 unsigned earlier days, the
		// cap leaves 3, so 3 is returned.
		if(GameManager.archive.otherData.signData.hasFixedDayCount>=MAX_FIX_Day){
			return 0;
		}
		int nums=0;
		for(int i=0;i<_signIndex;i++){
			if(GameManager.archive.otherData.signData.monthSigns[i]==0){
				nums++;
			}
		}
		int t=MAX_FIX_Day-GameManager.archive.otherData.signData.hasFixedDayCount;
		nums=nums>t?t:nums;
		return nums;
	}

}
