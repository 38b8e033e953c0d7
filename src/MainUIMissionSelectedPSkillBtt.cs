/*
 * One slot in the row of selected mission skills; it shows the icon of a learned skill or hides
 * it, and forwards clicks to MainUIMissionPSkillPanel for deselection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIMissionSelectedPSkillBtt : MonoBehaviour, IPointerClickHandler
{
    private PlayerSkillEntity _pskillEntity;

    public Image icon;

    public SoundData clickSound;
    public SoundData noClickSound;
    #region 公共方法
    public PlayerSkillEntity pskill
    {
        get { return _pskillEntity; }
    }

    public void SetPSkill(PlayerSkillEntity newPSkill)
    {
        _pskillEntity = newPSkill;
        // Only skills above level 0 fill the slot. Each call plays a sound, so every Render of the
        // selected list plays one per slot: the click sound for a filled slot and the refusal
        // sound for an empty one.
        if(_pskillEntity!=null && _pskillEntity.level>0){
			GlobalSoundManager.instance.PlaySound(clickSound);
			icon.gameObject.SetActive(true);
			ABasePlayerSkill abps = PlayerSkillResourceManager.GetSkill(_pskillEntity.skillName);
	        icon.sprite = abps.icon;
		}else{
			GlobalSoundManager.instance.PlaySound(noClickSound);
			icon.gameObject.SetActive(false);
		}
    }

    #endregion

    #region 选中事件

    public void OnPointerClick(PointerEventData eventData)
    {
        MainUIMissionPSkillPanel.instance.OnSelectedPSkillBttClick(this);
    }
    #endregion
}
