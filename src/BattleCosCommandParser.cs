/*
 * Plays a timed script of actions on battle characters. Parse records the start time and restarts
 * a coroutine that walks cList in order. The coroutine runs each command once its time offset
 * since Parse has passed, then waits afterCosStayTime and invokes the finish callback. Each
 * command targets the first living hero from FBattleManager or an entry of chas, and DoCosCommand
 * maps its action type to a behaviour call, a conversation bubble or a reflected method call.
 * cList and chas are not serialized, so code must assign them before Parse; with cList null, Parse
 * does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 战斗中cos出场的角色
/// </summary>
[System.Serializable]
public class BattleCosCharactor
{
    public BaseCharactor cha;                   //角色
    public bool isPrefab;                       //是否为预制体
    public Transform birthPos;                  //出生位置
    public float birthTime;                     //出生时间
    public NormalEffect normalEffect;           //出生特效
}

/// <summary>
/// 战斗中cos播放的指令
/// </summary>
[System.Serializable]
public class BattleCosCommand
{
    /// <summary>
    /// Index into chas; a value at or beyond chas.Count resolves no character, so the command is
    /// skipped.
    /// </summary>
    public int chaIndex;	                    //事件角色的编号
    public bool firstAliveHero;                 //是否为第一个存活的角色，如果为true, 则chaIndex参数无效
    /// <summary>
    /// Seconds counted from the Parse call, not from the previous command.
    /// </summary>
    public float time;                          //事件时间
    public CosPlayActionType actionType;		//行为类别
    [Tooltip("移动的目的地，只有当行为为移动时起作用")]
    public Transform moveToPos;                 //移动的目的地
    [Tooltip("面向的目标，只有当行为为面向时起作用")]
    public Transform faceTo;                    //面向目标
    [Tooltip("说话的内容,只有当行为为说话时起作用")]
    public string msg;                          //说话的内容
    [Tooltip("目标运行脚本，只有当行为为自定义时起作用")]
    public MonoBehaviour targetRunner;			//目标运行脚本
    [Tooltip("目标运行脚本执行的方法名，只有当行为为自定义时起作用")]
    public string methodName;					//目标运行脚本执行的方法名
    [Tooltip("目标运行脚本执行的方法参数，只有当行为为自定义时起作用")]
    public GameObject param;					//目标运行脚本执行的方法参数
    [Tooltip("说话的内容显示时间,只有当行为为说话时起作用")]
    public float showTime = 1.5f;               //说话的内容显示时间
}

/// <summary>
/// 战斗中的cos指令解析类
/// </summary>
public class BattleCosCommandParser : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened parser is the one reached through this
    /// field.
    /// </summary>
    public static BattleCosCommandParser instance;

    private float beginTime;
    [System.NonSerialized]
    public float afterCosStayTime;
    [System.NonSerialized]
    public List<BattleCosCommand> cList;                //cos播放指令序列
    [System.NonSerialized]
    public List<BaseCharactor> chas;                    //事件发生的英雄数量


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
        // Stopping by name before starting means a second Parse restarts the script from its first
        // command instead of running two sequences side by side; stopping by name only affects
        // coroutines that were started by name.
        StopCoroutine("ParseIEnumerator");
        StartCoroutine("ParseIEnumerator", finishEvent);
    }

    public void Stop()
    {
        StopCoroutine("ParseIEnumerator");
    }

    IEnumerator ParseIEnumerator(CosPlayFinishParseEvent finishEvent)
    {
        yield return new WaitForEndOfFrame();

        int index = 0;

        // Commands are checked strictly in list order, and a due command also blocks every later
        // one. At most one command runs per frame, so three commands that all have time 0 run on
        // three consecutive frames.
        while (index < cList.Count)
        {
            BattleCosCommand command = cList[index];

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

        // Stop ends the coroutine before this point is reached, so a stopped script never calls
        // its finish callback.
        yield return new WaitForSeconds(afterCosStayTime);

        if (finishEvent != null)
        {
            finishEvent();
        }
    }

    private void DoCosCommand(BattleCosCommand command)
    {
        BaseCharactor cha = null;

        // Scans FBattleManager's heroes in order and takes the first one that is not dead; if all
        // are dead, cha stays null.
        if (command.firstAliveHero)
        {
            for (int i = 0; i < FBattleManager.instance.heros.Count; i++)
            {
                if (FBattleManager.instance.heros[i].dead == false)
                {
                    cha = FBattleManager.instance.heros[i];
                    break;
                }
            }
        }
        else
        {
			if (chas.Count > command.chaIndex)
			{
				cha = chas[command.chaIndex];
			}
        }

        // A command with no resolved character is dropped silently, including a Custom command,
        // even though that case never uses cha.
        if (cha == null)
        {
            return;
        }

        switch (command.actionType)
        {
            case CosPlayActionType.Attack:
                cha.behaviour.AttackOnce();
                break;
            case CosPlayActionType.Speak:
                if (ConversationUtil.instance != null)
                {
                    ConversationUtil.instance.ShowConversation(cha, command.msg, command.showTime);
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
                // Die clears both flags so the body stays in the scene and a later Relive can
                // revive the same object; Relive restores destroyAfterDie but leaves
                // fadeOutAfterDie false.
                cha.destroyAfterDie = false;
                cha.fadeOutAfterDie = false;
                cha.behaviour.Die();
                break;
            case CosPlayActionType.Relive:
                cha.behaviour.Relive();
                cha.destroyAfterDie = true;
                break;
			case CosPlayActionType.Skill:
				cha.behaviour.SkillOnce();
				break;
            case CosPlayActionType.Custom:
                try
                {
                    // Looks up methodName on the runner's runtime type, public or non-public. It
                    // passes param as the single argument when set and no arguments otherwise. Any
                    // exception, such as a null runner, an unknown name or a mismatched signature,
                    // is swallowed, and the script goes on.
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
}
