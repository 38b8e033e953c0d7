/// <summary>
/// Gameplay tuning values of two kinds. The first six members are read-only properties that read
/// GameInitConfigUtil.config on every access, so they follow whichever config is loaded at that
/// moment. The rest are compile-time constants: per-agility scaling, base crit values, a move-speed
/// cap, a Y multiplier, and two groups of names prefixed ANIMATION_ and ANIMATOR_, several sharing
/// the same strings. C# inlines const values into the code that uses them, so changing one requires
/// those callers to be recompiled.
/// </summary>
public class PropertyConst{

    public static int CHARACTOR_MAX_LEVEL
    {
        get
        {
            return GameInitConfigUtil.config.cha_max_level;
        }
    }

    public static float HP_PER_STRENGTH
    {
        get
        {
            return GameInitConfigUtil.config.addHPPerStrength;
        }
    }
    public static float RECOVER_HPPS_PER_STRENGTH
    {
        get
        {
            return GameInitConfigUtil.config.addRHPPerStrength;
        }
    }
    public static float MAX_ATTACK_SPEED_PERCENT
    {
        get
        {
            return GameInitConfigUtil.config.maxAttackSpeedPercent;
        }
    }
    public static float MAGIC_POWER_PER_INTELLIGENCE
    {
        get
        {
            return GameInitConfigUtil.config.addMagicPowerPerIQ;
        }
    }
    public static float MAGIC_RESISTANCE_PER_INTELLIGENCE
    {
        get
        {
            return GameInitConfigUtil.config.addMagicResistancePerIQ;
        }
    }

    public const float SHIELD_PER_AGILITY = 0;
    public const float ATTACK_SPEED_SCALE_PER_AGILITY = 0.01f;

    public const float BASE_CRIT_PERCENT = 5;
    public const float BASE_CRIT_POWER_PERCENT = 150;
	
	public const float MAX_MOVE_SPEED = 20;
	
	public const string ANIMATION_RUN_NAME = "run";
	public const string ANIMATION_IDLE_NAME = "idle";
	public const string ANIMATION_ATTACK_NAME = "attack";
	public const string ANIMATION_ATTACK1_NAME = "attack_1";
	public const string ANIMATION_ATTACK2_NAME = "attack_2";
	public const string ANIMATION_DEAD_NAME = "dead";
	
	public const string ANIMATOR_IS_RUNNING = "isRunning";
	public const string ANIMATOR_ATTACK = "attack";
	public const string ANIMATOR_ATTACK1 ="attack_1";
	public const string ANIMATOR_ATTACK2 ="attack_2";
	public const string ANIMATOR_DEAD = "dead";
	public const string ANIMATOR_SKILL = "skill";
    public const float Y_MUL = 0.7f;
}
