/*
 * Defeat screen. Show plays a sound at once and opens the panel after panelShowDelayTime. On
 * opening it closes the settings panel and fills up to three hero buttons with damage dealt and
 * taken. If the archive's auto-restart option is set, FUIRoot.Restart runs 2.5 seconds after
 * opening. Hide animates out and deactivates after hideTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class FailedPanel : MonoBehaviour {

    public static FailedPanel instance;

    /* 显示失败时的音效 */
    public SoundData showSound;
    /* 延迟关闭时的音效 */
    public SoundData hideSound;

    public FDetailHeroBtt[] heroBtts = new FDetailHeroBtt[3];

    [Tooltip("面板延迟显示时间")]
    public float panelShowDelayTime;

    private Animator ani;
    public string aniParam = "fail";

    public float hideTime = 0.3f;

    void Awake() {
        ani = GetComponent<Animator>();
        instance = this;
        // Starts inactive; FUIRoot reaches it through instance.
        gameObject.SetActive(false);
    }

    public void Show() {
        GlobalSoundManager.instance.PlaySound(showSound);
        Invoke("DoShow", panelShowDelayTime);
    }

    private void DoShow() {
        RenderHeroBtts();

        /* 隐藏设置界面 */
        FUIRoot.instance.HideSetPanel();

        gameObject.SetActive(true);
        ani.SetBool(aniParam, true);

        if(GameManager.archive.otherData.autoRestar) {
            Invoke("AutoRestar", 2.5f);
        }
    }

    private void AutoRestar() {
        FUIRoot.instance.Restart();
    }

    public void Hide() {
        if(gameObject.activeInHierarchy) {
            ani.SetBool(aniParam, false);
            Invoke("AfterHide", hideTime);
            GlobalSoundManager.instance.PlaySound(hideSound);
        }
    }

    private void AfterHide() {
        gameObject.SetActive(false);
    }

    private void RenderHeroBtts() {
        BattleResultData data = GameManager.instance.battleData;
        // Copies the list so filtering leaves the battle data intact; heroes not in
        // GameManager.allianceHeros are then removed.
        List<ChaBattleData> all = new List<ChaBattleData>(data.allianceBattleData.chaDataList);

        /* 这段代码是为了不能替换的英雄 */
        long hurtValue = 0;

        List<string> allHeroName = new List<string>();
        for(int i=0; i<GameManager.allianceHeros.Count; i++) {
            allHeroName.Add(GameManager.allianceHeros[i].heroName);
        }
        for(int i=all.Count-1; i>=0; i--) {
            if(!allHeroName.Contains(all[i].chaName)) {
                all.RemoveAt(i);
            }
        }

        // hurtValue becomes the largest dealt or taken damage of any kept hero and is the shared
        // scale for every button; for example, dealt 300/taken 100 and dealt 50/taken 500 give
        // 500.
        for(int i=0; i<all.Count; i++) {
            hurtValue = (long)Mathf.Max(all[i].getHurtValue, hurtValue);
            hurtValue = (long)Mathf.Max(all[i].outHurtValue, hurtValue);
        }

        // Slots beyond the kept heroes are hidden, and heroes beyond the slot count are not shown.
        for(int i=0; i<heroBtts.Length; i++) {
            if(i < all.Count) {

                heroBtts[i].Render(all[i].chaName, all[i].outHurtValue, all[i].getHurtValue, hurtValue);
            } else {
                heroBtts[i].Hide();
            }
        }
    }
}
