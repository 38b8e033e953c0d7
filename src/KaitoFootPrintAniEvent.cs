/*
 * Lets an animation event end a footprint ring by destroying its object.
 */
using UnityEngine;

public class KaitoFootPrintAniEvent : MonoBehaviour
{
    public KaitoFootPrintRing footRing;

    public void FadeOut()
    {
        footRing.RemoveSelf();
    }
}
