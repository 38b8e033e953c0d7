/// <summary>
/// Carries a target switch as the previous and the new BaseCharactor.
/// </summary>
public class TargetChangeData
{
	public BaseCharactor oldTarget;

	public BaseCharactor newTarget;
}
