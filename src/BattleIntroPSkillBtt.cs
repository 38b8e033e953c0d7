/*
 * A skill button in the tutorial skill bar. Each frame it shows the skill's remaining cooldown, as
 * a radial mask and a whole-second countdown. A click either activates the skill at once or
 * toggles this button as the list's current selection. The manager reads that selection to cast
 * skills that need a point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class BattleIntroPSkillBtt : MonoBehaviour, IPointerClickHandler {
	public SoundData clickSound;
	public Image icon;
	public GameObject lightBorder;
	public Image mask;
	public Text cdText;
	[HideInInspector]
	public BattleIntroPSkillList skillList;
	

	private ABasePlayerSkill _pSkill;
    public Action<BattleIntroPSkillBtt> OnClickEvent;

	public ABasePlayerSkill pSkill{
		get{ return _pSkill;}
		set{ _pSkill=value; }
	}
	
	void Update(){
		if( pSkill != null ){
			float cdLeft = pSkill.LeftCd();
			if( pSkill.CD()!=0 ){
				// Fill is the share of cooldown left, such as 2.5 of 10 seconds giving 0.25. A
				// zero CD falls through to 0 to avoid dividing by zero.
				mask.fillAmount = cdLeft/pSkill.CD();
			}else{
				mask.fillAmount = 0;
			}
            if (cdLeft != 0)
            {
                // The cast truncates, so 2.5 seconds left shows "2", and anything under one second
                // but above zero shows "0".
                cdText.text = (int)cdLeft + "";
                cdText.gameObject.SetActive(true);
            }
            else
            {
                cdText.gameObject.SetActive(false);
                cdText.text = string.Empty;
            }
		}
	}
	
	public void OnPointerClick(PointerEventData eventData) {
		BttUp(true);
        if (OnClickEvent != null) OnClickEvent(this);
	}

	public void SetPSkill(ABasePlayerSkill newPSkill){
		pSkill = newPSkill;
        // A null skill hides the whole button, which is how Render hides slots beyond the skill
        // count.
        if (pSkill == null)
        { 
            gameObject.SetActive(false);
            cdText.gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            cdText.gameObject.SetActive(true);
            icon.sprite = pSkill.icon;
        }
	}
	
	public void BttUp( bool playSound ){
	    
		// Skills needing neither a point nor a target fire immediately. The others only become the
		// selection, and a second click on the selected button clears it.
		if( !pSkill.needPoint && !pSkill.needTarget ){
			pSkill.Active();
		}else{
			if( skillList.currentPSkillBtt != this ){
				if( pSkill != null ){
					skillList.currentPSkillBtt = this;
				}
			}else{
				skillList.currentPSkillBtt = null;
			}
		}
		if( playSound)
			GlobalSoundManager.instance.PlaySound(clickSound);
	}
	
	public void Select(){
		lightBorder.SetActive(true);
	}
	
	public void CancelSelect(){
		lightBorder.SetActive(false);
	}
}
