/*
 * Each frame, shows the InputField's placeholder only while the field itself is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInputTipHide : MonoBehaviour {
    InputField input;
    void Awake()
    {
        input = GetComponent<InputField>();
    }

    void Update()
    {
        input.placeholder.gameObject.SetActive(input.enabled);
    }
}
