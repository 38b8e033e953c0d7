/*
 * Component carrying one settable callback that takes a PoolObject, for other code to assign and
 * invoke.
 */
using System;
using UnityEngine;

public class PoolObject : MonoBehaviour{
    public Action<PoolObject> OnRemoveEventProxy;
}
