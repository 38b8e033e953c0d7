/// <summary>
/// Video modes: none (0, the default), record and rePlay.
/// </summary>
public enum GameVedioMode
{
    none,
    record,
    rePlay
}
