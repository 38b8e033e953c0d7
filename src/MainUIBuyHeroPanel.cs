/*
 * Confirmation dialog for unlocking a locked hero with diamonds. BuyHero fills in the icon, name,
 * level and cost and keeps the hero and callback; OkBtt or CancelBtt then closes the dialog. OkBtt
 * depends on BuyHero having stored a hero first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainUIBuyHeroPanel : MonoBehaviour
{
    public GameObject showPanel;

    public Image heroIcon;

    public Text heroNameText;

    public Text level;

    public Text cost;

    public string noDiamondTipKey = "noDiamond";

    Action<string> OnFinishBuyEvent;

    HeroEntity _hero;

    static MainUIBuyHeroPanel _instance;

    public void BuyHero(string _heroName, Action<string> onFinishBuy){
        _hero = GameManager.archive.GetHero(_heroName);
        
        // An unknown or already unlocked hero leaves the panel closed and the stored callback
        // unchanged.
        if(_hero != null && _hero.locked){
            OnFinishBuyEvent = onFinishBuy;
            showPanel.gameObject.SetActive(true);
            BaseCharactor heroData = HeroResourceManager.GetHero(_hero.heroName);
            
            heroIcon.sprite = heroData.icon;
            heroNameText.text = heroData.GetAlias();
            int lv = heroData.property.level;
            // The shown level is at least 1, so a level of 0 displays as "1".
            if(lv<1){
                lv = 1;
            }
            level.text = lv+"";
            cost.text = heroData.unLockDiamond+"";
        }
    }

    public void OkBtt(){
        BaseCharactor heroData = HeroResourceManager.GetHero(_hero.heroName);

        // A zero or negative price returns without closing the panel or charging.
        if(heroData.unLockDiamond<=0){
            return;
        }

        // Example: with 50 diamonds against a cost of 80, the tip shows and the panel then closes
        // without unlocking.
        if(GameManager.archive.GetDiamond()<heroData.unLockDiamond){
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey));
        }
        else{
            GameManager.archive.AddDiamond(-heroData.unLockDiamond);
            _hero.locked = false;
            if(OnFinishBuyEvent!=null){
                OnFinishBuyEvent(_hero.heroName);
            }

            HeroEquipmentTip.instance.Refresh();
        }

        showPanel.gameObject.SetActive(false);
    }

    public void CancelBtt(){
        showPanel.gameObject.SetActive(false);
    }

    void Awake()
    {
        _instance=this;
    }

    public static MainUIBuyHeroPanel instance{
        get{
            return _instance;
        }
    }
}
