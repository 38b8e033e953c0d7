/*
 * Forwards a Cure call made on this object to the assigned CureBuff, which heals by its amount.
 */
using UnityEngine;

public class CureBuffAnimator : MonoBehaviour
{
    public CureBuff cureBuff;
    private void Cure()
    {
        cureBuff.Cure();
    }
}
