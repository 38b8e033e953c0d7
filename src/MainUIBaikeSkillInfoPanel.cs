/*
 * Tooltip for one skill. ShowSkill fills in the name and description, grows the text box and the
 * background to fit the description, and moves the panel horizontally to the x stored for the
 * clicked button's index. Any left mouse press while it is open hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIBaikeSkillInfoPanel : MonoBehaviour
{
    public RectTransform rt;
    public Text skillName;
    public Text skillDescription;
    public RectTransform skillDescriptionRt;
    public float baseHeight = 145f;
    public float[] skillSizeXAxis = new float[4];

    public void ShowSkill(int index, ABaseSkill skill)
    {
        gameObject.SetActive(true);
        skillName.text = skill.GetAlias();
        skillDescription.text = skill.GetBaikeDescription();
        Vector2 size = skillDescriptionRt.sizeDelta;
        size.y = skillDescription.preferredHeight;
        skillDescriptionRt.sizeDelta = size;
        Vector2 backSize = rt.sizeDelta;
        // Background height is baseHeight plus the text's preferred height; for example, 145 + 60
        // = 205.
        backSize.y = baseHeight + skillDescription.preferredHeight;
        rt.sizeDelta = backSize;
        RectTransform trans = this.GetComponent<RectTransform>();
        Vector2 pos = trans.anchoredPosition;
        // index must lie within skillSizeXAxis, which has four entries by default, or the lookup
        // throws.
        pos.x = skillSizeXAxis[index];
        trans.anchoredPosition = pos;

    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 处理按下鼠标关闭该面板
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Hide();
        }
    }
}
