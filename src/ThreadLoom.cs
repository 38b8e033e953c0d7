/*
 * Moves work off the main thread and back. RunAsync sends an action to the thread pool and logs
 * any exception it throws, while QueueOnMainThread adds to a static list that Update empties and
 * runs on the main thread each frame. The instance getter makes one object that is kept across
 * scene loads. RunAsync touches the instance first, but QueueOnMainThread does not, so queued
 * actions run only once the instance exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;

public class ThreadLoom : MonoBehaviour
{
    private static ThreadLoom _instance;

    private static List<Action> _actions = new List<Action>();

    private List<Action> _currentActions = new List<Action>();

    public static ThreadLoom instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "threadLoom";
                _instance = go.AddComponent<ThreadLoom>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    public static void RunAsync(Action action)
    {
        if (instance != null)
        {
            ThreadPool.QueueUserWorkItem(RunAction, action);
        }
    }

    private static void RunAction(object action)
    {
        try
        {
            ((Action)action)();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (_actions)
        {
            _actions.Add(action);
        }
    }

    void Update()
    {
        lock (_actions)
        {
            _currentActions.Clear();
            _currentActions.AddRange(_actions);
            // The list is copied and cleared under the lock and then run outside it. Worker
            // threads are therefore not held while actions run, and an action that queues another
            // sees it run on the next frame.
            _actions.Clear();
        }
        for (int i = 0; i < _currentActions.Count; i++)
        {
            _currentActions[i]();
        }
    }
}
