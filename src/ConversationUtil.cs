/*
 * Creates and holds speech bubbles. Each ShowConversation clones the Conversation prefab under
 * this canvas, places it at a world position or at a character's or pet's head, and returns it.
 * Update keeps the canvas and its scaler enabled only while at least one bubble exists as a child.
 * Setting forbird turns both off and keeps them off.
 */
using UnityEngine;

/// <summary>
/// 对话内容工具
/// </summary>
public class ConversationUtil : MonoBehaviour
{
    public static ConversationUtil instance;

    public Conversation conversationPre;

    public static Vector3 conversationOffSet = new Vector3(0.5f, 0.5f, 0);

    private Canvas _canvas;

    private UnityEngine.UI.CanvasScaler _canvasScaler;

    public bool forbird
    {
        get { return _forbird; }
        // Setting true hides the canvas at once. Setting false re-enables nothing directly; Update
        // switches it back on the next frame if bubbles exist.
        set
        {
            _forbird = value;
            if (_forbird)
            {
                this._canvas.enabled = false;
                this._canvasScaler.enabled = false;
            }
        }
    }

    private bool _forbird = false;

    void Awake()
    {
        this._canvas = this.GetComponent<Canvas>();
        this._canvasScaler = this.GetComponent<UnityEngine.UI.CanvasScaler>();
        instance = this;
    }

    void Start()
    {
        Canvas canvas = this.gameObject.GetComponent<Canvas>();
        if (canvas != null)
        {
            // Bound to Camera.main once at Start; a later change of main camera is not picked up.
            canvas.worldCamera = Camera.main;
        }
    }

    void Update()
    {
        //设置是否显示
        if (this._canvas != null && !this._forbird)
        {
            if (transform.childCount > 0)
            {
                this._canvas.enabled = true;
                this._canvasScaler.enabled = true;
            }
            else
            {
                this._canvas.enabled = false;
                this._canvasScaler.enabled = false;
            }
        }
    }

    /// <summary>
    /// 展示聊天内容
    /// </summary>
    /// <param name="worlPosition"></param>
    /// <returns></returns>
    public Conversation ShowConversation(Vector3 worlPosition, string msg, float showTime)
    {
        return ShowConversation(null, null, worlPosition, msg, showTime);
    }

    public Conversation ShowConversation(BaseCharactor cha, string msg, float showTime)
    {
        // The character and pet overloads read headPoint immediately, so a null argument throws a
        // NullReferenceException here.
        return ShowConversation(cha, null, cha.headPoint.position, msg, showTime);
    }

    public Conversation ShowConversation(ABasePet pet, string msg, float showTime)
    {
        return ShowConversation(null, pet, pet.headPoint.position, msg, showTime);
    }

    private Conversation ShowConversation(BaseCharactor cha, ABasePet pet, Vector3 worlPosition, string msg, float showTime)
    {
        Conversation conversation = Instantiate<Conversation>(this.conversationPre);
        conversation.transform.SetParent(this.transform);
        // SetParent keeps world scale by default, so the local scale is reset to 1 after
        // parenting.
        conversation.transform.localScale = Vector3.one;

        //设置位置
        conversation.transform.position = worlPosition;

        //调整尺寸
        conversation.Show(msg, showTime);
        // The anchor is attached after Show, and CheckPos then snaps the bubble to the head point.
        // With neither anchor set, the bubble stays at worlPosition.
        conversation.cha = cha;
        conversation.pet = pet;
        conversation.CheckPos();

        return conversation;
    }
}
