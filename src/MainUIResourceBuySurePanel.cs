/*
 * Quantity confirmation panel used by the power-bean button. show sets the per-unit amount and
 * cost and resets the count to 1, and AddCount and MinusCount step it within 1 to 99. OK hands the
 * count to the stored callback when the balance covers it. Update redraws both totals every frame
 * from this state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class MainUIResourceBuySurePanel : MonoBehaviour {
	public SoundData showSound;
	public SoundData okSound;
	public SoundData cancelSound;
	public SoundData errorSound;
	public SoundData addSound;
	public SoundData minusSound;

	public Text countText;
	public Text costText;

	public GameObject pannelRoot;

	public string noDiamondTipKey = "noDiamond";
	int _maxTotalCount = 99;
	
	
	int _totalCount;
	int _countPer;
	int _costPer;

	Action<int> OnSureBuyEvent;
	
	private static MainUIResourceBuySurePanel _instance;
	public static MainUIResourceBuySurePanel instance{
		get{
			return _instance;
		}
	}
	void Awake(){
		_instance = this;
	}
	
	public void show(int countPer , int costPer, Action<int> OnSureBuy ){
		GlobalSoundManager.instance.PlaySound(showSound);
		pannelRoot.SetActive(true);
		_countPer = countPer ;
		_costPer = costPer;
		OnSureBuyEvent = OnSureBuy;
		// The count restarts at 1 on each show, so an earlier choice does not carry over.
		_totalCount = 1;
	}
	public void OK(){
		// Example: 4 units at cost 3 need 12 diamonds. With fewer, the panel stays open and shows
		// the no-diamond tip.
		if(GameManager.archive.GetDiamond() >= _totalCount*_costPer){
			GlobalSoundManager.instance.PlaySound(okSound);
			if(OnSureBuyEvent != null){
				OnSureBuyEvent(_totalCount);
			}
			pannelRoot.SetActive(false);
		}else{
			GlobalSoundManager.instance.PlaySound(errorSound);
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey));
		}
	}
	/// <summary>
	/// Disabling this component also closes the panel root.
	/// </summary>
	void OnDisable(){
		pannelRoot.SetActive(false);
	}
	public void Cancel(){
		GlobalSoundManager.instance.PlaySound(cancelSound);
		pannelRoot.SetActive(false);
	}
	public void AddCount(){
		if(_totalCount < _maxTotalCount){
			_totalCount ++;
			GlobalSoundManager.instance.PlaySound(addSound);
		}else{
			GlobalSoundManager.instance.PlaySound(errorSound);
		}
	}
	public void MinusCount(){
		if(_totalCount > 1){
			GlobalSoundManager.instance.PlaySound(minusSound);
			_totalCount--;	
		}else{
			GlobalSoundManager.instance.PlaySound(errorSound);
		}
	}
	void Update(){
		countText.text = (_totalCount*_countPer)+"";
		costText.text = (_totalCount*_costPer)+"";
	}
}
