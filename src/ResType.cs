/// <summary>
/// Every resource the game knows; saves store them by name. NONE is the default, so a cell that
/// never held an item reads as NONE, and NULL is the same value under its second name.
/// </summary>
public enum ResType
{
	NONE = 0,
	NULL = NONE,
	AXE_00,
	BED_01,
	BOW_02,
	BOX_03,
	CAMPFIRE_04,
	COAL_06,
	FIBER_08,
	FISH_09,
	FISH_POD_10,
	FLINT_11,
	FLOOR_12,
	HEALTH_POTION_15,
	KNIFE_16,
	MEAT_18,
	MEDIUM_TABLE_19,
	PICK_21,
	SMALL_TABLE_24,
	STONE_26,
	SUNFLOWER_SEED_27,
	SWORD_28,
	TABLE_29,
	TIMBER_30,
	COCONUT_33,
	MINT_34,
	TREE
}
