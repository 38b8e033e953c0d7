/*
 * Each frame, while the InputField on the same object is enabled, it colours the text with
 * enableColor and shows the light border. When the field is disabled, it switches to disableColor
 * and hides the border.
 */
using UnityEngine;
using UnityEngine.UI;
using Syrivel.Utils;

public class UIInputColor : MonoBehaviour {
    public GameObject lightBorder;
    public Text text;
    public Color enableColor = Color.white;
    public Color disableColor = new Color(255,255,255,0.5f);

    InputField inputField;

    void Awake()
    {
        inputField = GetComponent<InputField>();
    }

    void Update()
    {
        if (inputField.enabled)
        {
            text.color = enableColor;
            lightBorder.SetActive(true);
        }
        else
        {
            text.color = disableColor;
            lightBorder.SetActive(false);
        }
    }
}
