/*
 * Describes one hit: source and target characters, hurt and origin types, amount, crit, miss and
 * sure-hit flags, facing directions, display options, and the skill, player skill or effect behind
 * it. An open-ended properties dictionary is included too.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class HurtData  {
    public bool showValueTip;
    public ShowValueTipType showType;
    public bool specifyShowColor;
    public Color color;
    public bool showBloodEXF;
    public BaseCharactor from;
    public BaseCharactor to;
    public HurtType hurtType;
    public HurtFromType fromType;
    public bool sureHit;
    public bool crit;
    public DirectionType direction = DirectionType.None;
    public DirectionType damgeFromDirection;
    public float point;
    /// <summary>
    /// Marked NonSerialized, so this extra amount is left out when the data is serialized.
    /// </summary>
    [NonSerialized]
    public float additonPoint;
    public ABaseSkill skill;
    public ABasePlayerSkill playerSkill;
    public AEffect effect;
    public bool miss;
    public string msg;
    public Dictionary<string, object> properties = new Dictionary<string, object>();
}
