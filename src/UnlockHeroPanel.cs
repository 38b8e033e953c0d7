/*
 * Announces a hero unlocked by a first clear. Show fills the icon, name and starting level from
 * mapData, plays the in animation and schedules Hide after showTime. AfterHide runs hideTime later
 * and continues Win's chain: the player-skill panel if that skill exists, then the skull panel if
 * the normal wave has a skull, otherwise VictoryPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockHeroPanel : MonoBehaviour {

    /* 显示时的音效 */
    public SoundData showSound;
    /* 隐藏时的音效 */
    public SoundData hideSound;

    public Image icon;
    public Text heroName;
    public Text level;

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
        // If the hero cannot be found, the fields keep their previous contents.
        if(FBattleManager.instance.mapData != null && FBattleManager.instance.mapData.unLockHero != null) {
            BaseCharactor cha = HeroResourceManager.GetHero(FBattleManager.instance.mapData.unLockHero);
            if(cha != null) {
                icon.sprite = cha.icon;
                heroName.text = FBattleManager.instance.mapData.unLockHero;
                level.text = FBattleManager.instance.mapData.unLockInitLevel + "";
            }
        }
    }

    private void Hide() {
        ani.SetBool(aniParam, false);
        Invoke("AfterHide", hideTime);

        GlobalSoundManager.instance.PlaySound(hideSound);
    }

    private void AfterHide() {

        if(FBattleManager.instance.mapData != null && FBattleManager.instance.mapData.firstFinish) {
            if(PlayerSkillResourceManager.GetSkill(FBattleManager.instance.mapData.unlockPSkill) != null) {
                FUIRoot.instance.ShowUnLockPSkillPanel();
            } else if(FBattleManager.instance.waveManager.normalMapWave.noSkull == false) {
                FUIRoot.instance.unlockSkullPanel.Show();
            } else {
                VictoryPanel.instance.Show();
            }
        } else {
            VictoryPanel.instance.Show();
        }
    }
}
