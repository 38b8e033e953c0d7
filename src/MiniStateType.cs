/// <summary>
/// Integer codes for four states: idle, run, attack and dead.
/// </summary>
public class MiniStateType
{
	public const int IDLE = 1;
	public const int RUN = 2;
	public const int ATTACK = 3;
	public const int DEAD = 4;
}
