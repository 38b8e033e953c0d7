using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class FootPrintFactory
{
    public FootPrint footPre;

    private FootPrintManager _footPrintManager;
    public FootPrintManager footPrintManager { get { return _footPrintManager; } set { _footPrintManager = value; } }

    private List<FootPrint> _pool = new List<FootPrint>();

    /// <summary>
    /// Returns null when no prefab is assigned. Otherwise it takes the oldest pooled print first
    /// and creates a new one only when the pool is empty.
    /// </summary>
    public FootPrint GetFootPrint()
    {
        FootPrint fp = null;
        if (footPre != null)
        {
            if (_pool.Count > 0)
            {
                fp = _pool[0];
                _pool.RemoveAt(0);
            }
            else { 
                fp = GameObject.Instantiate<FootPrint>(footPre);
                // The handler is attached once at creation, and pooled prints keep it across
                // reuse.
                fp.OnFinishFadeOutEvent += OnFootPrintFinishFadeOut;
            }            
        }
        return fp;
    }

    void OnFootPrintFinishFadeOut(FootPrint footP)
    {
        if (footPrintManager != null)
        {
            _pool.Add(footP);
            footP.gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy(footP.gameObject);
        }
    }

    /// <summary>
    /// Destroys only the prints that are idle in the pool. Prints still fading are not in the list.
    /// The list itself is cleared afterwards.
    /// </summary>
    public void ClearAll()
    {
        for (int i = 0; i < _pool.Count; i++)
        {
            if (_pool[i]) {
                GameObject.Destroy(_pool[i].gameObject);
            }
        }
        _pool.Clear();
    }
}
