/*
 * Reuses instances of a prefab. GetInstance takes the oldest returned object or instantiates a new
 * one, and each new instance is wired to hand itself back through OnBulletRemove, which
 * deactivates it and queues it for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BasePool<T> where T : PoolObject {
    public MonoBehaviour pre;
    List<T> _pool = new List<T>();
    public T GetInstance()
    {
        T result = null;
        // With no prefab assigned, the result is null.
        if (pre != null)
        {
            if (_pool.Count > 0)
            {
                result = _pool[0];
                _pool.RemoveAt(0);
            }
            else
            {
                result = GameObject.Instantiate(pre) as T;
                result.OnRemoveEventProxy = OnBulletRemove;
            }
        }
        return result;
    }

    void OnBulletRemove(PoolObject obj)
    {
        _pool.Add(obj as T);
        obj.gameObject.SetActive(false);
    }

    //清除所有的实例
    public void ClearAll()
    {
        for (int i = 0; i < _pool.Count; i++)
        {
            // ClearAll only reaches objects waiting in the pool; instances currently handed out
            // stay alive, and entries already destroyed are skipped.
            if (_pool[i])
            {
                GameObject.Destroy(_pool[i].gameObject);
            }
        }
        _pool.Clear();
    }
}
