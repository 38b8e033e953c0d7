/*
 * Shows or hides a loading overlay root; the instance that woke most recently is reachable through
 * the static instance.
 */
using UnityEngine;

public class UILoading : MonoBehaviour {
    public GameObject loadingRoot;
    static UILoading _instance;
    public static UILoading instance{
        get{
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }

    public void Show(bool value)
    {
        loadingRoot.SetActive(value);
    }
}
