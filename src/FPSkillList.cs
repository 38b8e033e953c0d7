/*
 * A bar of up to three player-skill buttons, with a background sized to the number shown, that
 * owns the selected skill button. A selected skill and a selected hero exclude each other.
 * SetCurrentBtt unselects the controller's hero, and Update drops the skill selection whenever a
 * hero is current.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPSkillList : MonoBehaviour
{
    public RectTransform bgRt;
    public float xAddition;
    public float xWidth;

    public FPSkillBtt[] skillBtts = new FPSkillBtt[3];
    [System.NonSerialized]
    public FPSkillBtt currentPSkillBtt;

    /// <summary>
    /// Only non-null skills count toward the background width, so two skills give xAddition + 2 ×
    /// xWidth. A null entry still hides its button.
    /// </summary>
    public void Render(List<ABasePlayerSkill> pSkills)
    {
        int haveRenderedBtt = 0;
        for (int i = 0; i < skillBtts.Length; i++)
        {
            if (i < pSkills.Count)
            {
                skillBtts[i].SetPSkill(pSkills[i]);
                if (pSkills[i] != null)
                {
                    haveRenderedBtt++;
                }
            }
            else
            {
                skillBtts[i].SetPSkill(null);
            }
        }

        if (haveRenderedBtt == 0)
        {
            bgRt.gameObject.SetActive(false);
        }
        else
        {
            bgRt.gameObject.SetActive(true);

            Vector2 v = bgRt.sizeDelta;
            v.x = xAddition + haveRenderedBtt * xWidth;
            bgRt.sizeDelta = v;
        }
    }

    public void SetCurrentBtt(FPSkillBtt skillBtt)
    {
        if (currentPSkillBtt != null)
        {
            currentPSkillBtt.CancelSelect();
        }
        currentPSkillBtt = skillBtt;
        if (currentPSkillBtt != null)
        {
            currentPSkillBtt.Select();
        }

        // This also runs when the selection is being cleared, so any call leaves no hero selected.
        if (HeroController.instance != null && HeroController.instance.currentHero != null)
        {
            HeroController.instance.UnSelectHero();
        }
    }

    void Update()
    {
        if (currentPSkillBtt != null && HeroController.instance != null && HeroController.instance.currentHero != null)
        {
            currentPSkillBtt.CancelSelect();
            currentPSkillBtt = null;
        }
    }
}
