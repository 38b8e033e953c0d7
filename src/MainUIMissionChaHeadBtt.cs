/*
 * Head icon for one enemy on the map info panel: it holds either a character with its level or the
 * above-level-30 marker, and a click plays a sound and asks the map info panel to open the tooltip
 * for it. Setting gt30Drop to true clears the character and swaps in the marker icon, and
 * SetCharacotr swaps back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIMissionChaHeadBtt : MonoBehaviour, IPointerClickHandler {

    public SoundData clickSound;

    public Image icon;

    public Image gt30DropIcon;


    private BaseCharactor _chaPre;

    private int _level;

    private bool _gt30Drop;

    public MainUIMissionMapInfoPanel mapinfoPanel;

    public bool gt30Drop
    {
        get
        {
            return _gt30Drop;
        }
        set {

            _gt30Drop = value;

            if (value) {

                // The marker replaces any character, so a click shows the description text instead
                // of character info.
                _chaPre = null;
                if (gt30DropIcon != null)
                {
                    gt30DropIcon.gameObject.SetActive(true);
                    icon.gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetCharacotr(BaseCharactor newCha, int level)
    {
        // 使得对象总是激活
        gameObject.SetActive(true);
        this._chaPre = newCha;
        this._level = level;
        if (this._chaPre == null)
        {
            // A null character hides the whole button, which is how unused slots disappear.
            this.gameObject.SetActive(false);
        } else {
            icon.sprite = _chaPre.icon;
            icon.gameObject.SetActive(true);

            if (gt30DropIcon != null)
            {
                gt30DropIcon.gameObject.SetActive(false);
            }
        }

    }

    public BaseCharactor chaPre
    {
        get { return _chaPre; }
    }

    public int level
    {
        get { return _level; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(clickSound);
        // 在信息显示框显示敌人的基础信息
        if ( this._chaPre != null || this.gt30Drop)
        {
            mapinfoPanel.ShowChaInfo(this);
        }
    }
}
