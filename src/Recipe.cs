/*
 * Serializable pairing of required ingredient entries with the item they produce.
 */
using UnityEngine;

[System.Serializable]
public class Recipe 
{
	public RecItem[] items;
	public Item result;
}
