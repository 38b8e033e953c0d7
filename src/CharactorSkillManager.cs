/*
 * Owns a character's skill instances. Prefabs in skillPres are cloned, parented under this object
 * and bound to the character, and aura skills are also registered with the shared
 * GlobalSkillManager. The skills list keeps slot positions, with null for empty slots, and each
 * skill's registration id is built from the character id and its slot. Bonuses and hurt-data hooks
 * come from the character's own skills and from every global skill that has a character. Init
 * subscribes to global skill changes so that any change re-runs the property refresh; the
 * subscription is dropped on death or destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharactorSkillManager : MonoBehaviour
{
    private BaseCharactor charactor;

    /// <summary>
    /// Templates, not live skills. After InstantiateSkills, slot i of skills holds the clone of
    /// skillPres[i].
    /// </summary>
    public ABaseSkill[] skillPres = new ABaseSkill[5];
    [NonSerialized]
    public List<ABaseSkill> skills = new List<ABaseSkill>();

    /// <summary>
    /// Templates that are children of the character itself are deactivated, so only the clones act.
    /// </summary>
    public void Init(BaseCharactor cha)
    {
        charactor = cha;
        if (GlobalSkillManager.instance != null)
        {
            GlobalSkillManager.instance.OnAddOrRemoveSkillEvent += OnAddOrRemoveGlobalSkillEvent;
        }
        charactor.AddOnDieEvent(OnDie);
        InstantiateSkills();
        for (int i = 0; i < skillPres.Length; i++)
        {
            if (skillPres[i] != null && skillPres[i].transform.parent == charactor.transform)
            {
                skillPres[i].gameObject.SetActive(false);
            }
        }
    }
    void OnDestroy()
    {
        if (GlobalSkillManager.instance != null)
        {
            GlobalSkillManager.instance.OnAddOrRemoveSkillEvent -= OnAddOrRemoveGlobalSkillEvent;
        }
    }
    void OnAddOrRemoveGlobalSkillEvent()
    {
        if (charactor != null)
        {
            charactor.property.RefreshFiled();
        }
    }
    /// <summary>
    /// Adds null for each empty slot so list index equals template index. That is why skills[i] is
    /// the clone just added and WrapSkill gets the right slot number.
    /// </summary>
    public void InstantiateSkills()
    {
        ClearAll();
        skills = new List<ABaseSkill>();
        for (int i = 0; i < skillPres.Length; i++)
        {
            if (skillPres[i] != null)
            {
                ABaseSkill newSkill = Instantiate(skillPres[i]);
                newSkill.gameObject.SetActive(true);
                skills.Add(newSkill);
                WrapSkill(skills[i]);
            }
            else
            {
                skills.Add(null);
            }
        }
    }

    /// <summary>
    /// Removes aura skills from the global registry and calls RemoveSelf on each skill. It then
    /// destroys every ABaseSkill object still under this object, including any not in the list.
    /// </summary>
    public void ClearAll()
    {
        for (int i = skills.Count - 1; i >= 0; i--)
        {
            if (skills[i] != null)
            {
                if (skills[i] is AuraSkill)
                {
                    GlobalSkillManager.instance.Remove((AuraSkill)skills[i]);
                }
                skills[i].RemoveSelf();
            }
        }
        skills.Clear();
        ABaseSkill[] skillArr = GetComponentsInChildren<ABaseSkill>();
        for (int i = 0; i < skillArr.Length; i++)
        {
            Destroy(skillArr[i].gameObject);
        }
    }

    public ABaseSkill GetSkillAt(int index)
    {
        if (index >= skills.Count || index < 0)
            return null;
        return skills[index];
    }

    public ABaseSkill GetSkillByName(string skillName)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i] != null && skills[i].skillName == skillName)
            {
                return skills[i];
            }
        }
        return null;
    }
    /// <summary>
    /// An index past the end pads with null so the skill lands exactly at that index; with 2 slots,
    /// index 4 adds nulls at 2 and 3. An occupied slot has its old skill removed first.
    /// </summary>
    public bool SetSkill(int index, ABaseSkill skill)
    {
        if (index < 0)
            return false;
        if (index >= skills.Count)
        {
            for (int i = skills.Count; i < index; i++)
            {
                skills.Add(null);
            }
            skills.Add(skill);
            WrapSkill(skill);
            return true;
        }
        else if (skills[index] != null)
        {
            skills[index].RemoveSelf();
        }
        skills[index] = skill;
        WrapSkill(skill);
        return true;
    }
    public bool SetSkill(int index, string skillName)
    {
        return true;
    }
    public void Remove(int index)
    {
        if (index < skills.Count && skills[index] != null)
        {
            if (skills[index] is AuraSkill)
            {
                AuraSkill skill = (AuraSkill)skills[index];
                GlobalSkillManager.instance.Remove(skill);
            }
            skills[index].RemoveSelf();
        }
    }
    int GetIndex(ABaseSkill skill)
    {
        if (skills.Contains(skill))
        {
            return skills.IndexOf(skill);
        }
        return -1;
    }
    /// <summary>
    /// The slot comes from IndexOf, so the skill must already be in skills. Character id 7 in slot
    /// 2 registers as 7s2.
    /// </summary>
    void WrapSkill(ABaseSkill skill)
    {
        int index = skills.IndexOf(skill);
        skill.RegisterScript(charactor.id + "s" + index);
        skill.transform.SetParent(transform);
        skill.transform.localPosition = Vector3.zero;
        skill.SetCha(charactor);
        skill.Init();
        if (GlobalSkillManager.instance != null && skill is AuraSkill)
        {
            GlobalSkillManager.instance.Add((AuraSkill)skill);
        }
    }

    /// <summary>
    /// Every global skill with a character sees every hurt record, including records from other
    /// characters.
    /// </summary>
    public void WrapHurtData(HurtData hd)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i] != null)
            {
                skills[i].WrapHurtData(hd);
            }
        }
        if (GlobalSkillManager.instance != null)
        {
            for (int i = 0; i < GlobalSkillManager.instance.skills.Count; i++)
            {
                if (GlobalSkillManager.instance.skills[i] != null && GlobalSkillManager.instance.skills[i].cha != null)
                {
                    GlobalSkillManager.instance.skills[i].WrapHurtData(hd);
                }
            }
        }

    }

    /// <summary>
    /// Sums the bonuses of this character's own skills with PropertyEntity's + operator. If the
    /// global manager exists and is enabled, it then adds each global skill's bonus for this
    /// character; in the main scene only heroes get this global part.
    /// </summary>
    public virtual PropertyEntity GetPropertyAddition()
    {
        PropertyEntity result = new PropertyEntity();
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i] != null)
            {
                PropertyEntity addition = skills[i].GetPropertyAddition();
                result += addition;
            }
        }

        if (GlobalSkillManager.instance != null && GlobalSkillManager.instance.enable)
        {
            if (GameManager.inMainScene && !charactor.hero)
                return result;
            for (int i = 0; i < GlobalSkillManager.instance.skills.Count; i++)
            {
                if (GlobalSkillManager.instance.skills[i] != null && GlobalSkillManager.instance.skills[i].cha != null)
                {
                    PropertyEntity addition = GlobalSkillManager.instance.skills[i].GetPropertyAdditionForTarget(charactor);
                    result += addition;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Unsubscribes from global skill changes and withdraws this character's aura skills from the
    /// registry; the skill objects themselves stay.
    /// </summary>
    void OnDie()
    {
        if (GlobalSkillManager.instance != null)
        {
            GlobalSkillManager.instance.OnAddOrRemoveSkillEvent -= OnAddOrRemoveGlobalSkillEvent;
            for (int i = 0; i < skills.Count; i++)
            {
                if (skills[i] is AuraSkill) 
                {
                    GlobalSkillManager.instance.Remove((AuraSkill)skills[i]);
                }
            }
        }
    }
}
