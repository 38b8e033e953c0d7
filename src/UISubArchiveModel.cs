/*
 * One sub-archive entry; UISubArchiveRecord treats runTime as seconds and icon as a key for
 * MainUIBattleNetPanel.GetIcon.
 */
using UnityEngine;

[System.Serializable]
public class UISubArchiveModel {
    public string subId;
    public string alias;
    public int runTime;
    public string icon;
}
