/*
 * Execution data for a player skill, holding a list of ids, a SimpleVector3 p and a
 * PlayerSkillExecuteType t.
 */
using UnityEngine;
using System.Collections.Generic;

[SerializeField]
public class PlayerSkillExecuteData : BaseEntity
{
    public List<string> ids = new List<string>();
    public SimpleVector3 p;
    public PlayerSkillExecuteType t;
}
