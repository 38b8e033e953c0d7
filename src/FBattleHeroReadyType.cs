/// <summary>
/// Three values: BeforeCosPlay (0), AfterCosPlay and Custom.
/// </summary>
public enum FBattleHeroReadyType
{
    BeforeCosPlay,
    AfterCosPlay,
    Custom
}
