/*
 * Tip that shows the alias and description of the hero instance currently displayed in
 * MainUIHeroPanel; the show sound plays only when the tip goes from hidden to visible, while the
 * text is refreshed on every Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIHeroInfoTip : UISimpleTip 
{    
    public SoundData showSound;
    public Text heroName;
    public Text heroDes;
    public override void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            GlobalSoundManager.instance.PlaySound(showSound);
        }
        // A current hero instance is required here; MainUIHeroPanel.ShowInfoTip checks for one
        // before calling.
        heroName.text = MainUIHeroPanel.instance.currentHeroInstance.GetAlias();
        heroDes.text = MainUIHeroPanel.instance.currentHeroInstance.GetDes();

    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }
}
