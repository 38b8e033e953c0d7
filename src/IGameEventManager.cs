/// <summary>
/// Interface with no members, so implementing it adds no behavior.
/// </summary>
public interface IGameEventManager
{
}
