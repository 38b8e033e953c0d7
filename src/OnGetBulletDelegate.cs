/// <summary>
/// Delegate type for a parameterless call that returns a BaseBullet.
/// </summary>
public delegate BaseBullet OnGetBulletDelegate();
