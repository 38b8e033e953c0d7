/*
 * Each frame, shows the eye sprite at full opacity while the character has a buff named
 * listenBuffName, and hides it (alpha 0) otherwise.
 */
using UnityEngine;

public class CrowBody : CharactorBody
{
    public string listenBuffName;

    public SpriteRenderer eye;

    public void SetBowColorAlpha(float a)
    {
        var bowColor = eye.color;
        bowColor.a = a;
        eye.color = bowColor;
    }

    void Update()
    {
        if (charactor != null)
        {
            var hasBuff = false;
            // Null entries in the buff list are skipped, and the scan stops at the first buff
            // whose name matches.
            for (int i = 0; i < charactor.buffManager.buffs.Count; i++)
            {
                if (charactor.buffManager.buffs[i] != null && charactor.buffManager.buffs[i].buffName == listenBuffName) { hasBuff = true; break; }
            }
            if (hasBuff)
            {
                SetBowColorAlpha(1);
            }
            else
            {
                SetBowColorAlpha(0);
            }
        }


    }
}
