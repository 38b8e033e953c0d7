/// <summary>
/// When worn by the hero named HeroName, this finds the first KaitoMulAttackSkill, switches it to
/// normal-attack mode and sets its chance multiplier to 2. OnDestroy restores isNormalAttack to
/// false and chanceMul to 1, so the change lasts only while this effect exists.
/// </summary>
public class KaitoItemEffect : AEffect
{
    public string HeroName = "Kaito";
    private KaitoMulAttackSkill mulAttackSkill;


    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        if(charactor.charactorName == HeroName)
        {
            for (int i = 0; i < charactor.skillManager.skills.Count; i++)
            {
                if (charactor.skillManager.skills[i] != null && charactor.skillManager.skills[i] is KaitoMulAttackSkill)
                {
                    mulAttackSkill = (KaitoMulAttackSkill)charactor.skillManager.skills[i];
                    mulAttackSkill.isNormalAttack = true;
                    mulAttackSkill.chanceMul = 2;
                    break;
                }
            }
        }
    }
    protected override void OnDestroy()
    {
        if(mulAttackSkill != null)
        {
            mulAttackSkill.isNormalAttack = false;
            mulAttackSkill.chanceMul = 1f;
        }
        base.OnDestroy();
    }
}
