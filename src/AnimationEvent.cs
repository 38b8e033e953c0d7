/*
 * Relays the end of an attack animation to the character that owns the CharactorBody found on this
 * object or its parent.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour
{

    private CharactorBody body;
    void Awake()
    {
        body = transform.GetComponent<CharactorBody>();
        if (body == null)
        {
            if (transform.parent != null)
            {
                body = transform.parent.GetComponent<CharactorBody>();
            }
        }
    }

    void OnAttackFinish()
    {
        if (body != null && body.charactor != null)
        {
            // DontRequireReceiver keeps SendMessage from logging an error when no component on the
            // character defines OnAttackAnimationFinish.
            body.charactor.SendMessage("OnAttackAnimationFinish", SendMessageOptions.DontRequireReceiver);
        }
    }

    void attack_sound()
    {
        
    }

    void Hurt()
    {
        
    }
}
