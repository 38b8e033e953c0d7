/*
 * A sign-in day button: a click plays a sound and selects it, and each frame its icon colour shows
 * whether signs[index] in the archive is nonzero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class USignBaseBtt  : MonoBehaviour, IPointerClickHandler
{
    public SoundData sound;
    public GameObject rewardPanel;
    public GameObject lightFrame;
    public Image icon;
    public Color normalColor;
    public Color signedColor;
    public int index;

    /// <summary>
    /// Shared by every button of this type, so selecting one closes the previously selected
    /// button's reward panel and light frame.
    /// </summary>
    protected static USignBaseBtt _currentBtt;
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);
        Select();
    }
    public void Select()
    {
        if (_currentBtt != null)
        {
            _currentBtt.rewardPanel.SetActive(false);
            _currentBtt.lightFrame.SetActive(false);
        }
        _currentBtt = this;
        rewardPanel.SetActive(true);
        lightFrame.SetActive(true);
    }

    private void Update()
    {
        if(GameManager.archive.otherData.signData.signs[index] == 0)
        {
            icon.color = normalColor;
        }
        else
        {
            icon.color = signedColor;
        }
    }
}
