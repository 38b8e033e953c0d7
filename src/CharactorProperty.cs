/*
 * Holds a character's base stats from the Inspector and derives its final combat stats from them.
 * RefreshFiled zeroes every addition field, sums the PropertyEntity bonuses from the skill, item
 * and buff managers and the aura manager into those fields, then recomputes the underscored fields
 * from base values, the star multiplier, level and config constants, and finally sends
 * OnRefreshProperty to the GameObject. Init must run before Start, because RefreshFiled and Update
 * both read the charactor reference. Gaining experience or souls can raise level or star count,
 * and either change re-runs the refresh. Update regenerates health each frame and honours the
 * reFresh Inspector toggle.
 */
using UnityEngine;
using System;

/// <summary>
/// Derived values live in public underscored fields that RefreshFiled overwrites. The matching
/// properties mostly return those fields unchanged; the exceptions are the attackPower,
/// moveSpeedPercent and attackSpeed getters described below.
/// </summary>
public class CharactorProperty : MonoBehaviour {

    /// <summary>
    /// Owning character, set only by Init. RefreshFiled reads it for the skill, item and buff
    /// managers, and Update reads it for enableCharactor, so it must be assigned before either
    /// runs.
    /// </summary>
    private BaseCharactor charactor;

    /// <summary>
    /// Update checks this only while the character is enabled. Setting it to true triggers one
    /// RefreshFiled, and the flag then resets itself to false.
    /// </summary>
    [Space(10f, order = 0)]
    [Header("设置为true，则会刷新属性值一次", order =1)]
    public bool reFresh = false;

    #region 英雄属性
    /// <summary>
    /// All NonSerialized addition fields are scratch totals. RefreshFiled zeroes them and
    /// CalculateAdditionProperty accumulates into them, so a value written from outside is lost on
    /// the next refresh.
    /// </summary>
    [NonSerialized]
    public float additionAttackRadius;                  //[来源于(装备，技能)]普通攻击距离
    /// <summary>
    /// RefreshFiled adds additionAttackRadius to this value whatever the charactorType is.
    /// </summary>
    [Space(10f, order = 0)]
    [Tooltip("基础攻击半径，只对远程英雄有效")]
    public float baseAttackRadius = 3.5f;               //[初始值] 基础攻击距离

    /// <summary>
    /// Multiplies the growth values in RefreshFiled. CheckLevel raises it, and it stops at
    /// PropertyConst.CHARACTOR_MAX_LEVEL.
    /// </summary>
    public int level;                                                       //等级(1-25)
    /// <summary>
    /// Selects a starAdds entry in RefreshFiled. AddSoul stops raising it at 5.
    /// </summary>
    public int starCount = 0;                                               //星数
    /// <summary>
    /// Progress toward the next star. CheckStarCount subtracts the cost of each star gained, and
    /// the count is zeroed once starCount reaches 5.
    /// </summary>
    public int soulCount = 0;                                               //魂数
    /// <summary>
    /// Holds the experience left over toward the next level, not a running total, because
    /// CheckLevel subtracts each level's cost.
    /// </summary>
    public int experience;                                                  //游戏起始经验值

    /// <summary>
    /// Chooses which final attribute is added to _attackPower: Strength adds strength, Agility adds
    /// agility, and any other value adds intelligence.
    /// </summary>
    public CharactorType charactorType;                 //英雄类型

    //英雄属性
    public int baseStrength;                            //[初始值]基础力量
    public int baseAgility;                             //[初始值]基础敏捷
    public int baseIntelligence;                        //[初始值]基础智力

    /// <summary>
    /// Growth per level, scaled by the same star multiplier as the base value. Example: base 20,
    /// growth 2, level 10 and a starAdds entry of 0.1 give 20*1.1 + 2*1.1*10 = 44 before additions.
    /// </summary>
    public float upStrength;                            //[初始值]力量成长
    public float upAgligity;                            //[初始值]敏捷成长
    public float upIntelligence;                        //[初始值]智力成长

    [NonSerialized]
    public float additionStrength;                      //[来源于(装备，技能)]增加力量
    [NonSerialized]
    public float additionAgility;                       //[来源于(装备，技能)]增加敏捷
    [NonSerialized] 
    public float additionIntelligence;                  //[来源于(装备，技能)]增加智力
    /// <summary>
    /// Added directly to _magicPower after the intelligence term.
    /// </summary>
    [NonSerialized]
    public float additionMagicPower;                    //[来源于(装备，技能)]增加魔法强度(基于力量的魔法强度)
    [NonSerialized] 
    public float additionMagicResistance;               //[来源于(装备，技能)]增加魔法抗性(基于智力的魔法抗性)
 
    /// <summary>
    /// RefreshFiled adds this to _magicResistance; TestCalculate leaves it out.
    /// </summary>
    [Range(0,100)]
    [Tooltip("基础魔法抗性")]
    public float baseMagicResistance = 0;               //额外初始值 魔法抗性

    /// <summary>
    /// Starting point for _armor, which also gains addArmorPerAgility from the config for each
    /// point of final agility.
    /// </summary>
    public int baseArmor = 0;                           //[初始值] 基础护甲
    [NonSerialized]
    public float additionArmor;                         //[来源于(装备，技能)]增加护甲

    //攻击属性
    [NonSerialized]
    public float additionAttackPower;                   //[来源于(装备，技能)]增加攻击力
    
    /// <summary>
    /// Summed with additionAttackPower and the main attribute into _attackPower.
    /// </summary>
    public int baseAttackPower = 45;                    //[初始值] 基础攻击力
    public int attackPowerWave = 10;                    //[初始值] 攻击力浮动值(伤害最低值波动)

    
    /// <summary>
    /// Added to a fixed 150 to give _critAttackPercent.
    /// </summary>
    [NonSerialized] 
    public float additionCritAttackPercent;             //[来源于(装备，技能)]增加暴击伤害百分比
    /// <summary>
    /// Added to a fixed 5, then clamped to 0..100, to give _crit.
    /// </summary>
    [NonSerialized]
    public float additionCrit;                          //[来源于(装备，技能)] 增加暴击率
    
    [Range(0.1f,5)]
    public float attackClipSpeed1 = 1;                  //动画1 速度系数
    [Range(0.1f, 5)]
    public float attackClipSpeed2 = 1;                  //动画2 速度系数

    /// <summary>
    /// Attack interval at 100% attack speed. attackSpeed divides by it, so a value of zero gives an
    /// infinite float speed.
    /// </summary>
    [AttackInterval(5f)]
    public float baseAttackInterval;                    //[初始值]基础攻击间隔
    /// <summary>
    /// Percentage points on top of 100. Besides equipment and skill bonuses, RefreshFiled also adds
    /// final agility times addAttackSpeedPercentPerAgility to it.
    /// </summary>
    [NonSerialized] 
    [Space(10f)]
    public float additionAttackSpeedPercent;            //[来源于(装备，技能)]增加攻击速度百分比
    
    //移动属性
    [Range(0.1f, 20)]
    [Tooltip("基础移动速度")]
    [Space(60)]
    public float baseMoveSpeed = 1;                     //[初始值] 基础移动速度
    [Tooltip("移动动画速度缩放系数")]
    public float moveAniSpeedMul = 1;                   //移动动画速度缩放系数
    /// <summary>
    /// Flat bonus added to baseMoveSpeed before the percent bonus multiplies the sum.
    /// </summary>
    [NonSerialized]
    public float additionMoveSpeed;                     //[来源于(装备，技能)]增加移动速度
    /// <summary>
    /// Percent multiplier on base plus flat speed, so 50 means x1.5 and -100 means a speed of 0.
    /// </summary>
    [NonSerialized]
    public float additionMoveSpeedPercent;              //[来源于(装备，技能)]增加移动速度百分比

    
    //生命属性
    public int baseHealth = 500;                        //[初始值] 最大生命值(热血、双生)
    [NonSerialized]
    public float additionHealth;                        //[来源于(装备，技能)]增加最大生命值
    /// <summary>
    /// Added to the strength-based regeneration. Update applies the resulting _recoverHPS scaled by
    /// Time.deltaTime, so it is a rate per second.
    /// </summary>
    [NonSerialized]
    public float additionRecoverHPS;                    //[来源于(装备，技能)]增加生命值恢复
    
    /// <summary>
    /// Summed with additionPhyDodge into _phyDodge with no clamping, unlike _crit.
    /// </summary>
    [Range(0, 100)]
    public float basePhyDodge = 0;                      //[初始值] 基础普通攻击闪避 
    [NonSerialized]
    public float additionPhyDodge;                      //[来源于(装备，技能)] 增加普通攻击闪避

    [Range(0, 100)]
    public float baseMagicDodge = 0;                    //[初始值] 基础魔法闪避 
    [NonSerialized]
    public float additionMagicDodge;                    //[来源于(装备，技能)]增加魔法闪避

    /// <summary>
    /// RefreshFiled recomputes the fields below, so Inspector edits to them last only until the
    /// next refresh. The one exception is _currentHealth, which a refresh only clamps.
    /// </summary>
    [Header("计算后的属性,只用于调试：", order =1)]
    [Space(10f, order = 0)]
    [Space(30f, order = 2)]
    public float _strength;                             //最终力量
    /// <summary>
    /// Read-only view of the value set by the last refresh. Changes to base or addition values
    /// appear here only after RefreshFiled runs again.
    /// </summary>
    public float strength
    {
        get
        {
            return _strength;
        }
    }                                                  //英雄力量

    public float _agility;                                                //英雄敏捷
    public float agility
    {
        get
        {
            return _agility;
        }
    }                                              
    public float _intelligence;                                           //英雄智力
    public float intelligence
    {
        get
        {
            return _intelligence;
        }
    }                                              

    public float _magicPower;                                             //魔法强度
    public float magicPower
    {
        get
        {
            return _magicPower;
        }
    }                       

    public float _magicResistance;                                        //魔法抗性
    public float magicResistance
    {
        get
        {
            return _magicResistance;
        }
    }                     

    /// <summary>
    /// Unlike most stats, armor can be written directly. However, _phyDamageReduce is recomputed
    /// only by RefreshFiled, so a direct write does not change the reduction until the next
    /// refresh.
    /// </summary>
    public float _armor;                                                 //护甲
    public float armor
    {
        get
        {
            return _armor;
        }
        set
        {
            _armor = value;
        }
    }                                              


    public float _attackRadius;                                                                                                               //#攻击距离 
    public float attackRadius
    {
        get
        {
            return _attackRadius;
        }
    }                           //#攻击距离
                                                      

    public float _attackPower;                                                                                                                //攻击力
    /// <summary>
    /// The getter scales the stored value by attackPowerMul, so GetProperty and other readers see
    /// the scaled figure while _attackPower keeps the unscaled one. Example: _attackPower 100 with
    /// attackPowerMul 1.5 reads as 150. The setter clamps negative values to 0.
    /// </summary>
    public float attackPower
    {
        get
        {
            return _attackPower * attackPowerMul;
        }
        set{
            _attackPower = value;
            _attackPower = _attackPower < 0 ? 0 : _attackPower;
       }
    }                            
      
    /// <summary>
    /// Percentage chance, kept in 0..100 by both the setter and RefreshFiled.
    /// </summary>
    [Range(0, 100)]
    public float _crit;
    public float crit
    {
        get
        {
            return _crit;
        }
        set
        {
            _crit = value;
            _crit = _crit < 0 ? 0 : _crit;
            _crit = _crit > 100 ? 100 : _crit;
        }
    }                                                //暴击率[0,100]
    
    /// <summary>
    /// Percent form: 150 base plus bonuses, so a +30 bonus gives 180.
    /// </summary>
    public float _critAttackPercent;                                                //暴击攻击伤害比率   
    public float critAttackPercent
    {
        get 
        {
            return _critAttackPercent;
        }
    }           

    public float _moveSpeedPercent = 100;                                           //移动速度百分比
    /// <summary>
    /// The getter recomputes from the current _moveSpeed, so a write through moveSpeed shows up at
    /// once. A baseMoveSpeed of zero or below yields 100 instead of dividing. Example: base 2 and
    /// _moveSpeed 3 give 150.
    /// </summary>
    public float moveSpeedPercent
    {
        get
        {
            if (baseMoveSpeed > 0)
            {
                _moveSpeedPercent = _moveSpeed / baseMoveSpeed * 100f;
            }
            else
            {
                _moveSpeedPercent = 100;
            }
            return _moveSpeedPercent;
        }
    }

    public float _attackSpeed;                                                                                                              //攻击速度
    /// <summary>
    /// Percent where 100 is base speed. RefreshFiled overwrites this initializer with 100 plus
    /// bonuses.
    /// </summary>
    public float _attackSpeedPercent = 1;
    /// <summary>
    /// Computed as 1/baseAttackInterval scaled by _attackSpeedPercent/100, recalculated on every
    /// read and written back to _attackSpeed. Example: an interval of 1.5 and a percent of 150 give
    /// (1/1.5)*1.5 = 1.
    /// </summary>
    public float attackSpeed
    {
        get 
        {
            _attackSpeed = ((1f / (baseAttackInterval)) * _attackSpeedPercent / 100f);
            return _attackSpeed;
        }
    }                               
    /// <summary>
    /// Inverse of attackSpeed, equal to baseAttackInterval*100/_attackSpeedPercent. A percent of 0
    /// makes attackSpeed 0 and this value infinite.
    /// </summary>
    public float attackInterval
    {
        get 
        {
            return (1f / attackSpeed);
        }
    }                      
    /// <summary>
    /// The setter clamps to 0..PropertyConst.MAX_ATTACK_SPEED_PERCENT, the same bounds RefreshFiled
    /// applies, and attackSpeed picks up the change on its next read.
    /// </summary>
    public float attackSpeedPercent
    {
        get
        {
            return _attackSpeedPercent;
        }
        set
        {
            _attackSpeedPercent = value;
            _attackSpeedPercent = _attackSpeedPercent < 0 ? 0 : _attackSpeedPercent;
            _attackSpeedPercent = _attackSpeedPercent > PropertyConst.MAX_ATTACK_SPEED_PERCENT ? PropertyConst.MAX_ATTACK_SPEED_PERCENT : _attackSpeedPercent;
        }
    }     

    /// <summary>
    /// Held in 0..20 by both the setter and RefreshFiled.
    /// </summary>
    [Range(0, 20)]
    public float _moveSpeed;                                                //#移动速度
    public float moveSpeed
    {
        get
        {
            return _moveSpeed;
        }
        set
        {
            _moveSpeed = value;
            _moveSpeed = _moveSpeed > 20 ? 20 : _moveSpeed;
            _moveSpeed = _moveSpeed < 0 ? 0 : _moveSpeed;
        }
    }                                          


    /// <summary>
    /// Derived in RefreshFiled, which then clamps _currentHealth against it, so lowering max health
    /// also lowers current health.
    /// </summary>
    public float _maxHealth;                                                                                                      //最大生命值
    public float maxHealth
    {
        get
        {
            return _maxHealth;
        }
    }                                        
    public float _currentHealth;                                                                                                  //当前生命值
    /// <summary>
    /// The setter stores the value without clamping. AddHp is the clamped way to change health.
    /// </summary>
    public float currentHealth
    {
        get
        {
            return _currentHealth;
        }
        set
        {
            _currentHealth = value;
        }
    }                                       


    /// <summary>
    /// Health per second. It can be negative if additionRecoverHPS is, in which case Update drains
    /// health but stops at 0.
    /// </summary>
    public float _recoverHPS;        //#扩充新增                                                                                                        //生命恢复
    public float recoverHPS
    {
        get 
        {
            return _recoverHPS;
        }
    }                                      

    public float _phyDodge;                                                                                                            //普通攻击闪避
    public float phyDodge
    {
        get
        {
            return _phyDodge;
        }
    }                                        

    public float _magicDodge;                                                                                                           //魔法闪避
    public float magicDodge
    {
        get
        {
            return _magicDodge;
        }
    }                                        

    /// <summary>
    /// _damageBonus and _damageReduction have no base value; each is just the sum of the bonuses
    /// added by CalculateAdditionProperty.
    /// </summary>
    public float _damageBonus;                                                                                                         //所有伤害增加百分比
    public float damageBonus
    {
        get
        {
            return _damageBonus;
        }
    }                                      

    public float _damageReduction;                                                                                                       //所有伤害减免百分比
    public float damageReduction
    {
        get
        {
            return _damageReduction;
        }
    }                                     

    /// <summary>
    /// Set from _armor through CharactorUtil.CalculatePhyDamageReduce, and only during a refresh.
    /// </summary>
    public float _phyDamageReduce;                                                                                                       //物理伤害减免百分比
    public float phyDamageReduce
    {
        get
        {
            return _phyDamageReduce;
        }
    }

    public float _magicDamageReduce;                                                                                                      //魔法伤害减免百分比
    public float magicDamageReduce
    {
        get
        {
            return _magicDamageReduce;
        }
    }

    /// <summary>
    /// Zeroed and re-summed on each refresh, so any Inspector value is replaced by the bonus total.
    /// </summary>
    [Tooltip("掉宝率,只来源于装备或技能，无初始值")]
    public float treasureRate = 0;                                                                                                    //掉宝率

    /// <summary>
    /// WrapHurtData uses the three vampiric values as percentages: of damage dealt, of the target's
    /// current health and of the target's max health.
    /// </summary>
    public float _vampiricByAttack;                                                                                                          //按伤害比例吸血
    public float vampiricByAttack
    {
        get
        {
            return _vampiricByAttack;
        }
    }                                        
    public float _vampiricByTargetCurrentHP;                                                                                               //按目标当前生命值比例吸血
    public float vampiricByTargetCurrentHP
    {
        get
        {
            return _vampiricByTargetCurrentHP;
        }
    }                         
    public float _vampiricByTargetTotalHP;                                                                                                //按目标总生命值比例吸血
    public float vampiricByTargetTotalHP
    {
        get
        {
            return _vampiricByTargetTotalHP;
        }
    }                            

    /// <summary>
    /// Sum of bonuses only; RefreshFiled zeroes it before re-adding.
    /// </summary>
    public float _cdAccelerationPercent;                                                                                              //cd加速百分比
    public float cdAccelerationPercent
    {
        get
        {
            return _cdAccelerationPercent;
        }
    }                            

    /// <summary>
    /// Applied only in the attackPower getter and never stored into _attackPower, so it survives
    /// RefreshFiled.
    /// </summary>
    public float attackPowerMul = 1;                        //攻击力缩放系数(伤害计算中直接增加攻击力数据)
    public float getHurtMul = 1;                                //受害倍数，大于1，加倍攻击力

    #endregion
    #region 方法

    /// <summary>
    /// Order matters here. The additions must be zeroed before they are re-summed, and the three
    /// attributes must be final before armor, attack speed, attack power, health, regeneration and
    /// magic values are derived from them. OnRefreshProperty is sent only at the end, so receivers
    /// see one consistent set. Repeated calls with the same inputs give the same result because
    /// every accumulator is reset first.
    /// </summary>
    public void RefreshFiled()
    {
        #region 英雄计算中间变量 初始化
        // Resets every accumulator that CalculateAdditionProperty adds to. Skipping any one of
        // them would double-count its bonuses on each refresh.
        additionStrength = 0;
        additionAgility = 0;
        additionIntelligence = 0;
        additionArmor = 0;

        additionAttackRadius = 0;

        additionAttackPower = 0;
       
        additionCrit = 0;
        additionCritAttackPercent = 0;

        additionAttackSpeedPercent = 0;

        additionMoveSpeed = 0;
        additionMoveSpeedPercent = 0;

        additionHealth = 0;
        additionRecoverHPS = 0;

        additionPhyDodge = 0;
        additionMagicDodge = 0;

           _damageBonus = 0;
        _damageReduction = 0;

        additionMagicPower = 0;
        additionMagicResistance = 0;

        treasureRate = 0;

       _vampiricByAttack = 0;
       _vampiricByTargetCurrentHP = 0;
       _vampiricByTargetTotalHP = 0;

       _cdAccelerationPercent = 0;
        #endregion

        #region 计算丰富设计
        // The skill, item and buff sources are skipped when their manager is absent, and
        // CalculateAdditionProperty ignores a null PropertyEntity from any source.
        if (charactor.skillManager != null)
        {
            PropertyEntity skillPropertyAddition = charactor.skillManager.GetPropertyAddition();
            CalculateAdditionProperty(skillPropertyAddition);
        }
        if (charactor.itemManager != null)
        {
            PropertyEntity itemPropertyAddition = charactor.itemManager.GetPropertyAddition();
            CalculateAdditionProperty(itemPropertyAddition);
        }
        if (charactor.buffManager != null)
        {
            PropertyEntity buffPropertyAddition = charactor.buffManager.GetPropertyAddition();
            CalculateAdditionProperty(buffPropertyAddition);
        }
        // Aura effects are looked up for this character from the shared ChaAuraEffectManager.
        PropertyEntity chaAuraPropertyAddition = ChaAuraEffectManager.instance.GetPropertyAddition(charactor);
        CalculateAdditionProperty(chaAuraPropertyAddition);
        #endregion

        float starPercent = 0;

        // Maps star count to a starAdds fraction. 0 stars add nothing, 1 to 4 stars use entries 0
        // to 3, and any other count uses entry 4, so starAdds needs at least five entries.
        if (starCount == 0)
        {
            starPercent = 0;
        }
        else if (starCount == 1)
        {
            starPercent = GameInitConfigUtil.config.starAdds[0];
        }
        else if (starCount == 2)
        {
            starPercent = GameInitConfigUtil.config.starAdds[1];
        }
        else if (starCount == 3)
        {
            starPercent = GameInitConfigUtil.config.starAdds[2];
        }
        else if (starCount == 4)
        {
            starPercent = GameInitConfigUtil.config.starAdds[3];
        }
        else
        {
            starPercent = GameInitConfigUtil.config.starAdds[4];
        }

        #region 计算英雄属性

        // Final attribute = (base + growth*level) * (1 + starPercent) + bonuses, then clamped at
        // 0. Example: base 20, growth 2, level 10 and starPercent 0.2 give 24 + 24 = 48, plus 5
        // from items for 53.
        _strength = (baseStrength * (starPercent+1)) + (upStrength * (1 + starPercent) * level) + additionStrength;

        _strength = _strength < 0 ? 0 : _strength;
       
        _agility = (baseAgility * (starPercent + 1)) + (upAgligity * (1 + starPercent) * level) + additionAgility;
        
        _agility = _agility < 0 ? 0 : _agility;
        
        _intelligence = (baseIntelligence * (starPercent+1)) + (upIntelligence * (1 + starPercent) * level) + additionIntelligence;
        
        _intelligence = _intelligence < 0 ? 0 : _intelligence;

        //护甲 = 基础护甲 + 附加护甲 + 基础敏捷属性 * 每点敏捷提供的护甲值
        _armor = baseArmor + additionArmor + _agility * GameInitConfigUtil.config.addArmorPerAgility;

        //攻击速度还受 敏捷 影响
        additionAttackSpeedPercent += _agility * GameInitConfigUtil.config.addAttackSpeedPercentPerAgility;

        //#计算攻击范围
        _attackRadius = baseAttackRadius + additionAttackRadius;

        //只计算最大的伤害
        _attackPower = baseAttackPower + additionAttackPower;
        // Adds the main attribute to base plus bonus attack power. Agility also fed armor and
        // attack speed percent just above. Example: base 45, bonus 10 and a strength hero with
        // strength 53 give _attackPower 108.
        if (charactorType == CharactorType.Strength)
        {
            _attackPower = _attackPower + strength;
        }
        else if (charactorType == CharactorType.Agility)
        {
            _attackPower = _attackPower + agility;
        }
        else
        {
            _attackPower = _attackPower + intelligence;
        }

        //攻击力 = 基础攻击力 + 额外攻击力

        _crit = 5 + additionCrit;
        // Base crit is a fixed 5, clamped after bonuses to 0..100.
        _crit = _crit < 0 ? 0 : _crit;
        _crit = _crit > 100 ? 100 : _crit;
        // Crit damage starts at a fixed 150 before bonuses.
        _critAttackPercent = 150 + additionCritAttackPercent;

        // 100 means base speed, and agility's share was already added to
        // additionAttackSpeedPercent. The clamp below keeps the result in
        // 0..PropertyConst.MAX_ATTACK_SPEED_PERCENT, and _attackSpeed is derived from the clamped
        // value.
        _attackSpeedPercent = 100 + additionAttackSpeedPercent;

        _attackSpeedPercent = _attackSpeedPercent < 0 ? 0 : _attackSpeedPercent;
        _attackSpeedPercent = _attackSpeedPercent > PropertyConst.MAX_ATTACK_SPEED_PERCENT ? PropertyConst.MAX_ATTACK_SPEED_PERCENT : _attackSpeedPercent;

        //攻击速度一定小于等于最大的攻击速度
        _attackSpeed = ((1f / baseAttackInterval) * _attackSpeedPercent / 100f);

        //移动速度 = 初始值 + 额外移动速度 + 额外移动速度百分比
        _moveSpeed = (baseMoveSpeed + additionMoveSpeed) * (1 + additionMoveSpeedPercent / 100f);
        // The flat bonus is added before the percent multiplies: base 3, +1 flat and +50% give
        // (3+1)*1.5 = 6. The result is held in 0..20, so a percent bonus of -100 or lower stops
        // movement.
        if (_moveSpeed > 20f)
        {
            _moveSpeed = 20f;
        }
        //移动速度 == 0
        if (_moveSpeed < 0)
        {
            _moveSpeed = 0;
        }

        // The percent is relative to the unmodified baseMoveSpeed, so 6 from base 3 reads as 200.
        // A zero base reports 100 instead of dividing by zero.
        if (baseMoveSpeed != 0)
        {
            _moveSpeedPercent = _moveSpeed / baseMoveSpeed * 100f;
        }
        else
        {
            _moveSpeedPercent = 100;
        }

        //最大生命值 = 基础生命值 + 增加生命值
        _maxHealth = baseHealth + additionHealth + strength * PropertyConst.HP_PER_STRENGTH;
        // Max health above adds strength times PropertyConst.HP_PER_STRENGTH to base and bonus
        // health. Current health is not refilled here, only clamped into 0.._maxHealth; Start sets
        // it to full after the first refresh.
        _currentHealth = _currentHealth < 0 ? 0 : _currentHealth;
        _currentHealth = _currentHealth > _maxHealth ? _maxHealth : _currentHealth;

        //生命恢复 = 力量 * 每点力量提供的恢复速度 + 增加生命恢复速度
        _recoverHPS = _strength * PropertyConst.RECOVER_HPPS_PER_STRENGTH + additionRecoverHPS;

        //魔法强度 = 智力 * 每点智力提供的魔法强度 + 额外魔法强度
        _magicPower = _intelligence * PropertyConst.MAGIC_POWER_PER_INTELLIGENCE + additionMagicPower;

        //魔法抗性 = 基础魔法抗性 + 智力 * 每点智力提供的魔法抗性 + 额外魔法抗性
        _magicResistance = baseMagicResistance + _intelligence * PropertyConst.MAGIC_RESISTANCE_PER_INTELLIGENCE + additionMagicResistance;

        //物理闪避
        _phyDodge = basePhyDodge + additionPhyDodge;

        //魔法闪避
        _magicDodge = baseMagicDodge + additionMagicDodge;

        //护甲减免系数
        _phyDamageReduce = CharactorUtil.CalculatePhyDamageReduce(_armor);

        //魔法减免系数
        _magicDamageReduce = CharactorUtil.CalculateMagicReduce(_magicResistance);

        //计算复杂，引发属性刷新时需要做的事情( 担心多个属性，先全部刷新完成在广播)
        SendMessage("OnRefreshProperty", SendMessageOptions.DontRequireReceiver);

        #endregion

    }
    /// <summary>
    /// Adds a possibly negative amount, clamps to 0.._maxHealth and returns the new health.
    /// Example: 480 of 500 plus 50 returns 500, and a large negative amount stops at 0.
    /// </summary>
    public float AddHp(float hpPoint)
    {
        _currentHealth += hpPoint;
        _currentHealth = _currentHealth < 0 ? 0 : _currentHealth;
        _currentHealth = _currentHealth > _maxHealth ? _maxHealth : _currentHealth;
        return _currentHealth;
    }
    /// <summary>
    /// Accumulates one source's bonuses into the addition fields and the bonus-only derived fields.
    /// It only adds, so RefreshFiled must zero those fields first. A null source adds nothing.
    /// </summary>
    void CalculateAdditionProperty(PropertyEntity property)
    {
        if (property == null)
            return;
        additionStrength += property.strength;
        additionAgility += property.agility;
        additionIntelligence += property.intelligence;
        additionMagicPower += property.magicPower;
        additionMagicResistance += property.magicResistance;
        additionArmor += property.armor;
        additionAttackRadius += property.attackRadius;
        additionAttackPower += property.attackPower;
        additionAttackSpeedPercent += property.attackSpeedPercent;
        additionCrit += property.crit;
        additionCritAttackPercent += property.critAttackPercent;
        additionMoveSpeed += property.moveSpeed;
        additionMoveSpeedPercent += property.moveSpeedPercent;
        additionHealth += property.health;
        additionRecoverHPS += property.recoverHPS;
        additionPhyDodge += property.phyDodge;
        additionMagicDodge += property.magicDodge;
        // These stats have no base value, so their bonuses go straight into the final fields
        // rather than into addition fields.
        _damageBonus += property.damageBonus;
        _damageReduction += property.damageReduction;
        treasureRate += property.treasureRate;
        _vampiricByAttack += property.vampiricByAttack;
        _vampiricByTargetCurrentHP += property.vampiricByTargetCurrentHP;
        _vampiricByTargetTotalHP += property.vampiricByTargetTotalHP;
        _cdAccelerationPercent += property.cdAccelerationPercent;
    }
    /// <summary>
    /// 增加经验，检查是否升级
    /// </summary>
    /// <param name="exp"></param>
    public void AddExperience(int exp)
    {
        // At max level nothing happens: the experience is not stored and GameManager is not told.
        if (level < PropertyConst.CHARACTOR_MAX_LEVEL)
        {
            experience += exp;
            // Level is compared before and after, so stats are refreshed only when at least one
            // level was gained. CheckLevel may gain several levels in one call.
            int lastLevel = this.level;
            CheckLevel();
            if (lastLevel != level)
            {
                RefreshFiled();
            }
            // Reaching the cap discards any leftover experience.
            if (level == PropertyConst.CHARACTOR_MAX_LEVEL)
            {
                experience = 0;
            }
            // Called on every gain below the cap, even when no level was gained.
            GameManager.UpdateHeroLevel(charactor);
        }
    }
    /// <summary>
    /// 检查等级是否完成升级
    /// </summary>
    void CheckLevel()
    {
        // Recurses once per level gained, each time paying the cost of the next level out of
        // experience. Example: at level 3 with 250 experience and costs of 100 and 120 for levels
        // 4 and 5, it ends at level 5 with 30 left if level 6 costs more than 30.
        if (level < PropertyConst.CHARACTOR_MAX_LEVEL)
        {
            //检查是否可以升级
            int targetLevel = level + 1;
            int needExp = CharactorUtil.UpLevelNeedExp(targetLevel);
            if (experience >= needExp)
            {
                this.experience = experience - needExp;
                level += 1;
                //升级特效
                if (EFXManager.instance != null)
                    EFXManager.instance.UpLevel(charactor);
                // Each effect is skipped when its singleton is absent; the text tip is placed at
                // charactor.headPoint.
                if(ArtTextTipUtil.instance != null)
                    ArtTextTipUtil.instance.ShowUpLevel(this.charactor.headPoint.position);
                CheckLevel();
            }
        }
        else
        {
            // Clears experience when the character is already at max level.
            experience = 0;
        }

    }
    /// <summary>
    /// Same pattern as AddExperience, applied to stars and capped at 5. When a star is gained,
    /// stats are refreshed and CheckStarCount has already played the level-up effect; otherwise the
    /// soul effect is shown instead.
    /// </summary>
    public void AddSoul(int soul)
    {
        if (starCount < 5)
        {
            soulCount += soul;
            int lastStarCount = starCount;
            CheckStarCount();
            if (lastStarCount != starCount)
            {
                RefreshFiled();
            }
            else
            {
                EFXManager.instance.AddSoul(charactor);
            }

            if (starCount == 5)
            {
                // Leftover souls are discarded once five stars are reached.
                soulCount = 0;
            }
            GameManager.UpdateHeroStar(charactor);
        }

    }
    void CheckStarCount()
    {
        if (starCount < 5)
        {
            // The cost is looked up by the current star count, so going from 2 to 3 stars uses
            // UpStarNeedSoulCount(2), whereas CheckLevel passes the target level.
            int needSoul = CharactorUtil.UpStarNeedSoulCount(starCount);
            if (soulCount >= needSoul)
            {
                soulCount -= needSoul;
                starCount += 1;
                if (EFXManager.instance != null)
                    EFXManager.instance.UpLevel(charactor);
                // Recurses so that one large soul gain can award several stars.
                CheckStarCount();
            }
        }
        else
        {
            soulCount = 0;
        }
    }
    
    /// <summary>
    /// Maps a PropertyType to its getter, so the values are those from the last refresh, with
    /// attackPower scaled by attackPowerMul and moveSpeedPercent recomputed. A type with no case
    /// below returns 0.
    /// </summary>
    public float GetProperty(PropertyType property)
    {
        float result = 0;
        switch ( property )
        {

            case PropertyType.Strength :
                result = this.strength;
                break;
            case PropertyType.Agility :
                result = this.agility;
                break;
            case PropertyType.Intelligence :
                result = this.intelligence;
                break;
            case PropertyType.MagicPower :
                result = this.magicPower;
                break;
            case PropertyType.MagicResistance :
                result = this.magicResistance;
                break;
            case PropertyType.Armor :
                result = this.armor;
                break;
            case PropertyType.AttackRadius :
                result = this.attackRadius;
                break;
            case PropertyType.AttackPower :
                result = this.attackPower;
                break;
            // Returned as a percent where 100 is base speed.
            case PropertyType.AttackSpeedPercent :
                result = this.attackSpeedPercent;
                break;
            case PropertyType.Crit :
                result = this.crit;
                break;
            case PropertyType.CritAttackPercent :
                result = this.critAttackPercent;
                break;
            case PropertyType.MoveSpeedPercent:
                result = this.moveSpeedPercent;
                break;  
            // HP maps to maximum health, not current health.
            case PropertyType.HP :
                result = this.maxHealth;
                break;
            case PropertyType.RecoverHPS :
                result = this.recoverHPS;
                break;
            case PropertyType.PhyDodge :
                result = this.phyDodge;
                break;
            case PropertyType.MagicDodge :
                result = this.magicDodge;
                break;
            case PropertyType.DamageBonus :
                result = this.damageBonus;
                break;
            case PropertyType.TreasureRate :
                result = this.treasureRate;
                break;
            case PropertyType.VampiricByAttack :
                result = this.vampiricByAttack;
                break;
            case PropertyType.VampiricByTargetCurrentHP :
                result = this.vampiricByTargetCurrentHP;
                break;
            case PropertyType.VampiricByTargetTotalHP :
                result = this.vampiricByTargetTotalHP;
                break;
            case PropertyType.CdAccelerationPercent :
                result = this.cdAccelerationPercent;
                break;
        }
        return result;
    }
    #endregion

    #region MonoBehaviour Funcs

    /// <summary>
    /// Needs Init to have run first. Health starts full only after RefreshFiled has computed max
    /// health.
    /// </summary>
    void Start()
    {
        RefreshFiled();
        _currentHealth = maxHealth;
    }

    void Update()
    {
        // Regeneration and the reFresh toggle run only while the character is enabled, and health
        // is clamped to 0.._maxHealth every frame.
        if (charactor.enableCharactor)
        {
            // _recoverHPS is a per-second rate: 2 per second at 60 frames per second adds about
            // 0.033 each frame.
            _currentHealth += _recoverHPS * Time.deltaTime;
            _currentHealth = _currentHealth > _maxHealth ? _maxHealth : _currentHealth;
            _currentHealth = _currentHealth < 0 ? 0 : _currentHealth;

            if (reFresh)
            {
                reFresh = false;
                RefreshFiled();
            }
        }
    }
    #endregion

    /// <summary>
    /// Computes the same stats as RefreshFiled from base values alone. It gathers no skill, item,
    /// buff or aura bonuses, applies no star multiplier, omits baseMagicResistance, sends no
    /// message, and ends by filling current health to the new maximum.
    /// </summary>
    public void TestCalculate()
    {

        #region 英雄计算中间变量 初始化
        additionStrength = 0;
        additionAgility = 0;
        additionIntelligence = 0;
        additionArmor = 0;

        additionAttackRadius = 0;

        additionAttackPower = 0;

        additionCrit = 0;
        additionCritAttackPercent = 0;

        additionAttackSpeedPercent = 0;

        additionMoveSpeed = 0;
        additionMoveSpeedPercent = 0;

        additionHealth = 0;
        additionRecoverHPS = 0;

        additionPhyDodge = 0;
        additionMagicDodge = 0;

        _damageBonus = 0;
        _damageReduction = 0;

        additionMagicPower = 0;
        additionMagicResistance = 0;

        treasureRate = 0;

        _vampiricByAttack = 0;
        _vampiricByTargetCurrentHP = 0;
        _vampiricByTargetTotalHP = 0;

        _cdAccelerationPercent = 0;
        #endregion

        #region 计算英雄属性
        // Without stars, base 20, growth 2 and level 10 give 40; the additions are all zero here.
        _strength = this.baseStrength + this.upStrength * level + additionStrength;
        _strength = _strength < 0 ? 0 : _strength;
        _agility = this.baseAgility + this.upAgligity * level + additionAgility;
        _agility = _agility < 0 ? 0 : _agility;
        _intelligence = this.baseIntelligence + this.upIntelligence * level + additionIntelligence;
        _intelligence = _intelligence < 0 ? 0 : _intelligence;


        _armor = baseArmor + additionArmor + (_agility * GameInitConfigUtil.config.addArmorPerAgility);

        //攻击速度还受 敏捷 影响
        additionAttackSpeedPercent += _agility * GameInitConfigUtil.config.addAttackSpeedPercentPerAgility;

        //#计算攻击范围
        _attackRadius = this.baseAttackRadius + additionAttackRadius;

        //只计算最大的伤害
        _attackPower = (this.baseAttackPower + additionAttackPower);
        if (charactorType == CharactorType.Strength)
        {
            _attackPower = _attackPower + strength;
        }
        else if (charactorType == CharactorType.Agility)
        {
            _attackPower = _attackPower + agility;
        }
        else
        {
            _attackPower = _attackPower + intelligence;
        }

        _crit = 5 + additionCrit;
        _crit = _crit < 0 ? 0 : _crit;
        _crit = _crit > 100 ? 100 : _crit;
        _critAttackPercent = 150 + additionCritAttackPercent;

        //通过攻击速度算出普通攻击的间隔
        _attackSpeedPercent = 100 + additionAttackSpeedPercent;

        _attackSpeedPercent = _attackSpeedPercent < 0 ? 0 : _attackSpeedPercent;
        _attackSpeedPercent = _attackSpeedPercent > PropertyConst.MAX_ATTACK_SPEED_PERCENT ? PropertyConst.MAX_ATTACK_SPEED_PERCENT : _attackSpeedPercent;

        //攻击速度一定小于等于最大的攻击速度
        _attackSpeed = ((1f / baseAttackInterval) * _attackSpeedPercent / 100f);

        //移动速度 = 初始值 + 额外移动速度 + 额外移动速度百分比
        _moveSpeed = (this.baseMoveSpeed + additionMoveSpeed) * (1 + additionMoveSpeedPercent / 100f);
        if (_moveSpeed > 20f)
        {
            _moveSpeed = 20f;
        }
        //移动速度 == 0
        if (_moveSpeed < 0)
        {
            _moveSpeed = 0;
        }

        if (this.baseMoveSpeed != 0)
        {
            _moveSpeedPercent = _moveSpeed / this.baseMoveSpeed * 100f;
        }
        else
        {
            _moveSpeedPercent = 100;
        }

        //最大生命值 = 基础生命值 + 增加生命值
        _maxHealth = (baseHealth + additionHealth + this.strength * PropertyConst.HP_PER_STRENGTH);
        _currentHealth = _currentHealth < 0 ? 0 : _currentHealth;
        _currentHealth = _currentHealth > _maxHealth ? _maxHealth : _currentHealth;

        //生命恢复 = 力量 * 每点力量提供的恢复速度 + 增加生命恢复速度
        _recoverHPS = (_strength * PropertyConst.RECOVER_HPPS_PER_STRENGTH + additionRecoverHPS);

        //魔法强度 = 智力 * 每点智力提供的魔法强度 + 额外魔法强度
        _magicPower = _intelligence * PropertyConst.MAGIC_POWER_PER_INTELLIGENCE + additionMagicPower;

        //魔法抗性 = 智力 * 每点智力提供的魔法抗性 + 额外魔法抗性
        _magicResistance = this._intelligence * PropertyConst.MAGIC_RESISTANCE_PER_INTELLIGENCE + additionMagicResistance;

        //物理闪避
        _phyDodge = basePhyDodge + additionPhyDodge;

        //魔法闪避
        _magicDodge = baseMagicDodge + additionMagicDodge;

        //护甲减免系数
        _phyDamageReduce = CharactorUtil.CalculatePhyDamageReduce(_armor);

        //魔法减免系数
        _magicDamageReduce = CharactorUtil.CalculateMagicReduce(_magicResistance);

        // Unlike RefreshFiled, this resets health to full.
        _currentHealth = _maxHealth;

        #endregion
    }

    /// <summary>
    /// Applies this character's life steal only to a hit that was not missed, came from a normal
    /// attack and was dealt by this character. Each percentage term is truncated to int separately
    /// before summing. Example: 10% of 250 damage gives 25, plus 2% of a 1000 max-health target
    /// gives 20, so AddHp restores 45.
    /// </summary>
    public void WrapHurtData(HurtData hd)
    {
        if(hd.miss == false && hd.fromType == HurtFromType.NormalAttack && hd.from == charactor)
        {
            int vampiricHP = 0;
            //攻击者
            //吸血=vampiricByAttack+vampiricByTargetTotalHP+vampiricByTargetCurrentHP;
            vampiricHP += (int)(this.vampiricByAttack * hd.point / 100);
            // Both target-health terms are skipped when there is no target.
            if(hd.to != null)
            {
                vampiricHP += (int)(this.vampiricByTargetTotalHP * hd.to.property.maxHealth / 100);
                vampiricHP += (int)(this.vampiricByTargetCurrentHP * hd.to.property.currentHealth / 100);
            }
            // A total of 0 or below heals nothing and shows no effect.
            if(vampiricHP > 0)
            {
                this.AddHp(vampiricHP);
                // Passes to the vampiric effect whether the character faces right.
                if(charactor.faceDirection == DirectionType.Right)
                {
                    EFXManager.instance.ShowVampiric(charactor, true);
                }
                else
                {
                    EFXManager.instance.ShowVampiric(charactor, false);
                }
            }
        }

    }
    /// <summary>
    /// Must be called before Start or Update runs, since both read charactor.
    /// </summary>
    public void Init(BaseCharactor cha)
    {
        charactor = cha; 
    }
}
