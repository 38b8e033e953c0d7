/*
 * Implements a selectable UI button. OnClick, reached directly or through BttUp, ignores locked
 * buttons, deselects the previous button when singleSelect is on, fires selectEvent and recolors
 * its own border. The current selection lives in one static field shared by all instances, behind
 * a virtual property that subclasses can redirect. CheckInit looks up components on first use, so
 * Select, CancelSelect and icon also work before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBaseBtt : AUIBtt
{
    public bool locked;
    public Color normalColor = Color.gray;
    public Color selectedColor = Color.yellow;
    public bool changeColor = true;
    public bool singleSelect = true;
    protected Button  _btt;
    protected Image _border;
    protected Image _icon;
    /// <summary>
    /// This field is shared by every instance, so only one button counts as current unless
    /// currentBtt is overridden.
    /// </summary>
    static UIBaseBtt _currentBtt;
    bool init;
    // Use this for initialization
    protected virtual void Awake()
    {
        CheckInit();
    }

    public virtual void OnClick()
    {
        if (locked)
        {
            return;
        }
       
        if (currentBtt != this && currentBtt != null && singleSelect)
        {
            currentBtt.CancelSelect();
        }
        // The event fires before this button becomes current, so handlers still see the old
        // currentBtt.
        if (selectEvent != null)
        {
            selectEvent(this);
        }
        Select();
        currentBtt = this;
    }

    public override void BttUp(bool playSound)
    {
        OnClick();
        if (playSound)
        {
            PlayBttUpSound();
        }
    }

    public override void BttOverUp()
    {

    }

    public override void BttTouchMoved()
    {

    }

    public override void BttLongPressed()
    {

    }

    public void Select()
    {
        CheckInit();
        if (changeColor)
        {
            _border.color = selectedColor;
        }
       
    }

    public void CancelSelect()
    {
        CheckInit();
        if (changeColor)
        {
            _border.color = normalColor;
        }     
        // The shared selection is cleared only if it points at this button.
        if (currentBtt == this)
        {
            currentBtt = null;
        }
    }

    public virtual UIBaseBtt currentBtt
    {
        get
        {
            return _currentBtt;
        }
        set
        {
            _currentBtt = value;
        }
    }

    public Image icon
    {
        get
        {
            CheckInit();
            return _icon;
        }
    }

    protected void CheckInit()
    {
        if (!init)
        {
            init = true;
            _border = GetComponent<Image>();
            // A child named "Icon" with an Image is required; without one this line throws.
            _icon = transform.FindChild("Icon").GetComponent<Image>();
            _btt = GetComponent<Button>();
        }
    }

    /// <summary>
    /// Unlike icon, this getter does not call CheckInit and returns null until initialization has
    /// run.
    /// </summary>
    public Image border
    {
        get
        {
            return _border;
        }
    }
}
