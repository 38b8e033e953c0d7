/*
 * Adds to one property a value derived from another property or from current health, recomputed on
 * every GetPropertyAddition call.
 */
using UnityEngine;

/// <summary>
/// 根据某属性，影响另一个属性的buff
/// </summary>
public class PropertyRelationBuff : BaseBuff
{
    [Tooltip("关联的属性")]
    public PropertyType relationProperty;

    [Tooltip("影响的属性")]
    public PropertyType resultProperty;

    [Tooltip("结果是否是增加")]
    public bool add=true;

    [Tooltip("关联当前血量，则不计算关联属性")]
    public bool relationCurrentHP;

    [Tooltip("是否按百分比计算")]
    public bool percent=true;


    protected PropertyEntity addProperty;
    protected override void Enter()
    {
        base.Enter();
        addProperty = new PropertyEntity();
    }

    public override PropertyEntity GetPropertyAddition()
    {
        // Source value times amount, divided by 100 in percent mode and negated when add is false:
        // a source of 80 with amount 25 gives 20. Relies on Enter having created addProperty.
        float resultProp = 0;
        if (relationCurrentHP)//根据当前血量计算
        {
            resultProp = buffManager.charactor.property.currentHealth*amount;
        }
        else//根据属性计算
        {
            resultProp = buffManager.charactor.property.GetProperty(relationProperty)*amount;
        }

        if (percent)
        {
            resultProp= resultProp/100f;
        }

        if (add)
        {
            addProperty.Set(resultProperty, resultProp);
        }
        else
        {
            addProperty.Set(resultProperty, -resultProp);   
        }
        // While inactive, the value is still written to addProperty but null is returned.
        if (_active)
        {
            return  property + addProperty;
        }
        return null;
    }
}
