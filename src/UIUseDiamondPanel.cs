/*
 * Singleton dialog that asks whether to spend diamonds. Each ShowFor method picks a localized tip
 * by key for no gold, no PhyPower or both. Show then plays a sound, fills the tip and cost texts,
 * stores the callback and activates the panel root. OK and Cancel play their sounds, call the
 * callback with true or false, and only then hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUseDiamondPanel : MonoBehaviour {
    private System.Action<bool> OnSureEvent;

    public SoundData showSound;
    public SoundData okSound;
    public SoundData cancelSound;

    public string noPhyPowerTipKey="noPhyPower.useDiamond";
    public string noGoldTipKey="noGold.useDiamond";
    public string noGoldAndPhyPowerTipKey="noPhyPowerAndGold.useDiamond";
    public Text diamonCost;
    public Text tipText;
    public GameObject panelRoot;
    private static UIUseDiamondPanel _instance;

    public void ShowForNoGold(int  diamond,System.Action<bool> OnSureEvent) {
        Show(diamond,LanguageUtil.GetUIValue(noGoldTipKey),OnSureEvent);
    }
    public void ShowForNoPhyPower(int diamond, System.Action<bool> OnSureEvent) {
        Show(diamond,LanguageUtil.GetUIValue(noPhyPowerTipKey),OnSureEvent);
    }
    public void ShowForNoGoldAndPhyPower(int diamond, System.Action<bool> OnSureEvent) {
        Show(diamond,LanguageUtil.GetUIValue(noGoldAndPhyPowerTipKey),OnSureEvent);
    }

    public void Show(int diamond,string tip, System.Action<bool> OnSureEvent) {
        GlobalSoundManager.instance.PlaySound(showSound);
        this.tipText.text=tip;
        this.OnSureEvent=OnSureEvent;
        panelRoot.SetActive(true);
        diamonCost.text=diamond+string.Empty;
    }
  
    public void OK() {
        GlobalSoundManager.instance.PlaySound(okSound);
        // The callback runs while the panel is still active; Hide then closes the panel and clears
        // the stored callback.
        if(OnSureEvent!=null){
            OnSureEvent(true);
        }
       Hide();
    }
    public void Cancel() {
        GlobalSoundManager.instance.PlaySound(cancelSound);
        if(OnSureEvent!=null){
            OnSureEvent(false);
        }
        Hide();
    }

    private void Hide(){
        OnSureEvent=null;
        panelRoot.SetActive(false);
    }
    /// <summary>
    /// Disabling the component clears the pending callback without calling it.
    /// </summary>
    void OnDisable() {
        Hide();
    }

   
    public static UIUseDiamondPanel instance{
        get{
            return _instance;
        }
    }

    void Awake() {
        _instance=this;
    }
}
