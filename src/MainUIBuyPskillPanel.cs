/*
 * Diamond unlock dialog for player skills. BuyPSkill fills in the icon, name and cost for a locked
 * skill and keeps the callback. OkBtt charges, unlocks and reports the skill name. Unlike the hero
 * panel, it shows no level and refreshes no equipment tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainUIBuyPskillPanel : MonoBehaviour
{
    public GameObject showPanel;

    public Image pskillIcon;

    public Text pskillNameText;

    public Text cost;

    public string noDiamondTipKey;

    Action<string> OnFinishBuyEvent;

    PlayerSkillEntity _pskill;

    static MainUIBuyPskillPanel _instance;

    public void BuyPSkill(string _pskillName, Action<string> onFinishBuy){
        _pskill = GameManager.archive.GetPskill(_pskillName);
        
        // Opens only for a skill the archive knows and that is still locked.
        if(_pskill != null && _pskill.locked){
            OnFinishBuyEvent = onFinishBuy;
            showPanel.gameObject.SetActive(true);
            ABasePlayerSkill skillData = PlayerSkillResourceManager.GetSkill(_pskillName);
            
            pskillIcon.sprite = skillData.icon;
            pskillNameText.text = skillData.GetAlias();
            cost.text = skillData.unLockDiamond+"";
        }
    }

    public void OkBtt(){
        ABasePlayerSkill skillData = PlayerSkillResourceManager.GetSkill(_pskill.skillName);

        // A zero or negative price returns with the panel still open.
        if(skillData.unLockDiamond<=0){
            return;
        }

        if(GameManager.archive.GetDiamond()<skillData.unLockDiamond){
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey));
        }
        else{
            // Diamonds are taken before the skill unlocks and before the callback runs, so the
            // callback sees the new balance.
            GameManager.archive.AddDiamond(-skillData.unLockDiamond);
            _pskill.locked = false;
            if(OnFinishBuyEvent!=null){
                OnFinishBuyEvent(_pskill.skillName);
            }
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

    public static MainUIBuyPskillPanel instance{
        get{
            return _instance;
        }
    }
}
