/*
 * Holds yes and no sounds for dialog buttons and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 用来根据声音 通控制对话框统一点击按钮时的声音
/// </summary>
public class UIYesOrNoBtt : MonoBehaviour {
    public SoundData yesSound;
    public SoundData noSound;
}
