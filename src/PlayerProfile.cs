/*
 * ScriptableObject holding the player's vitals, gold, experience, activity counters and saved
 * position and rotation. Init sets only the five core values.
 */
using UnityEngine;

public class PlayerProfile : ScriptableObject 
{
	public bool isUnderWater = false;
	//serializable
	public float hp, food, energy;
	public int gold;
	public int xp;
	public float statTimerH;
	public int statKilled;
	public int statCraftedItems;
	public float statWalked;
	public int statTreesCut, statOreMined;
	public Vector3 savedPosition;
	public Vector3 savedRotation;

	/// <summary>
	/// Parameters come in the order hp, energy, food, so callers must pass energy second.
	/// </summary>
	public void Init(float hp, float energy, float food, int gold, int xp)
	{
		this.hp = hp;
		this.energy = energy;
		this.food = food;
		this.gold = gold;
		this.xp = xp;
	}

}
