/*
 * One player-skill button. Each frame it draws the skill's remaining cooldown as a radial mask and
 * a whole-second countdown. A click either fires the skill at once or, for a skill that needs a
 * point or a target, toggles this button as FPSkillList's current button. Clicks are ignored while
 * a battle manager exists and is not in the Running state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FPSkillBtt : MonoBehaviour, IPointerClickHandler
{
    public SoundData clickSound;
    public Image icon;
    public GameObject lightBorder;
    public Image mask;
    public Text cdText;
    public FPSkillList skillList;

    private ABasePlayerSkill _pSkill;
    public ABasePlayerSkill pSkill
    {
        get { return _pSkill; }
        set { _pSkill = value; }
    }

    void Update()
    {
        if (pSkill != null)
        {
            float leftCd = pSkill.LeftCd();
            // A zero cooldown would make the ratio divide by zero, so the mask is cleared instead.
            // For example, 3.7 s left of a 10 s cooldown gives a fill of 0.37 and the text "3".
            if (pSkill.CD() != 0)
            {
                mask.fillAmount = leftCd / pSkill.CD();
            }
            else
            {
                mask.fillAmount = 0;
            }
            if (leftCd != 0)
            {
                cdText.text = ((int)leftCd) + "";
                cdText.gameObject.SetActive(true);
            }
            else
            {
                cdText.gameObject.SetActive(false);
                cdText.text = "";
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        BttUp(true);
    }

    public void SetPSkill(ABasePlayerSkill newPSkill)
    {
        pSkill = newPSkill;
        if (pSkill == null)
        {
            gameObject.SetActive(false);
            cdText.gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            cdText.gameObject.SetActive(true);
            icon.sprite = pSkill.icon;
        }
    }

    public void BttUp(bool playSound)
    {
        if (FBattleManager.instance != null && FBattleManager.instance.state != FBattleState.Running)
        {
            return;
        }

        // A skill that needs a point or target is only selected or deselected here, while any
        // other skill is activated directly.
        if (pSkill.needPoint || pSkill.needTarget)
        {
            if (skillList.currentPSkillBtt != this)
            {
                if (pSkill != null)
                {
                    skillList.SetCurrentBtt(this);
                }
            }
            else
            {
                skillList.SetCurrentBtt(null);
            }
        }
        else
        {
            pSkill.Active();
        }
        if (playSound)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
        }
    }

    public void Select()
    {
        lightBorder.SetActive(true);
    }

    public void CancelSelect()
    {
        lightBorder.SetActive(false);
    }
}
