/// <summary>
/// Three camera shake strengths, from Small (0) to Strong (2).
/// </summary>
public enum CameraShakeType
{
    Small,
    Middle,
    Strong
}
