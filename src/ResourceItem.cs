/*
 * Serializable description of one resource: its type, key, item category, parameter, display text,
 * icon and world prefabs.
 */
using UnityEngine;

[System.Serializable]
public class ResourceItem 
{
	public ResType resType;

	public string idKey;
	public ItemType itemType;
	public int param;

    public string name;
    public string description;
	public Sprite icon;
	
	public GameObject prefab;
	public GameObject prefabBuildMode;

}
