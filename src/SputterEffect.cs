/*
 * Adds splash damage to the character's normal attacks. Each wrapped hit finds enemies other than
 * the main target inside a box in front of the character, and each of them takes a share of the
 * attack as effect damage.
 */
using UnityEngine;
using System.Collections.Generic;



public class SputterEffect : AEffect {

    public bool drawRadius = false;
    [Tooltip("分裂攻击的半径Y")]
	public float splitAttackradiusX = 1.5f;
    [Tooltip("分裂攻击的半径X")]
    public float splitAttackradiusY = 0.8f;

    public float offSetY = 0.15f;

    [Tooltip("增加的攻击力")]
    public int attackPower;

    [Tooltip("分裂攻击继承攻击力的百分比")]
    public float splitAttackPercent;

    public HurtType hurtType;

    public AttackType attackType;

	private BaseCharactor temp;

    public override void WrapHurtData(HurtData hd)
    {
        // AttackType.None applies to any attacker; otherwise the character's attack type must
        // match.
        if(cha.attackType == attackType || attackType == AttackType.None)
        {
            if (hd.from == cha && hd.fromType == HurtFromType.NormalAttack)
            {
                List<string> chaIDs = new List<string>();
                //识别在范围内的敌人
                for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                {
                    temp = GameScriptManager.instance.allChasList[i];

                    // The box spans splitAttackradiusX horizontally on the facing side and
                    // splitAttackradiusY above and below a line offSetY up from the character.
                    // With the defaults, an enemy 1.0 ahead and 0.5 above gives offY 0.35 and is
                    // hit, while one 1.0 behind is not.
                    if (temp.camp != cha.camp && CharactorUtil.IsValid(temp) && temp != hd.to)
                    {
                        float offX = temp.transform.position.x - cha.transform.position.x;
                        float offY = temp.transform.position.y - cha.transform.position.y - this.offSetY;
                        if ((cha.faceDirection == DirectionType.Right && offX > 0) || (cha.faceDirection == DirectionType.Left && offX < 0))
                        {
                            if (Mathf.Abs(offX) < splitAttackradiusX && Mathf.Abs(offY) < splitAttackradiusY)
                            {
                                chaIDs.Add(temp.id);
                            }
                        }
                    }
                }
                DoSkill(chaIDs, hd.crit);
            }
        }

    }

    /// <summary>
    /// 执行技能
    /// </summary>
    /// <param name="targetIds"></param>
    /// <param name="crit"></param>
    private void DoSkill(List<string> targetIds, bool crit)
    {
        // Damage is attack power plus attackPower, scaled by the crit percent when critical, then
        // by splitAttackPercent. With power 100, bonus 20, crit 150 and split 50, that gives 120,
        // then 180, then 90.
        float damage = cha.property.attackPower + attackPower;
        if (crit)
        {
            damage *= cha.property.critAttackPercent / 100;
        }
        damage *= splitAttackPercent / 100;
        for (int i = 0; i < targetIds.Count; i++)
        {
            BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetIds[i]);
            Hurt(target, damage, crit);
        }
    }

	private void Hurt(BaseCharactor target, float damage,bool crit) {
        HurtData hd = new HurtData();
        // Marking the hit as effect damage keeps it from passing the NormalAttack check in
        // WrapHurtData, so splash hits do not splash again.
        hd.fromType = HurtFromType.Effect;
        hd.crit = crit;
        hd.effect = this;
        hd.point = damage;
        hd.hurtType = hurtType;
        hd.from = cha;
		hd.to = target;
        CharactorUtil.CalculateHurtData(hd);
        CharactorUtil.Hurt(hd);
	}

	/// <summary>
	/// Draws the same box as the hit test, and faces right when no character is set.
	/// </summary>
	private void OnDrawGizmos(){
		if (this.drawRadius) {
			Gizmos.color = Color.gray;
            Vector3 offSet = transform.position;
            offSet.y += offSetY;
            if(cha != null && cha.faceDirection == DirectionType.Left)
            {
                offSet.x -= this.splitAttackradiusX / 2;
            }
            else
            {
                offSet.x += this.splitAttackradiusX / 2;
            }
			Gizmos.DrawWireCube (offSet,new Vector3(this.splitAttackradiusX,this.splitAttackradiusY * 2,0));
		}
	}

}
