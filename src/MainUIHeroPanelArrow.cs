/*
 * Slides a marker vertically toward the skill or equipment position, depending on whether the hero
 * panel's skill button reports IsShow(). Each frame it moves lerpFactor of the remaining distance,
 * so with 0.5 a gap of 100 becomes 50, then 25, then 12.5; it approaches the target without quite
 * reaching it, and its speed depends on frame rate.
 */
using UnityEngine;

public class MainUIHeroPanelArrow : MonoBehaviour 
{
    public Transform equipmentPos;
    public Transform skillPos;

    public float lerpFactor = .5f;

    void Update()
    {
        if (MainUIHeroPanel.instance != null)
        {
            float targetY;
            if (MainUIHeroPanel.instance.skillBtt.IsShow())
            {
                targetY = skillPos.position.y;
            }
            else
            {
                targetY = equipmentPos.position.y;
            }

            float tempY = Mathf.Lerp(transform.position.y, targetY, lerpFactor);
            Vector3 tempPos = transform.position;
            tempPos.y = tempY;
            transform.position = tempPos;
        }
    }

}
