/*
 * Abstract fusion rule component: CanFusion checks a FusionDataEntity, and Fusion produces the
 * resulting item from it.
 */
using UnityEngine;

/// <summary>
/// 合成规则
/// </summary>
public abstract class BaseFusionRule : MonoBehaviour 
{
    public abstract ItemEntity Fusion(FusionDataEntity fusionData);

    public abstract bool CanFusion(FusionDataEntity fusionData);
}
