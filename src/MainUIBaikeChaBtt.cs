/*
 * One head cell in the bestiary grid. SetHero shows the enemy's icon, or a placeholder when given
 * null. Only a cell that has an enemy reacts to a click by selecting itself. The static
 * _currentBtt allows one selection across all cells: selecting a cell unlights the previous one
 * and reports the new one to MainUIBaikePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIBaikeChaBtt : MonoBehaviour, IPointerClickHandler {
    public SoundData clickSound;
    public SoundData noClickSound;
    public GameObject lightBorder;
    public Image icon;
    public Image noneIcon;

    BaseCharactor _heroPre;
    /// <summary>
    /// Shared by every cell; holds the cell selected last.
    /// </summary>
    static MainUIBaikeChaBtt _currentBtt;

    public static MainUIBaikeChaBtt currentBtt
    {
        get
        {
            return _currentBtt;
        }
    }

    public void SetHero(BaseCharactor newHeroPre)
    {
        _heroPre = newHeroPre;
        if (_heroPre != null)
        {
            icon.gameObject.SetActive(true);
            noneIcon.gameObject.SetActive(false);
            icon.sprite = _heroPre.icon;
        }
        else
        {
            icon.gameObject.SetActive(false);
            noneIcon.gameObject.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_heroPre != null)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
            Select();
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }

    public void Select()
    {
        if (_currentBtt != null && _currentBtt != this)
        {
            _currentBtt.SelectShow(false);
        }
        MainUIBaikePanel.instance.currentChaBtt = this;
        SelectShow(true);
        _currentBtt = this;
    }

    public void SelectShow(bool show)
    {
        lightBorder.SetActive(show);
    }

    public BaseCharactor hero
    {
        get
        {
            return _heroPre;
        }
    }
}
