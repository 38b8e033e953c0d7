/*
 * Result-panel component whose Render does nothing.
 */
using UnityEngine;

public class FWinPanel : MonoBehaviour {

    public void Render() {
    }
}
