/*
 * Serializable record of a player skill's name, level and lock flag.
 */
using System;

[Serializable]
public class PlayerSkillEntity  {

    public string skillName;
    public int level;
    public bool locked;
}
