/*
 * A moving effect driven by the required SoulPath. BeginMove starts the path toward a target, and
 * on arrival the effect notifies OnArriveEvent listeners before destroying itself.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(SoulPath))]
public class SoulEffect : MonoBehaviour
{
    private SoulPath _curePath;

    public System.Action<SoulEffect> OnArriveEvent;

    public float addHp { get; set; }

    void Awake()
    {
        _curePath = GetComponent<SoulPath>();
        _curePath.OnArriveEvent += OnArrive;
    }

    public void BeginMove(Transform target)
    {
        _curePath.Move(target);
    }

    void OnArrive()
    {
        if (OnArriveEvent != null)
        {
            OnArriveEvent(this);
        }
        Destroy(gameObject);
    }

}
