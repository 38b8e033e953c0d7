/*
 * Base for scripts whose actions are captured into the replay. Subclasses register method names
 * with AddMethod, then call RecordDirectParam or RecordArrayParam. In record mode and with a
 * non-empty id, these append a timed record through GameVedioManager.AddRecord. DoMethodDirect
 * calls an instance method by name through reflection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/**
 * 录相影响类
 * */
public class GameVedioBehaviour : BaseScript
{
    protected GameVedioRecord lastRecord;

    [NonSerialized]
    public List<string> methodNameList = new List<string>();

    public GameVedioBehaviour():base()
    {
    }

    protected void RecordDirectParam(string methodName, params object[] args)
    {
        if(CanRecord())
        {
            // Encodes the name as its position in methodNameList: if "Move" was the first name
            // added, it is recorded as "0"; unregistered names are stored unchanged.
            int index = methodNameList.IndexOf(methodName);
            if (index >= 0)
            {
                methodName = index + string.Empty;
            }
            lastRecord = GameVedioManager.instance.AddRecord(id, methodName, args);
        }
    }

    protected void RecordArrayParam(string methodName,Array args)
    {
        if (CanRecord())
        {
            int index = methodNameList.IndexOf(methodName);
            if(index >= 0)
            {
                methodName = index + string.Empty;
            }
            // The array is wrapped in a one-element object array, so it travels as a single
            // argument instead of being spread into separate ones.
            lastRecord = GameVedioManager.instance.AddRecord(id, methodName, new object[]{args});
        }
    }

    protected void AddMethod(string methodName)
    {
        if (!methodNameList.Contains(methodName))
        {
            methodNameList.Add(methodName);
        }
    }

    protected bool IsSameCommandToLast(string methodName)
    {
        if (lastRecord == null) return false;
        int index = methodNameList.IndexOf(methodName);
        if (index >= 0)
        {
            methodName = index + string.Empty;
        }

        // Only the encoded method name of the last record is compared; its arguments are ignored.
        return methodName == lastRecord.m;
    }

    protected void DoMethodDirect(string methodName,params object[] args)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

        method.Invoke(this, args);
    }

    public static bool InRecordMode()
    {
        return GameVedioManager.instance != null && GameVedioManager.instance.mode == GameVedioMode.record;
    }

    public static bool InReplayMode()
    {
        return GameVedioManager.instance != null && GameVedioManager.instance.mode == GameVedioMode.rePlay;
    }

    bool CanRecord()
    {
        if(id != null && id != string.Empty && GameVedioManager.instance.mode == GameVedioMode.record)
        {
            return true;
        }

        return false;
    }
}
