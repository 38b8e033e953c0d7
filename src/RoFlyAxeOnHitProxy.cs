/// <summary>
/// Delegate type taking a BaseCharactor target and a fromLeft flag.
/// </summary>
public delegate void RoFlyAxeOnHitProxy(BaseCharactor target, bool fromLeft);
