/*
 * Single entry point for applying a HurtData hit or cure. Hurt drops zero or negative amounts,
 * raises OnDoHurtDataEvent, then shows feedback for non-cure data. A miss gets a miss or dodge
 * display. A hit gets blood effects and floating numbers, and the numbers are suppressed during
 * replay and when the archive's noNumbers option is on. Non-missed data is finally handed to the
 * target's controller. The instance registers itself with RegisterScript under the name hm in
 * Awake.
 */
using UnityEngine;
using System;

public class HurtManager : GameVedioBehaviour
{

    private static HurtManager _instance;

    public static HurtManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        RegisterScript("hm");
        _instance = this;
    }
    /// <summary>
    /// Raised for every hurt with a positive point before any effect is shown, whether it misses or
    /// is a cure.
    /// </summary>
    public Action<HurtData> OnDoHurtDataEvent;

    public void Hurt(HurtData hd)
    {
        //如果伤害为0
        if (hd.point <= 0)
        {
            return;
        }
        if (OnDoHurtDataEvent != null)
        {
            OnDoHurtDataEvent(hd);
        }
        
		// Cures skip all visual feedback here and go straight to the target's controller.
		if (hd.hurtType != HurtType.Cure)
		{
            if (hd.miss)
            {
                // A normal-attack miss is shown by the attacker's controller; skill and effect
                // misses show a dodge on the target; player skills and buffs show nothing.
                switch (hd.fromType)
                {
                    case HurtFromType.NormalAttack:

                        if (hd.from != null && !hd.from.dead)
                        {
                            hd.from.controller.ShowMiss();
						
                        }
                        break;
                    case HurtFromType.ChaSkill:
                        //如果是攻击的方向才是进攻方向
                        //防御方向传入方向信息
                        bool isAttack = false;
                        // With direction None, isAttack is true when the source stands left of the
                        // target, e.g. from at x 1 and to at x 3 give true; Left forces true, any
                        // other direction leaves false, and with no source it stays false.
                        if (hd.damgeFromDirection == DirectionType.None)
                        {
                            if (hd.from != null)
                            {
                                isAttack = hd.from.transform.position.x < hd.to.transform.position.x;
                            }
                        }
                        else if (hd.damgeFromDirection == DirectionType.Left)
                        {
                            isAttack = true;
                        }
                        hd.to.controller.ShowMagicDodge(isAttack);
                        break;
                    case HurtFromType.Effect:
                        //如果是攻击的方向才是进攻方向
                        //防御方向传入方向信息
                        isAttack = false;
                        if (hd.damgeFromDirection == DirectionType.None)
                        {
                            if (hd.from != null)
                            {
                                isAttack = hd.from.transform.position.x < hd.to.transform.position.x;
                            }
                        }
                        else if (hd.damgeFromDirection == DirectionType.Left)
                        {
                            isAttack = true;
                        }
                        hd.to.controller.ShowMagicDodge(isAttack);
                        break;
                    case HurtFromType.PlayerSkill:
                        //不用做处理，闪现等就行
                        break;
                    case HurtFromType.Buff:
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // showBloodEXF controls blood effects independently of the number display.
                if (hd.showBloodEXF)
                {
                    DoNoramlAttackBlood(hd);
                }

                // Normal-attack numbers appear only on crits and come from the attacker's
                // controller; all other sources use ArtTextTipUtil at a head point.
                if (hd.fromType == HurtFromType.NormalAttack)
                {
                    if (hd.crit)
                    {
                        if (hd.from != null)
                        {
                            if (!replay)
                            {
                                bool noNums = true;
                                if (GameManager.archive != null)
                                {
                                    // noNums is true when numbers should be shown: it inverts the
                                    // archive's noNumbers option and defaults to showing when no
                                    // archive is loaded.
                                    noNums = !GameManager.archive.otherData.noNumbers;
                                }
                                if (noNums)
                                {
                                    // The amount is truncated to int and only values above 1 are
                                    // shown, e.g. 1.9 becomes 1 and is hidden while 2.4 shows 2.
                                    int point = (int)hd.point;
                                    if (point > 1)
                                    {
                                        hd.from.controller.ShowCrit(point);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!replay)
                    {
                        // Crits show a number even when showValueTip is off.
                        if (hd.showValueTip || hd.crit)
                        {
                            Vector3 points = hd.to.headPoint.transform.position;
                            // ShowValueTipType.From places the number over the attacker's head
                            // instead of the target's, so hd.from must be set in that case.
                            if (hd.showType == ShowValueTipType.From)
                            {
                                points = hd.from.headPoint.transform.position;
                            }
                            bool noNums = true;
                            if (GameManager.archive != null)
                            {
                                noNums = !GameManager.archive.otherData.noNumbers;
                            }
                            if (noNums)
                            {

                                // specifyShowColor passes hd.color to the tip; crits use the
                                // special crit style either way.
                                if (hd.specifyShowColor)
                                {
                                    if (hd.crit)
                                    {
                                        ArtTextTipUtil.instance.ShowSpecialCritHurt(points, (int)hd.point, hd.color);
                                    }
                                    else
                                    {
                                        ArtTextTipUtil.instance.ShowNormalHurtWithColor(points, (int)hd.point, hd.color);
                                    }
                                }
                                else
                                {
                                    if (hd.crit)
                                    {
                                        ArtTextTipUtil.instance.ShowSpecialCritHurt(points, (int)hd.point);
                                    }
                                    else
                                    {
                                        ArtTextTipUtil.instance.ShowNoramlHurt(points, (int)hd.point);
                                    }
                                }

                            }
                       
                        }
                    }
                }
            }
        }
        // Every hit or cure that gets here is passed to the target's controller; a miss deals nothing.
        if (!hd.miss)
        {
            hd.to.controller.GetHurt(hd);
        }
    }

    private void DoNoramlAttackBlood(HurtData hd)
    {
        // Needs both source and target; magic damage shows no blood, cloth armor gets small blood
        // and any other armor a splash.
        if (hd.from != null && hd.to != null)
        {
            bool isFlip = false;
            //如果攻击或防御的方向为None 那么就默认计算是否Flip
            if (hd.direction != DirectionType.None)
            {
                isFlip = hd.direction != DirectionType.Left;
            }
            else
            {
                if (hd.from.transform.position.x > hd.to.transform.position.x)
                {
                    isFlip = true;
                }
            }

            if (hd.hurtType != HurtType.MagicDamage)
            {
                if (hd.to.armorType == ArmorType.ClothArmor)
                {
                    EFXManager.instance.ShowSmallBlood(hd.to, isFlip);
                }
                else
                {
                    EFXManager.instance.ShowSplash(hd.to, isFlip);
                }
            }
        }
    }

    private bool replay
    {
        // True while GameVedioManager is replaying, which hides floating numbers but not blood,
        // miss or dodge effects.
        get { return GameVedioManager.instance.mode == GameVedioMode.rePlay; }
    }
}
