/*
 * Container that MainUIArchiveManager deserializes the sub-archive list reply into; it starts as
 * an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UISubArchiveListModel
{
    public List<UISubArchiveModel> list = new List<UISubArchiveModel>();
}
