/*
 * Shows and hides a shield visual by toggling an animator bool and turning its sprite objects on
 * or off. It can also hide single sprites by index, so the shield looks worn down as it takes
 * damage.
 */
using UnityEngine;

public class MagicShieldEffect : MonoBehaviour
{
    public Animator ani;

    public string aniParam = "shield";

    public SpriteRenderer[] spriteRenders = new SpriteRenderer[3];

    public void Show()
    {
        ani.SetBool(aniParam, true);
        for (int i = 0; i < spriteRenders.Length; i++)
        {
            spriteRenders[i].gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        ani.SetBool(aniParam, false);
        for (int i = 0; i < spriteRenders.Length; i++)
        {
            spriteRenders[i].gameObject.SetActive(false);
        }
    }

    public void HideSprite(int index)
    {
        spriteRenders[index].gameObject.SetActive(false);
    }
}
