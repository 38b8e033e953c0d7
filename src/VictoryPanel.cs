/*
 * Win screen. Show plays a sound at once; after panelShowDelayTime it renders, closes the settings
 * panel and animates in. Render fills the same hero damage buttons as FailedPanel, and the reward
 * texts come from the map's MapTipEntity. Hide animates out and deactivates after hideTime.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VictoryPanel : MonoBehaviour {

    public static VictoryPanel instance;

    private Animator ani;

    /* 显示成功时的音效 */
    public SoundData showSound;
    /* 延迟关闭时的音效 */
    public SoundData hideSound;

    [Tooltip("面板延迟显示时间")]
    public float panelShowDelayTime;

    public Text gold;
    public Text diamond;
    public Text exp;
    
    public GameObject skull;

    public FDetailHeroBtt[] heroBtts = new FDetailHeroBtt[3];

    public float hideTime = 0.3f;

    public string aniParam = "victory";

    void Awake() {
        ani = GetComponent<Animator>();

        gameObject.SetActive(false);

        instance = this;
    }

    public void Show() {
        GlobalSoundManager.instance.PlaySound(showSound);
        Invoke("DoShow", panelShowDelayTime);
    }

    private void DoShow() {
        Render();

        FUIRoot.instance.HideSetPanel();
        gameObject.SetActive(true);
        ani.SetBool(aniParam, true);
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

    private void Render() {
        RenderHeroBtts();

        // Without mapData, the reward texts and the skull keep their previous state.
        if(FBattleManager.instance.mapData != null) {
            MapTipEntity tipEntity = MapsInfoConfig.GetMapTipEntity(GameManager.mapName);

            // A first clear shows the full rewards, plus the skull when the current wave has one.
            if(FBattleManager.instance.mapData.firstFinish) {
                gold.text = "+" + tipEntity.finishGold + "";
                diamond.text = "+" + tipEntity.finishDiamond + "";
                exp.text = "+" + tipEntity.finishExp + "";

                if(FBattleManager.instance.waveManager.currentMapWave.noSkull) {
                    skull.gameObject.SetActive(false);
                } else {
                    skull.gameObject.SetActive(true);
                }
            } else {
                skull.gameObject.SetActive(false);
                // Repeat clears hide the skull. Dungeon maps still give full rewards; others give
                // 20% of gold and diamonds and 10% of exp, rounded up, so 93 gold shows 19 and 45
                // exp shows 5.
                if(FBattleManager.instance.waveManager.isFBMap) {
                    gold.text = "+" + tipEntity.finishGold + "";
                    diamond.text = "+" + tipEntity.finishDiamond + "";
                    exp.text = "+" + tipEntity.finishExp + "";
                } else {
                    gold.text = "+" + Mathf.CeilToInt(tipEntity.finishGold * 0.2f) + "";
                    diamond.text = "+" + Mathf.CeilToInt(tipEntity.finishDiamond * 0.2f) + "";
                    exp.text = "+" + Mathf.CeilToInt(tipEntity.finishExp * 0.1f) + "";
                }
            }
        }
    }

    private void RenderHeroBtts() {
        BattleResultData data = GameManager.instance.battleData;
        // Copied and filtered to the current alliance heroes, as in FailedPanel.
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

        // Largest dealt or taken damage among the kept heroes, shared by all buttons as the scale.
        for(int i=0; i<all.Count; i++) {
            hurtValue = (long)Mathf.Max(all[i].getHurtValue, hurtValue);
            hurtValue = (long)Mathf.Max(all[i].outHurtValue, hurtValue);
        }

        // Shows up to heroBtts.Length heroes and hides the unused slots.
        for(int i=0; i<heroBtts.Length; i++) {
            if(i < all.Count) {

                heroBtts[i].Render(all[i].chaName, all[i].outHurtValue, all[i].getHurtValue, hurtValue);
            } else {
                heroBtts[i].Hide();
            }
        }
    }
}
