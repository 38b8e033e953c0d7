/*
 * Serializable per-level entry holding a level number and three floats, a, b and c.
 */
using UnityEngine;
using System;


[Serializable]
public class HeroUpExpParamEntity {
    public int level;
    public float a;
    public float b;
    public float c;
}
