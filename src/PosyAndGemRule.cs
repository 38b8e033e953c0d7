using UnityEngine;

/// <summary>
/// Adds nothing to BaseFusionRule.
/// </summary>
public class PosyAndGemRule : BaseFusionRule
{
}
