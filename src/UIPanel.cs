/*
 * Abstract base for panels; subclasses supply Show, Hide and Init.
 */
using UnityEngine;

public abstract class UIPanel : MonoBehaviour {
    public abstract void Show();
    public abstract void Hide();
    public abstract void Init();
}
