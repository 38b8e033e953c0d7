/*
 * Result panel for a mystic shop draw. ShowItem activates the root, opens the animator, fills the
 * item slot and plays a sound; Hide only starts the closing animation.
 */
using UnityEngine;

/// <summary>
/// mystic商店的抽取物品结果面板
/// </summary>
public class MainUIMysticShopResultItemPanel : MonoBehaviour
{
    private static MainUIMysticShopResultItemPanel _instance;
    public static MainUIMysticShopResultItemPanel instance
    {
        get
        {
            return _instance;
        }
    }
	
	public GameObject panelRoot;
    public SoundData showSound;
    public SoundData hideSound;

    public Animator ani;
    public string aniParam = "open";
    public MainUIMysticShopItemBtt itemBtt;

    void Awake()
    {
        _instance = this;
    }

    public void ShowItem(ItemEntity item)
    {
        panelRoot.SetActive(true);
        ani.SetBool(aniParam, true);
        itemBtt.SetItem(item);
        GlobalSoundManager.instance.PlaySound(showSound);
    }

    public void Hide()
    {
        GlobalSoundManager.instance.PlaySound(hideSound);
        ani.SetBool(aniParam, false);
    }

    /// <summary>
    /// Deactivates panelRoot once the hide animation is done; until then the root stays active.
    /// </summary>
    public void FinishHideAni()
    {
        panelRoot.SetActive(false);
    }
}
