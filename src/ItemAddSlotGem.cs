/// <summary>
/// 插孔插件
/// </summary>
public class ItemAddSlotGem : StuffItem
{
    /// <summary>
    /// Chances for adding a slot, one entry per possible outcome.
    /// </summary>
    public SlotChance[] addSlotPercentChances = null;
}
