/// <summary>
/// String constants for resource folder paths plus one asset name, shared so that lookups elsewhere
/// use identical spellings; only ITEM_TEMPLATE_PATH includes a subfolder.
/// </summary>
public class PrefabConst {

	public const string HERO_PATH = "Heros";
    public const string FRIEND_UNIT_PATH = "friend_unit";

	public const string ENEMY_HERO_PATH = "Enemies";
	public const string ITEM_PATH = "Items";
	public const string PET_PATH = "Pets";
	public const string ITEM_TEMPLATE_PATH = "Other/item_template";
	public const string ITEM_BAG_PATH = "ItemBags";
	public const string SKILL_PATH = "Skills";
	public const string PLAER_SKILL_PATH = "PlayerSkills";
	public const string UI_PATH = "UI";
	public const string SELECTED_RING = "SelectedRing";
}
