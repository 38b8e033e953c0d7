/// <summary>
/// Facing values: None is 0, the default, then Left and Right.
/// </summary>
public enum DirectionType
{
    None,
    Left,
    Right
}
