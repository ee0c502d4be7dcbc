/// <summary>
/// One ingredient of a recipe and how many of it are needed.
/// </summary>
[System.Serializable]
public class RecItem
{
	public ResType itemType;
	public int itemNum;
}
