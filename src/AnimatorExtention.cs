/*
 * Adds an Animator extension that scans the controller's parameters and reports whether one has
 * exactly the given name, compared case-sensitively.
 */
using UnityEngine;
using System;

public static class AnimatorExtention
{
    public static bool HasParameter(this Animator ani, String param)
    {
        foreach (AnimatorControllerParameter p in ani.parameters)
        {
            if (p.name == param)
            {
                return true;
            }
        }
        return false;
    }
}
