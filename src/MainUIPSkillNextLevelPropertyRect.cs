/*
 * Shows a skill's next-level description together with the total stars it requires, using the
 * PropertyRect layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIPSkillNextLevelPropertyRect : PropertyRect
{
    public Text need;

    public void Set(string des, int needStars)
    {
        // CheckInit runs before the inherited value text is written, and ResetRect after both
        // texts are set.
        CheckInit();
        value.text = des;
        need.text = needStars + string.Empty;
        ResetRect();
    }
}
