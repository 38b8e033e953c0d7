/*
 * A MonoBehaviour component that declares no fields or methods.
 */
using UnityEngine;

public class FItemPanel : MonoBehaviour {
    // 物品面板
}
