/*
 * Checks an input field when Valid is called. An all-whitespace value shows the empty tip. A value
 * whose encoded byte count is over the limit is cut back until it fits, and the limit tip is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterLengthCheck : MonoBehaviour {

    public InputField text;
    public Text validInfo;
    public string nullTip;
    public string limitTip;
    //-1表示不限
    public int limit;

    /// <summary>
    /// Counts bytes in the platform's default encoding, not characters, so one character may count
    /// as several bytes toward the limit.
    /// </summary>
    private bool LengthIsValid(string str, int i)
    {
        int strLen = System.Text.Encoding.Default.GetByteCount(str);
        return strLen <= i;
    }

    public void Valid()
    {
        if (validInfo != null)
        {
            validInfo.gameObject.SetActive(false);
        }

        // Any exception raised by the checks, such as an unassigned text field, is caught and
        // ignored, so the tip stays hidden.
        try
        {
            if (text.text.Trim() == string.Empty)
            {
                if (validInfo != null)
                {
                    validInfo.text = nullTip;
                    validInfo.gameObject.SetActive(true);
                }
            }
            else if (limit > 0 && !LengthIsValid(text.text, limit))
            {
                string cut = text.text;
                // Removes one char at a time from the end until the byte count fits; an empty
                // string ends the loop.
                while (cut.Length > 0 && !LengthIsValid(cut, limit))
                {
                    cut = cut.Substring(0, cut.Length - 1);
                }
                // Drops a trailing high surrogate so the cut never leaves half of a surrogate
                // pair.
                if (cut.Length > 0 && char.IsHighSurrogate(cut[cut.Length - 1]))
                {
                    cut = cut.Substring(0, cut.Length - 1);
                }
                text.text = cut;
                if (validInfo != null)
                {
                    validInfo.text = limitTip;
                    validInfo.gameObject.SetActive(true);
                }
            }

        }
        catch
        {

        }
    }

}
