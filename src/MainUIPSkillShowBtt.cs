/*
 * Drives one player-skill slot button. SetSkill fills the slot's icon, tip and lock badges from a
 * PlayerSkillEntity, a click selects the slot, and Buy opens the purchase panel for a locked
 * skill. Every instance shares a static reference to the last selected button, so selecting one
 * clears the highlight on the previous one. Selecting also pushes the entity into
 * MainUIPSkillPanel.instance.currentPSkill and clears the skill's pending tip in the archive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class MainUIPSkillShowBtt : MonoBehaviour, IPointerClickHandler {
	public GameObject lightBorder;
	public Image icon;
	public Image noneIcon;
	public Image tip;
	public GameObject lockedIcon;
	
	public SoundData clickSound;
	public SoundData noClickSound;

	private PlayerSkillEntity _pSkillEntity;
	/// <summary>
	/// Shared by all slot buttons; Select reads it to remove the highlight from the previously
	/// chosen slot.
	/// </summary>
	static MainUIPSkillShowBtt _currentBtt;

	void OnEnable(){
		// Only hides the lock badge here; SetSkill is what shows it.
		if(_pSkillEntity != null && !_pSkillEntity.locked ){
			lockedIcon.SetActive(false);
		}
	}
	public void OnPointerClick(PointerEventData eventData){
		Select();
	}
	public void Buy(){
		if(_pSkillEntity != null && _pSkillEntity.locked ){
			MainUIBuyPskillPanel.instance.BuyPSkill(_pSkillEntity.skillName,OnFinishBuyPSkill);
		}
	}
	/// <summary>
	/// Reloads the entity from the archive by name so the slot shows its state after the purchase,
	/// then selects it.
	/// </summary>
	void OnFinishBuyPSkill( string pskillName ){
		SetSkill(GameManager.archive.GetPskill(pskillName));
		Select();
	}
	public void Select(){
		if(_pSkillEntity != null ){
		  	GlobalSoundManager.instance.PlaySound(clickSound);
			if(_currentBtt != null && _currentBtt != this){
				_currentBtt.SelectShow(false);
			}
			SelectShow(true);
			_currentBtt = this;
			// A visible tip means the skill is still in the archive's tip list. The first
			// selection removes it there as well, so a later SetSkill leaves the tip hidden.
			if(tip.gameObject.activeSelf){
				tip.gameObject.SetActive(false);
				GameManager.archive.tip.RemovePSkill(_pSkillEntity.skillName);
			}

			MainUIPSkillPanel.instance.currentPSkill = _pSkillEntity;
		}else{
			GlobalSoundManager.instance.PlaySound(noClickSound);
		}
	}
	public void SelectShow(bool show){
		lightBorder.SetActive(show);
	}
	public void SetSkill(PlayerSkillEntity newSkill){
		_pSkillEntity = newSkill;
		if(_pSkillEntity != null ){
			// If no resource is found for the skill name, the slot becomes empty: the entity
			// itself is set to null, so later clicks play noClickSound.
			ABasePlayerSkill pSkill = PlayerSkillResourceManager.GetSkill(newSkill.skillName);
			if(pSkill != null ){
				icon.gameObject.SetActive(true);
				noneIcon.gameObject.SetActive(false);
				icon.sprite = pSkill.icon;
				if(GameManager.archive.tip.pSkills.Contains(_pSkillEntity.skillName)){
					tip.gameObject.SetActive(true);	
				}else{
					tip.gameObject.SetActive(false);
				}
				if(_pSkillEntity.locked){
					lockedIcon.SetActive(true);
				}else{
					lockedIcon.SetActive(false);
				}
			}else{
				_pSkillEntity = null;
				noneIcon.gameObject.SetActive(true);
				icon.gameObject.SetActive(false);
				tip.gameObject.SetActive(false);
				lockedIcon.SetActive(false);
			}
		}else{
			lockedIcon.SetActive(false);
			noneIcon.gameObject.SetActive(true);
			icon.gameObject.SetActive(false);
			tip.gameObject.SetActive(false);
		}
	}
	public PlayerSkillEntity skill{
		get {
			return _pSkillEntity;
		}
	}
	public static MainUIPSkillShowBtt currentBtt{
		get{
			return _currentBtt;
		}
	}
}
