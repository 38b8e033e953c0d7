/*
 * Casts a fire patch for AI-controlled characters. On animation success it spawns a random prefab
 * from firePres near the current target, on its own camp, and hurts each character the patch
 * reports for the level's value.
 */
using UnityEngine;

public class NewtonWellFireSkill : ACDChaSkill
{
    public NewtonWellFireEffect[] firePres;

    private void Update()
    {
        if (CanActive() && (!cha.playerControl) && CharactorUtil.IsValid(cha.currentTarget))
        {
            Active();
        }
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
        if (result && cha.currentTarget != null)
        {
            NewtonWellFireEffect pre = Instantiate(firePres[Random.Range(0, firePres.Length)]);
            pre.camp = cha.camp;
            // Shifts the patch randomly by up to half a unit left or right of the target.
            Vector3 tempPos = cha.currentTarget.transform.position + new Vector3(Random.Range(-0.5f, 0.5f), 0f);
            // z is copied from y, so depth follows vertical position.
            tempPos.z = tempPos.y;
            pre.transform.position = tempPos;
            pre.OnHitEvent += this.OnHit;
            pre.Fire();
        }
    }

    private void OnHit(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].value);
    }

    public ValueCDSkillLevelData[] levelDatas;
    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
