/*
 * One slot in the sub-archive panel. Init fills it from a UISubArchiveModel, or for null turns it
 * into an empty slot with only the create button. A filled slot shows the alias, play time and
 * icon. When its alias equals WWWNetwork.alias, it is highlighted and has no load button. The
 * buttons call back into MainUIArchiveManager, loading by alias or opening the create panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Syrivel.Utils;

public class UISubArchiveRecord : MonoBehaviour {
    public Button newBtt;
    public Button loadBtt;
    public Image icon;
    public Text aliasLabel;
    public Text runTimeLabel;
    public GameObject lightBorder;
    public GameObject lockedIcon;
    public GameObject infoRoot;

    UISubArchiveModel _subArchiveModel;

    public string hourTipKey = "time.hour";
    public string minuteTipKey = "time.minute";

    /// <summary>
    /// On enable, if this slot's alias matches evbetoEntity's chaName, the icon is refreshed from
    /// that entity. It falls back to allIcons[0].
    /// </summary>
    void OnEnable()
    {
        if (_subArchiveModel != null && MainUIBattleNetPanel.instance.evbetoEntity != null && _subArchiveModel.alias == MainUIBattleNetPanel.instance.evbetoEntity.chaName)
        {
            Sprite iconSprite = null;
            if (MainUIBattleNetPanel.instance.evbetoEntity.icon != null)
            {
                iconSprite = MainUIBattleNetPanel.GetIcon(MainUIBattleNetPanel.instance.evbetoEntity.icon);
            }
            if (iconSprite == null)
            {
                iconSprite = MainUIBattleNetPanel.allIcons[0];
            }
            icon.sprite = iconSprite;
        }
    }

    public void Init(UISubArchiveModel subAchiveModel)
    {
        // The model is kept so that Load and OnEnable can use its alias later.
        _subArchiveModel = subAchiveModel;
        if (subAchiveModel != null)
        {
            infoRoot.SetActive(true);
            lockedIcon.SetActive(false);
            newBtt.gameObject.SetActive(false);
            if (subAchiveModel.alias == WWWNetwork.alias)
            {
                loadBtt.gameObject.SetActive(false);
                lightBorder.SetActive(true);
            }
            else
            {
                lightBorder.SetActive(false);
                loadBtt.gameObject.SetActive(true);
            }
            aliasLabel.text = subAchiveModel.alias;
            // runTime is in seconds: 3725 gives 1 hour and 125 / 60 = 2 minutes; leftover seconds
            // are dropped.
            int hour = subAchiveModel.runTime / 3600;
            int minute = (subAchiveModel.runTime % 3600) / 60;
            runTimeLabel.text = hour + LanguageUtil.GetUIValue(hourTipKey) + minute + LanguageUtil.GetUIValue(minuteTipKey);
            Sprite iconSprite = null;
            if (subAchiveModel.icon != null)
            {
                iconSprite = MainUIBattleNetPanel.GetIcon(subAchiveModel.icon);
            }
            // A missing or unknown icon falls back to the first entry of
            // MainUIBattleNetPanel.allIcons.
            if (iconSprite == null)
            {
                iconSprite = MainUIBattleNetPanel.allIcons[0];
            }
            icon.sprite = iconSprite;
        }
        else
        {
            lockedIcon.SetActive(true);
            infoRoot.SetActive(false);
            newBtt.gameObject.SetActive(true);
            loadBtt.gameObject.SetActive(false);
        }
    }

    public void Load()
    {
        // Empty slots have no model, so Load does nothing for them.
        if (_subArchiveModel != null)
        {
            MainUIArchiveManager.instance.Load(_subArchiveModel.alias);
        }
    }

    public void NewSub()
    {
        MainUIArchiveManager.instance.ShowNewPanel(true);
    }
}
