/*
 * Side-menu tab button that reports clicks to the MainPanel above it. It switches its Animator
 * "selected" flag and can swap its icon sprite and size. Setup is lazy in CheckInit, so calls made
 * before Awake still work. SendClick triggers the same click path without a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftMenuBtt : MonoBehaviour {
    public SoundData sound;
    public bool toggleIcon;
    public Sprite normalIcon;
    public Sprite selectedIcon;
    public Vector2 normalSize;
    public Vector2 selectedSize;

    private Animator _ani;
    private Button _btt;
    private MainPanel _panel;
    private Image _icon;
    private RectTransform _iconRt;
    private bool _init;
    private bool _playSound = true;

    void Awake() {
        CheckInit();
    }

    /// <summary>
    /// Registered on the Button's onClick in CheckInit; it tells the panel first so that the
    /// previous tab is cancelled before this one is marked selected.
    /// </summary>
    public virtual void OnClick() {
        CheckInit();
        if(_panel != null) {
            _panel.OnLeftMenutBttClick(this);
            Select();
        }
        if(_playSound && sound != null && sound.clip != null && GlobalSoundManager.instance != null) {
            GlobalSoundManager.instance.PlaySound(sound);
        }
        // The silence set by SendClick lasts for this one click only.
        _playSound = true;
    }

    void Select () {
        _ani.SetBool("selected", true);
        if(toggleIcon) {
            _icon.sprite = selectedIcon;
            _iconRt.sizeDelta = selectedSize;
        }
    }

    public void SendClick() {
        CheckInit();
        _playSound = false;
        // Going through the Button's submit path runs OnClick via onClick, so a programmatic click
        // behaves like a real one apart from the sound.
        _btt.OnSubmit(null);
    }

    public void CancelSelect() {
        CheckInit();
        _ani.SetBool("selected", false);
        if(toggleIcon) {
            _icon.sprite = normalIcon;
            _iconRt.sizeDelta = normalSize;
        }
    }

    void CheckInit() {
        if(!_init) {
            _init = true;
            _btt = GetComponent<Button>();
            _ani = GetComponent<Animator>();
            _panel = GetComponentInParent<MainPanel>();
            _btt.onClick.AddListener(OnClick);
            // The icon is the first Image found under the child named "frame".
            _icon = transform.FindChild("frame").GetComponentInChildren<Image>();
            _iconRt = _icon.GetComponent<RectTransform>();
        }
    }
}
