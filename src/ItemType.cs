/// <summary>
/// Four item categories, numbered in order: FOOD 0, WEAPON 1, BUILDING 2, RESOURCE 3.
/// </summary>
public enum ItemType
{
	FOOD,
	WEAPON,
	BUILDING,
	RESOURCE
}
