/*
 * Runs a timed script of CosPlayCommand entries on characters, with both lists set in the
 * Inspector. Parse stamps the start time and restarts the coroutine, which runs each command in
 * list order once its time since Parse has passed. It then calls the finish callback without any
 * extra delay. A command targets its own cha when set and otherwise heros[heroNum], and isBegin
 * reports whether a run is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// cos播放的指令
/// </summary>
[System.Serializable]
public class CosPlayCommand
{
    public CosPlayActionType actionType;        //行为
    [Tooltip("说话的角色，如果该值为空，则heroNum起作用")]
    public BaseCharactor cha;                   //开始说话的角色
    [Tooltip("说话的英雄序号，只有当cha为空时才起作用")]
    [Range(-1, 4)]
    public int heroNum;                         //开始说话的英雄序号
    [Tooltip("命令执行时间")]
    public float time;                          //事件时间
    [Tooltip("移动的目的地，只有当行为为移动时起作用")]
    public Transform moveToPos;                 //移动的目的地
    [Tooltip("面向的目标，只有当行为为面向时起作用")]
    public Transform faceTo;                    //面向目标
    [Tooltip("说话的内容,只有当行为为说话时起作用")]
    public string msg;                          //说话的内容
    [Tooltip("目标运行脚本，只有当行为为自定义时起作用")]
    public MonoBehaviour targetRunner;          //目标运行脚本
    [Tooltip("目标运行脚本执行的方法名，只有当行为为自定义时起作用")]
    public string methodName;                   //目标运行脚本执行的方法名
    [Tooltip("目标运行脚本执行的方法参数，只有当行为为自定义时起作用")]
    public GameObject param;                    //目标运行脚本执行的方法参数
    [Tooltip("说话的内容显示时间,只有当行为为说话时起作用")]
    public float showTime = 1.5f;               //说话的内容显示时间

}

/// <summary>
/// cos播放的指令解析类
/// </summary>
public class CosPlayCommandParser : MonoBehaviour
{
    public static CosPlayCommandParser instance;

    private float beginTime;
    public List<CosPlayCommand> cList;                  //Cos播放的指令序列
    public List<BaseCharactor> heros;                   //事件发生的英雄数量
    /// <summary>
    /// When false, Speak commands aimed at dead characters are skipped.
    /// </summary>
    public bool deadHeroCanSpeak = true;                //死亡的英雄是否可以说话

    /// <summary>
    /// Backs isBegin; it is set when the coroutine starts and cleared when the coroutine ends or
    /// Stop is called.
    /// </summary>
    private bool _isBegin;

    void Awake()
    {
        instance = this;
    }

    public void Parse(CosPlayFinishParseEvent finishEvent)
    {
        if (cList == null) 
        {
            return;
        }

        beginTime = Time.time;
        StopCoroutine("ParseIEnumerator");
        StartCoroutine("ParseIEnumerator", finishEvent);
    }

    public void Stop()
    {
        // Cleared here because a stopped coroutine never reaches its own reset at the end.
        _isBegin = false;
        StopCoroutine("ParseIEnumerator");
    }

    IEnumerator ParseIEnumerator(CosPlayFinishParseEvent finishEvent)
    {
        // StartCoroutine runs the body up to the first yield immediately, so isBegin is already
        // true when Parse returns.
        _isBegin = true;
        yield return new WaitForEndOfFrame();

        int index = 0;

        // Same pacing as the battle parser: in list order, with at most one command per frame, and
        // a due command blocks every later one.
        while (index < cList.Count)
        {
            CosPlayCommand command = cList[index];

            if (command != null)
            {
                if (command.time + beginTime <= Time.time)
                {
                    DoCosCommand(command);
                    index += 1;
                }
            }
            else
            {
                index += 1;
            }

            yield return new WaitForEndOfFrame();
        }

        // The callback runs before the flag is cleared, so isBegin still reads true inside it.
        if (finishEvent != null)
        {
            finishEvent();
        }

        _isBegin = false;
    }

    private void DoCosCommand(CosPlayCommand command)
    {
        BaseCharactor cha = null;

        if (command.cha != null)
        {
            cha = command.cha;
        }
        else
        {
            // Both bounds are checked; for example heroNum 4 with three heroes resolves no
            // character.
            if (heros.Count > command.heroNum && command.heroNum >= 0)
            {
                cha = heros[command.heroNum];
            }
        }

        if (cha == null)
        {
            return;
        }

        // No case here handles a Skill action, so such a command does nothing.
        switch (command.actionType)
        {
            case CosPlayActionType.Attack:
                cha.behaviour.AttackOnce();
                break;
            case CosPlayActionType.Speak:
                if (!cha.dead || deadHeroCanSpeak)
                {
                    if (ConversationUtil.instance != null)
                    {
                        ConversationUtil.instance.ShowConversation(cha, command.msg, command.showTime);
                    }
                }
                break;
            case CosPlayActionType.Move:
                cha.behaviour.MoveTo(command.moveToPos.position, true);
                break;
            case CosPlayActionType.FaceTo:
                if (command.faceTo != null)
                {
                    cha.behaviour.FaceTarget(command.faceTo.position);
                }
                break;
            case CosPlayActionType.Idle:
                cha.behaviour.Idle();
                break;
            case CosPlayActionType.Die:
                // Keeps the body in the scene so a later Relive can reuse it; Relive turns
                // destroyAfterDie back on but not fadeOutAfterDie.
                cha.destroyAfterDie = false;
                cha.fadeOutAfterDie = false;
                cha.behaviour.Die();
                break;
            case CosPlayActionType.Relive:
                cha.behaviour.Relive();
                cha.destroyAfterDie = true;
                break;
            case CosPlayActionType.Custom:
                try
                {
                    // Reflection call on the runner's runtime type, public or non-public; param is
                    // passed as the only argument when set, and every exception is swallowed so
                    // the script continues.
                    System.Type t =  command.targetRunner.GetType();
                    MethodInfo mi = t.GetMethod(command.methodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                    if (command.param == null)
                        mi.Invoke(command.targetRunner, null);
                    else
                        mi.Invoke(command.targetRunner, new object[] { command.param });
                }
                catch
                {

                }
                break;
        }
    }

    /// <summary>
    /// 是否已经开始播放
    /// </summary>
    public bool isBegin
    {
        get
        {
            return _isBegin;
        }
    }
}
