/*
 * Show only activates the object; this class never deactivates it.
 */
using UnityEngine;

public class LevelUpEFX : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
