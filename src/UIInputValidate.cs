/*
 * Caps an InputField's text by a width budget, limit, in which characters taking more than one
 * byte in Encoding.Default count as two; EnableInput switches the field on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UIInputValidate : MonoBehaviour {
    InputField input;
    public int limit;
    void Awake()
    {
        input = GetComponent<InputField>();
        input.onValueChange.AddListener(OnValueChange);
    }

    void OnValueChange(string str)
    {
        try
        {
            // Trimming starts only once the text is longer than half the limit. With limit 10, six
            // characters trigger the scan, which keeps characters until the count reaches 10 and
            // then trims leading spaces.
            if (limit > 0 && input.text.Length > limit / 2)
            {
                int count = 0;
                string newText = string.Empty;
                for (int i = 0; i < input.text.Length; i++)
                {
                    if (count >= limit)
                        break;
                    if (Encoding.Default.GetByteCount(input.text[i] + string.Empty) > 1)
                        count += 2;
                    else
                        count++;
                    newText += input.text[i];
                }
                input.text = newText.TrimStart();
            }
        }
        catch { }
    }

    public void EnableInput(bool value)
    {
        input.enabled = value;
    }
}
