/*
 * Character body whose bow sprite can be faded by setting only its alpha.
 */
using UnityEngine;

public class DeloraBody : CharactorBody
{
    public SpriteRenderer bow;

    public void SetBowColorAlpha(float a)
    {
        var bowColor = bow.color;
        bowColor.a = a;
        bow.color = bowColor;
    }
}
