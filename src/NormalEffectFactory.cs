/*
 * Pools instances of one effect prefab. Show takes an instance from the pool or creates one, and
 * places it in the world or on a character. It then schedules Release after releaseTime, which
 * returns the instance to the pool while fewer than poolSize are held and destroys it otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class NormalEffectFactory
{
    public NormalEffect effectPre;
    public int poolSize;
    public float releaseTime = 2;

    public bool needActive;

    private List<NormalEffect> _effectPool = new List<NormalEffect>();


    private NormalEffect GetFromPool()
    {
        NormalEffect res = null;
        // Entries destroyed elsewhere, such as by an effect's own autoDestroy, compare equal to
        // null and are purged before reuse.
        _effectPool.RemoveAll((o => o == null));
        if (_effectPool.Count > 0)
        {
            res = _effectPool[0];
            _effectPool.RemoveAt(0);
        }
        else
        {
            res = GameObject.Instantiate(effectPre);
        }
        return res;
    }

    private void Release(NormalEffect effect)
    {
        if (_effectPool.Count < poolSize)
        {
            // Detaching stops a pooled effect from following, or being destroyed with, the
            // character it was last shown on.
            effect.transform.SetParent(null);
            effect.gameObject.SetActive(false);
            _effectPool.Add(effect);
        }
        else
        {
            GameObject.Destroy(effect.gameObject);
        }
    }

    /// <summary>
    /// 在世界坐标显示特效
    /// </summary>
    public NormalEffect Show(Vector3 worldPoint,bool faceLeft)
    {
        NormalEffect res = GetFromPool();
        res.gameObject.SetActive(true);
        Vector3 vec = Vector3.one;
        if (faceLeft)
        {
            // A negative x scale mirrors the effect horizontally.
            vec.x = -1;
        }
        res.transform.localScale = vec;

        res.SetCallBackFun(Release, releaseTime);
        res.transform.position = worldPoint;
        if (needActive)
        {
            res.Active();
        }
        return res;
    }

    public  NormalEffect Show(BaseCharactor cha, bool faceLeft)
    {
        NormalEffect res = GetFromPool();
        res.gameObject.SetActive(true);

        res.SetCallBackFun(Release, releaseTime);

        res.transform.SetParent(cha.transform);
        Vector3 vec = Vector3.one;
        if (faceLeft)
        {
            vec.x = -1;
        }
        res.transform.localScale = vec;

        Vector3 pos = Vector3.zero;
        // Any other position type leaves the effect at local zero, the character's origin.
        if (res.posType == EffectPosType.Middle)
        {
           pos = cha.middlePoint.localPosition;
        }
        else if (res.posType == EffectPosType.Top)
        {
          pos = cha.headPoint.localPosition;
        }
        res.transform.localPosition = pos;

        if (needActive)
        {
            res.Active();
        }
        return res;
    }

    public void ClearAll()
    {
        // Only pooled instances are handled. Effects still on screen are not in the pool; their
        // scheduled Release later returns them to the emptied pool.
        for (int i = 0; i < _effectPool.Count; i++)
        {
            if (!_effectPool[i].gameObject.activeInHierarchy)
            {
                GameObject.Destroy(_effectPool[i].gameObject);
            }
            else
            {
                _effectPool[i].SetDestroyDelay(2);
            }
        }
        _effectPool.Clear();
    }
}
