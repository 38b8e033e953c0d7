/*
 * AI cast of a hell-fire effect centred on the caster: when the current target lies inside a
 * rectangular range, the skill animation plays and, on success, an effect is spawned in the
 * caster's camp whose hits deal the current level's damage. Update, Active and OnFinishSkill run
 * in that order, and OnHit receives the effect's hit events.
 */
using UnityEngine;

public class NewtonHellFireSkill : ACDChaSkill
{
    public NewtonHellFireEffect firePre;

    public Vector2 range;

    public ValueCDSkillLevelData[] levelDatas;

    void Update()
    {
        if (CanActive())
        {
            if (!cha.playerControl)
            {
                if (CharactorUtil.IsValid(cha.currentTarget))
                {
                    if (InRange(cha.currentTarget.transform.position))
                    {
                        Active();
                    }
                }
            }
        }
    }

    private bool InRange(Vector2 pos)
    {
        Vector2 offset = (Vector2) transform.position - pos;
        // Box test with half-widths range.x and range.y: range (3, 1) accepts a target 2.5 units
        // sideways and 0.8 up, but not one 1.5 up.
        return Mathf.Abs(offset.x) <= range.x && Mathf.Abs(offset.y) <= range.y;
    }

    private void Active()
    {
        if (PlaySkill(OnFinishSkill))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            // The effect is spawned only if a target still exists when the animation ends, yet it
            // is placed at the caster, not at the target.
            if (cha.currentTarget != null)
            {
                NewtonHellFireEffect effect = Instantiate<NewtonHellFireEffect>(firePre);
                effect.camp = cha.camp;
                effect.transform.position = cha.transform.position;

                effect.OnHitEvent += OnHit;

                effect.Active();
            }
        }
    }

    private void OnHit(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].value);
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
