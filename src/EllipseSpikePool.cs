/*
 * Pools RoadBlock instances per prefab in a singleton created on first use. GetInstance reuses a
 * deactivated instance of the given prefab or creates one wired to return through
 * OnRoadBlockRemove. On removal an instance goes back to its prefab's list while that list holds
 * fewer than poolSize, and is destroyed otherwise.
 */
using Syrivel.plugins;
using UnityEngine;
using System;
using System.Collections.Generic;

public class EllipseSpikePool : MonoBehaviour
{
    static EllipseSpikePool _instance;
    public static EllipseSpikePool instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "SpikePool";
                _instance = go.AddComponent<EllipseSpikePool>();
            }
            return _instance;
        }
    }

    private int poolSize = 20;
    private Dictionary<RoadBlock, List<RoadBlock>> pools = new Dictionary<RoadBlock, List<RoadBlock>>();
    
    public RoadBlock GetInstance(RoadBlock pre)
    {
        if (!pools.ContainsKey(pre))
        {
            List<RoadBlock> list = new List<RoadBlock>();
            pools.Add(pre, list);
        }

        List<RoadBlock> rList = pools[pre];
        RoadBlock instance;
        if (rList.Count > 0)
        {
            instance = rList[0];
            // Only reactivated; the pool resets no other state of a reused instance.
            instance.gameObject.SetActive(true);
            rList.RemoveAt(0);
        }
        else
        {
            instance = Instantiate(pre) as RoadBlock;
            instance.OnRemoveProxy = OnRoadBlockRemove;
            // pre tells OnRoadBlockRemove which list the instance belongs to.
            instance.pre = pre;
        }

        return instance;
    }

    void OnRoadBlockRemove(RoadBlock rb)
    {
        List<RoadBlock> list = pools[rb.pre];
        if (list.Count < poolSize)
        {
            rb.gameObject.SetActive(false);
            list.Add(rb);
        }
        else
        {
            Destroy(rb.gameObject);
        }
    }
}
