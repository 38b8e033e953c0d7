/*
 * Each frame, sets the bar width to the hero's share of health times maxWidth, or to zero with no
 * hero or a dead one.
 */
using UnityEngine;

public class SUIBottomHeroHPBar : MonoBehaviour {

    public RectTransform bar;
    private BaseCharactor _hero;
    private Vector2 size;

    public float maxWidth=90;

    public void SetHero(BaseCharactor hero){
        _hero=hero;
    }

	void Update () {
        size=bar.sizeDelta;
        if(_hero==null||_hero.dead){
            size.x=0;
        }else{
            // Example: 45 of 100 health with maxWidth 90 gives a width of 40.5.
            size.x=maxWidth*_hero.property.currentHealth/_hero.property.maxHealth;
        }
        bar.sizeDelta=size;
     }
}
