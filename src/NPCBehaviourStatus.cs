/// <summary>
/// Six NPC states, from Idle (0) through ShowRun (5).
/// </summary>
public enum NPCBehaviourStatus
{
    Idle,
    Run,
    Attack,
    Skill,
    Dead,
    ShowRun
}
