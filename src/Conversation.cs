/*
 * Speech bubble that follows a character's or pet's head point each frame and sizes itself to its
 * text. It destroys itself either after a set time or, when the time is zero or less, on the first
 * left click at least 0.5 s after showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Conversation : MonoBehaviour
{
    public RectTransform rTransfrom;

    public float additionHeight = 10f;

    public float additionWidth = 20f;

    public Text text;

    public float minWidth = 100f;

    /// <summary>
    /// 说话的角色
    /// </summary>
    public BaseCharactor cha;

    /// <summary>
    /// 说话的宠物
    /// </summary>
    public ABasePet pet;

    /// <summary>
    /// 开始展示时间
    /// </summary>
    private float _beginShowTime;

    private bool _waitToHide = false;
    void Update()
    {
        CheckPos();

        //点击隐藏
        if (_waitToHide && _beginShowTime + 0.5f < Time.time && Input.GetMouseButtonDown(0))
        {
            RemoveSelf();
        }

    }

    /// <summary>
    /// 检测位置
    /// </summary>
    public void CheckPos()
    {
        if (cha != null)
        {
            //依附角色
            this.gameObject.transform.position = cha.headPoint.position;
        }
        else if(pet != null)
        {
            //依附宠物
            this.gameObject.transform.position = pet.headPoint.position;
        }
    }

    public void Show(string msg, float time)
    {
        this.gameObject.SetActive(true);
        this.text.text = msg;

        Vector2 size = Vector2.zero;
        size.x = rTransfrom.sizeDelta.x;
        size.y = text.preferredHeight + additionHeight;

        // Width starts at the current width and can only shrink to the text width plus padding,
        // never below minWidth. For example, a 300-wide bubble with 120 of text and 20 padding
        // becomes 140, while 40 of text gives 60, which is raised to 100.
        if (text.preferredWidth + additionWidth < size.x)
        {
            size.x = text.preferredWidth + additionWidth;
        }

        size.x = Mathf.Max(minWidth, size.x);

        rTransfrom.sizeDelta = size;

        if (time > 0)
        {
            // Timed bubbles ignore clicks. An untimed one records its start time for the 0.5 s
            // click guard in Update.
            Invoke("RemoveSelf", time);
            _waitToHide = false;
        }
        else
        {
            _waitToHide = true;
            _beginShowTime = Time.time;
        }

    }

    public void Hide()
    {
        // Cancels any pending timed removal before destroying the bubble.
        this.CancelInvoke();
        RemoveSelf();
    }

    private void RemoveSelf()
    {
        Destroy(this.gameObject);
    }
}
