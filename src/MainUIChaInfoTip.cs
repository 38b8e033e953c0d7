/*
 * Shows a small tooltip for a map character or a plain description, sizes its frame to the text,
 * and hides itself on the next left mouse press. Show and ShowDes write the same text fields, so
 * Show turns the name and level labels back on after ShowDes has hidden them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIChaInfoTip : MonoBehaviour {

    // 角色的名称
    public Text chaName;
    // 描述
    public Text chaDes;
    // 角色的等级
    public Text levelValue;

    public void Show(BaseCharactor cha, int level)
    {
        chaName.gameObject.SetActive(true);
        levelValue.gameObject.SetActive(true);

        gameObject.SetActive(true);
        chaName.text = cha.GetAlias();
        chaDes.text = cha.GetTipDes();
        levelValue.text = level + string.Empty;
        AutoRect();
    }

    public void ShowDes(string value)
    {
        gameObject.SetActive(true);

        chaName.gameObject.SetActive(false);
        chaDes.text = value;
        levelValue.gameObject.SetActive(false);

        AutoRect();

    }

    // 自动调整描述和信息框的宽高
    void AutoRect()
    {
        RectTransform t = chaDes.GetComponent<RectTransform>();
        t.sizeDelta = new Vector2(t.sizeDelta.x, chaDes.preferredHeight);
        Vector2 size = t.sizeDelta;

        RectTransform rt = GetComponent<RectTransform>();
        // The description takes its preferred text height and the frame adds 75 units to it, so a
        // preferredHeight of 40 gives a frame 115 tall.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, 75f + size.y);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            gameObject.SetActive(false);
        }
    }

}
