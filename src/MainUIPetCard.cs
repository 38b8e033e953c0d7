/*
 * Shows one pet as a selectable card. On enable it spawns a display copy of the pet prefab,
 * unlocks the pet in the archive if its condition is met, and shows the lock and current-pet
 * state. All cards share one static card reference so only one is highlighted, and the chosen pet
 * name is stored in the archive's otherData.currentPet. RandPlayAni, called from the card's show
 * button, plays a random animation on the spawned copy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainUIPetCard : MonoBehaviour {
	public ABasePet petPre;
	public string needLevelName;
	public long needBuyDiamond;
	public GameObject lightCardBorder;
	public Transform petShowPos;
	public GameObject lockIcon;
	public Text bttLabel;

	public float petShowPosZ = -85;
	public string currentPetLabelTipKey = "pet.currentPetLabelTipKey";
	public string noCurrentPetLabelTipKey = "pet.noCurrentPetLabelTipKey";

	ABasePet _pet;
	bool _locked;
	
	static MainUIPetCard _currentCard;

	void OnEnable(){
		// A new copy is made on each enable and destroyed in OnDisable. It is placed at the card's
		// position at petShowPosZ depth and doubled in scale, and its AI and depth sync are
		// switched off so it stays in place.
		_pet = Instantiate<ABasePet>(petPre);
		Vector3 petShowPosition = petShowPos.position;
		petShowPosition.z = petShowPosZ;
		_pet.transform.position = petShowPosition;
		_pet.transform.localScale = Vector3.one*2;
		_pet.GetComponent<PetAI>().enabled = false;
		MiniDepthSynchronizer depth = _pet.GetComponent<MiniDepthSynchronizer>();
		depth.enabled = false;
		
		if(!GameManager.archive.pets.Contains(petPre.petName)){
			// A non-blank level name makes finishing that map the unlock rule. Otherwise total
			// bought diamonds are compared with needBuyDiamond; for example, 300 bought against a
			// need of 500 keeps the pet locked.
			if(needLevelName != null && needLevelName.Trim() != string.Empty){
				if(GameManager.archive.HasFinishedMap(needLevelName)){
					GameManager.archive.pets.Add(petPre.petName);
				}
			}else{
				if(GameManager.archive.totalBuyDiamond >= needBuyDiamond){
					GameManager.archive.pets.Add(petPre.petName);
				}
			}
		}
		
		
		if(GameManager.archive.pets.Contains(petPre.petName)){
			_locked = false;
			lockIcon.SetActive(false);
			bttLabel.gameObject.SetActive(true);
			if(GameManager.archive.otherData.currentPet == petPre.petName){
				Select();
			}else{
				bttLabel.text = LanguageUtil.GetUIValue(noCurrentPetLabelTipKey);
				lightCardBorder.SetActive(false);
			}
		}else{
			_locked = true;
			lockIcon.SetActive(true);
			bttLabel.gameObject.SetActive(false);
			lightCardBorder.SetActive(false);
		}
	}
	void OnDisable(){
		try{
			_currentCard = null;
			Destroy(_pet.gameObject);
		}catch{}
	}
	public void Select(){
		if(!_locked){
			// Clicking the current card toggles it off and clears the current pet in the archive.
			if(_currentCard == this){
				ShowSelect(false);
				_currentCard = null;
				GameManager.archive.otherData.currentPet = null;
			}else{
				if(_currentCard != null){
					_currentCard.ShowSelect(false);
				}
				_currentCard = this;
				ShowSelect(true);
				GameManager.archive.otherData.currentPet = petPre.petName;
			}
		}
	}
	public void ShowSelect(bool value){
		lightCardBorder.SetActive(value);
		if(value){
			bttLabel.text = LanguageUtil.GetUIValue(currentPetLabelTipKey);
		}else{
			bttLabel.text = LanguageUtil.GetUIValue(noCurrentPetLabelTipKey);
		}
	}

	public void RandPlayAni(){
		// Integer Random.Range excludes the upper bound, so i is 0 or 1 with even odds.
		int i = Random.Range(0,2);
		switch(i){
			case 0:{
				StopCoroutine("RunIEnumerator");
				StartCoroutine("RunIEnumerator");
				break;
			}
			case 1:{
				StopCoroutine("RunIEnumerator");
				_pet.Skill();
				break;
			}
		}
	}
	/// <summary>
	/// Plays the run animation for one second, then idles. Case 1 stops this coroutine first, so
	/// the pending Idle call does not follow the skill.
	/// </summary>
	IEnumerator RunIEnumerator(){
		_pet.PlayRun();
		yield return new WaitForSeconds(1);
		_pet.Idle();
	}
}
