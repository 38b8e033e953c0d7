/*
 * Empty abstract base that groups the fusion rules applying to equipment.
 */
using UnityEngine;

public abstract class BaseEquipmentFusionRule : BaseFusionRule
{
}
