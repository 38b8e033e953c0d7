/*
 * Gates the auto-restart toggle: it is enabled only once the archive's total bought diamonds reach
 * the configured threshold. While locked, each click toggles a localized tip, and disabling the
 * object hides the tip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SetPanelAutoRestarBtt : MonoBehaviour, IPointerClickHandler {

    public GameObject lockLabel;
    public Toggle toggle; 
    public GameObject tipRoot;
    public Text tipLabel;

    public string tip = "battle.autoRestart.needDiamond";

    void Awake() {
        // With no archive loaded, the toggle stays locked.
        if(GameManager.archive != null && GameManager.archive.totalBuyDiamond >= GameInitConfigUtil.config.autoRestartNeedBuyDiamond) {
            lockLabel.SetActive(false);
            toggle.enabled = true;
        } else {
            lockLabel.SetActive(true);
            toggle.enabled = false;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if(toggle.enabled == false) {
            if(tipRoot.activeSelf == false) {
                tipRoot.SetActive(true);

                tipLabel.text = LanguageUtil.GetUIValue(tip);
            } else {
                tipRoot.SetActive(false);
            }
        }
    }

    void OnDisable() {
        tipRoot.SetActive(false);
    }
}
