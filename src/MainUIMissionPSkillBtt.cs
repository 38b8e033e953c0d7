/*
 * A button in the mission skill grid that shows one skill entity, or an empty slot when given
 * null. A click on a locked skill opens the buy panel and reloads the entity when the purchase
 * finishes. A click on a learned skill highlights it and hands the button to
 * MainUIMissionPSkillPanel, which toggles it in the archive's lastPSkills. Anything else only
 * plays the refusal sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIMissionPSkillBtt : MonoBehaviour,IPointerClickHandler
{
    private PlayerSkillEntity _pskillEntity;

    public SoundData clickSound;
    public SoundData noClickSound;
    public GameObject lightBorder;
    public Image icon;
    public Image noneIcon;
    public GameObject lockedIcon;
    public Color lockedColor;

    public void OnPointerClick(PointerEventData eventData)
    {
        if(_pskillEntity!=null && _pskillEntity.locked){
			//可以购买
			GlobalSoundManager.instance.PlaySound(clickSound);
			// The callback receives the bought skill's name and rebinds the button to the
			// archive's entity for it, so the lock display is redrawn.
			MainUIBuyPskillPanel.instance.BuyPSkill(_pskillEntity.skillName, OnFinishBuyPSkill);
		}else if (_pskillEntity != null && _pskillEntity.level > 0)
		{
			GlobalSoundManager.instance.PlaySound(clickSound);
			// The panel may turn the border off again if this skill was already selected.
			SelectShow(true);
			MainUIMissionPSkillPanel.instance.OnPSkillBttClick(this);
		}
		else
		{
			//没有等级为0的skill
			GlobalSoundManager.instance.PlaySound(noClickSound);
		}


	}

	private void OnFinishBuyPSkill(string pskillName)
	{
        SetPSkill(GameManager.archive.GetPskill(pskillName));
	}

    #region 公共方法
    public void SetPSkill(PlayerSkillEntity newPSkill)
    {
        _pskillEntity = newPSkill;
        if (_pskillEntity != null)
        {
            // The skill definition is looked up by name for its icon sprite.
            ABasePlayerSkill abps = PlayerSkillResourceManager.GetSkill(_pskillEntity.skillName);

            icon.gameObject.SetActive(true);
            icon.sprite = abps.icon;
            noneIcon.gameObject.SetActive(false);


            if(_pskillEntity.locked){
				lockedIcon.SetActive(true);
			}else{
				lockedIcon.SetActive(false);
				// The border reflects selection stored in lastPSkills, so a rebuilt grid shows the
				// same selections; level 0 skills are never shown as selected.
				if(_pskillEntity.level >0 && GameManager.archive.lastPSkills.Contains(newPSkill.skillName ))
		        {
			        //当前显示的技能与哪个技能已经被选中
			        SelectShow(true);
		        }else{
			        SelectShow(false);
		        }
		        //置灰显示，如果没有学会
		        if(_pskillEntity.level==0){
			        // Unlocked but unlearned skills, at level 0, are drawn tinted with
			        // lockedColor.
			        icon.color = lockedColor;
		        }else{
			        icon.color = Color.white;
		        }
			}

        }
        else
        {
			lockedIcon.SetActive(false);
            noneIcon.gameObject.SetActive(true);
            icon.gameObject.SetActive(false);
            SelectShow(false);
        }

    }

    public PlayerSkillEntity pskill
    {
        get { return _pskillEntity; }
    }

    public void SelectShow(bool show){
		lightBorder.SetActive(show);
    }
    #endregion



}
