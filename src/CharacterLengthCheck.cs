using UnityEngine;
using UnityEngine.UI;

public class CharacterLengthCheck : MonoBehaviour {

    public InputField text;
    public Text validInfo;
    public string nullTip;
    public string limitTip;
    //-1表示不限
    public int limit;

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
                byte[] bytes = System.Text.Encoding.Default.GetBytes(text.text);
                byte[] newBytes = new byte[limit];
                for (int i = 0; i < newBytes.Length; i++)
                {
                    if (bytes.Length > i)
                    {
                        newBytes[i] = bytes[i];
                    }
                }
                text.text = System.Text.Encoding.Default.GetString(newBytes);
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
