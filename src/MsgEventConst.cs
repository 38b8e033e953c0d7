/// <summary>
/// String constants for event message names, shared so that code raising an event and code handling
/// it use the same spelling; each value starts with On.
/// </summary>
public class MsgEventConst {

	public const string DIE = "OnDie";
	public const string RELIVE = "OnRelive";

	public const string ATTACK_ANIMATION_FINISH = "OnAttackAnimationFinish";
	public const string REFRESH_PROPERTY = "OnRefreshProperty";
	public const string VEDIO_REPLAY = "OnVedioReplay";
	public const string DO_COMMAND = "OnDoCommand";


	public const string CHARACTOR_DIE = "OnCharactorDie";

	public const string TARGET_CHANGE = "OnTargetChange";
}
