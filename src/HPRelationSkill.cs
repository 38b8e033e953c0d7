/*
 * Grants a property bonus in steps of lost health. Each lostHPPercent of max health lost adds one
 * more step of the level's value to resultProperty, which can be scaled by another property.
 */
using UnityEngine;

public class HPRelationSkill : ValueSkill
{
    [Range(0, 100)]
    public float lostHPPercent;
    [Tooltip("是否关联")]
    public bool relation;
    [Tooltip("使用百分比？关联属性时才起作用")]
    public bool percent;
    [Tooltip("关联的属性")]
    public PropertyType relationProperty;
    [Tooltip("作用的属性")]
    public PropertyType resultProperty;

    private int count;
    private PropertyEntity property = new PropertyEntity();

    public override PropertyEntity GetPropertyAddition()
    {
        return property;
    }

    private void Update()
    {
        if (cha.enableCharactor && level > 0)
        {
            float lostHP = cha.property.maxHealth - cha.property.currentHealth;
            // Example: max 1000, current 700 and lostHPPercent 10 give 0.3 / 10 * 100 = 3 steps.
            // Truncation drops any partial step.
            int newCount = (int)(lostHP / cha.property.maxHealth / lostHPPercent * 100);
            if (count != newCount)
            {
                count = newCount;
                float tempValue = levelDatas[level - 1].value;

                if (relation)
                {
                    if (percent)
                    {
                        tempValue /= 100f;
                    }
                    // With percent set, a value of 5 becomes 5% of the related property, e.g. 5 /
                    // 100 * 200 = 10 per step.
                    tempValue *= cha.property.GetProperty(relationProperty);
                }


                property.Set(resultProperty, tempValue * count);

                cha.property.RefreshFiled();
            }
        }
    }
}
