/*
 * Clears the wearer's debuffs every cd seconds; nextTime starts at 0, so the first clear happens
 * on the first frame.
 */
using UnityEngine;

public class DebuffClearEffect : AEffect
{
    private float nextTime = 0;
    public float cd = 2;
    private void Update()
    {
        if (cha != null && nextTime < Time.time)
        {
            nextTime = Time.time + cd;
            cha.buffManager.ClearDebuff();
        }
    }
}
