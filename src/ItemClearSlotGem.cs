/// <summary>
/// 宝石拆卸仙剂
/// </summary>
public class ItemClearSlotGem : StuffItem
{
    /// <summary>
    /// Success chance of removing a gem, given in percent.
    /// </summary>
    public float chancePercent = 0;

}
