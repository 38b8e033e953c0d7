/// <summary>
/// Empty class with no fields or methods, only the default constructor.
/// </summary>
public class NetPlayerStatus
{
}
