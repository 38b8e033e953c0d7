/*
 * Swaps the material on the child SpriteRenderers that GlobalUtil selects and can revert them to
 * spriteDefaultMaterial after a delay; the renderer list is gathered once, on first use, and
 * reused afterwards.
 */
using UnityEngine;

public class SwitchShader : MonoBehaviour
{

    Material _spriteDefaultMaterial;

    public Material spriteDefaultMaterial
    {
        get { return _spriteDefaultMaterial; }
        set { _spriteDefaultMaterial = value; }
    }

    System.Collections.Generic.List<SpriteRenderer> sRenders;

    void GetChildrenRenders()
    {
        if (null == sRenders)
        {
            sRenders = GlobalUtil.GetCanSwitchSpriteRendersFromChildren(transform);
        }
    }

    public void SwitchToForEver(Material targetM)
    {
        _spriteDefaultMaterial = targetM;
        SwitchTo(targetM, 0);
    }

    public void SwitchTo(Material targetM)
    {
        SwitchTo(targetM, 0);
    }

    public void SwitchTo(Material targetM, float time)
    {
        GetChildrenRenders();
        // Cancels any pending revert so that an earlier timed switch cannot undo this one.
        CancelInvoke();
        for (int i = 0; i < sRenders.Count; i++)
        {
            sRenders[i].material = targetM;
        }
        if (time > 0)
        {
            // The string must match SWitchToDefault exactly; a time of zero or less leaves targetM
            // in place.
            Invoke("SWitchToDefault", time);
        }
    }

    void SWitchToDefault()
    {
        for (int i = 0; i < sRenders.Count; i++)
        {
            sRenders[i].material = _spriteDefaultMaterial;
        }
    }

}
