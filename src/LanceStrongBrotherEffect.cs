/// <summary>
/// For the hero named heroName, this registers proxies on the first CallSkullSoldierSkill, so the
/// skill's brother prefab and birth effect come from brotherPre and birthPre. Nothing is registered
/// if the name or the skill does not match. OnDestroy clears both proxies by passing null.
/// </summary>
public class LanceStrongBrotherEffect : AEffect
{
    public string heroName = "Lance_hero";
    public BaseCharactor brotherPre;
    public NormalEffect birthPre;
    private CallSkullSoldierSkill csSkill;
    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        if (charactor.charactorName == heroName)
        {
            for (int i = 0; i < charactor.skillManager.skills.Count; i++)
            {
                if (charactor.skillManager.skills[i] != null && charactor.skillManager.skills[i] is CallSkullSoldierSkill)
                {
                    csSkill = (CallSkullSoldierSkill)charactor.skillManager.skills[i];
                    csSkill.SetGetBrotherProxy(OnGetBrother);
                    csSkill.SetGetBirthEffectProxy(OnGetBirth);
                    break;
                }
            }
        }
    }

    private BaseCharactor OnGetBrother()
    {
        return this.brotherPre;
    }

    private NormalEffect OnGetBirth()
    {
        return this.birthPre;
    }

    protected override void OnDestroy()
    {
        if(csSkill != null)
        {
            csSkill.SetGetBrotherProxy(null);
            csSkill.SetGetBirthEffectProxy(null);
        }
        base.OnDestroy();
    }
}
