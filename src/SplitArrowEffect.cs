/*
 * For a ranged character, fires extra bullets when its attack animation finishes. One bullet goes
 * to each valid enemy within its attack area, taken in the order of the global character list, up
 * to arrowCount.
 */
using UnityEngine;

public class SplitArrowEffect : AEffect
{
    public int arrowCount = 4;

    private BaseCharactor temp;

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        if (charactor.attackType == AttackType.LongRange)
        {
            // Non-ranged characters get no hook, so the effect does nothing for them.
            charactor.behaviour.SetOnFinishAttackAnimationProx(OnAttack);
        }
    }

    private void OnAttack()
    {
        int count = 0;
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (CharactorUtil.IsValid(temp) && temp.camp != cha.camp && CharactorUtil.InAttackArea(this.cha, temp))
            {
                Attack(temp);
                count++;
                if (count >= this.arrowCount)
                {
                    break;
                }
            }
        }

    }

    private void Attack(BaseCharactor target)
    {
        BaseBullet bullet = this.cha.GetBullet();
        bullet.transform.position = this.cha.bodyRoot.shootPoint.position;
        bullet.transform.rotation = this.cha.bodyRoot.shootPoint.rotation;
        bullet.owner = this.cha;
        bullet.target = target;
        // Each bullet carries the attack power with its fraction dropped.
        bullet.power = (int)this.cha.property.attackPower;
        bullet.Fire();

    }
}
