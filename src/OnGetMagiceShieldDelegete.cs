/// <summary>
/// Delegate type for a parameterless call that returns a MagicShieldEffect.
/// </summary>
public delegate MagicShieldEffect OnGetMagiceShieldDelegete();
