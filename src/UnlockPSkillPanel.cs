/*
 * Same timed show and hide as the hero unlock panel, used for the unlocked player skill. Its
 * AfterHide opens the skull panel on a first clear whose mapData has a skull, and VictoryPanel
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockPSkillPanel : MonoBehaviour {

    /* 显示时的音效 */
    public SoundData showSound;
    /* 隐藏时的音效 */
    public SoundData hideSound;

    public Image icon;
    public Text skillName;

    private Animator ani;
    public string aniParam = "show";

    public float showTime = 1;
    public float hideTime = 0.5f;

    void Awake() {
        ani = GetComponent<Animator>();

        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);

        Render();

        ani.SetBool(aniParam, true);
        Invoke("Hide", showTime);

        GlobalSoundManager.instance.PlaySound(showSound);
    }

    private void Render() {
        // If the skill is missing, the icon and name stay unchanged.
        if(FBattleManager.instance.mapData != null && FBattleManager.instance.mapData.unlockPSkill != null) {
            ABasePlayerSkill skill = PlayerSkillResourceManager.GetSkill(FBattleManager.instance.mapData.unlockPSkill);
            if(skill != null) {
                icon.sprite = skill.icon;
                skillName.text = FBattleManager.instance.mapData.unlockPSkill;
            }
        }
    }

    private void Hide() {
        ani.SetBool(aniParam, false);
        Invoke("AfterHide", hideTime);

        GlobalSoundManager.instance.PlaySound(hideSound);
    }

    private void AfterHide() {
        /* 如果通关了来判断 */
        if(FBattleManager.instance.mapData != null && FBattleManager.instance.mapData.firstFinish && 
                FBattleManager.instance.mapData.noSkull == false) {
            FUIRoot.instance.ShowUnLockSkullPanel();
        } else {
            VictoryPanel.instance.Show();
        }
    }
}
