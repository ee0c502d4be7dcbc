/*
 * Holds the player's stacks as a list and shows them on a fixed row of UI slot images. AddItem
 * adds to the stack of the same resource type, or appends a new stack, and posts a pickup message
 * through MsgManager. InitInventory writes stack i into slot i and stores that index and type on
 * the slot's InventoryCell. UseItem reads the cell back, looks up the item type through
 * ResourceManager, and then eats food, equips a weapon or enters build mode through GameManager's
 * player controller. Slots hold list indices, so InitInventory must run again after any change
 * that moves or removes stacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Marked Serializable so the stack list can be shown, edited and stored with the component in the
/// Unity inspector.
/// </summary>
[Serializable]
public class Item
{
    public int amount;
    public ResType resType;
    public Item(ResType resType,int amount)
    {
        this.amount = amount;
        this.resType = resType;
    }
}
public class InventoryController : MonoBehaviour {

	/// <summary>
	/// Awake sets this to the instance that woke most recently, so it is null before any
	/// InventoryController has woken.
	/// </summary>
	private static InventoryController _instance;
	public static InventoryController Instance {get{return _instance;}}
	/// <summary>
	/// Slot images in display order, where slot i shows playerItems[i]; each slot needs children
	/// named Image, Text, Num and NumImg, plus InventoryCell and Button components.
	/// </summary>
	public Image[] itemsGUI;
	public List<Item> playerItems;
	public Image weaponImg;
    void Awake() {
        _instance = this;
    }
    
	public void InitInventory()
	{
		// Loops over every slot, not every stack, so stacks past itemsGUI.Length stay in the list
		// but get no slot. With 12 slots and 10 stacks, slots 0-9 are filled and slots 10 and 11
		// are blanked.
		for (int i = 0; i < itemsGUI.Length; i++) {
			if(i < playerItems.Count)
			{
				itemsGUI[i].transform.FindChild("Image").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("Text").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("Num").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("NumImg").gameObject.SetActive(true);
				itemsGUI[i].transform.FindChild("Image").GetComponent<Image>().sprite = ResourceManager.Instance.GetResourceIcon(playerItems[i].resType);
				itemsGUI[i].transform.FindChild("Text").GetComponent<Text>().text = ResourceManager.Instance.OnSwitchToChinesization(ResourceManager.Instance.GetResourceName(playerItems[i].resType));
				itemsGUI[i].transform.FindChild("Num").GetComponent<Text>().text = playerItems[i].amount.ToString();
				// The cell caches the index, type and slot object so UseItem(int) can act without
				// reading the list. These values go stale if the list changes and InitInventory is
				// not called again.
				InventoryCell cell =  itemsGUI[i].GetComponent<InventoryCell>();
				cell.itemInventoryIndex = i;
				cell.resType = playerItems[i].resType;
				cell.cellGo = itemsGUI[i].gameObject;
			}
			else
			{
				itemsGUI[i].transform.FindChild("Image").gameObject.SetActive(false);
				itemsGUI[i].transform.FindChild("Text").gameObject.SetActive(false);
				itemsGUI[i].transform.FindChild("Num").gameObject.SetActive(false);
				itemsGUI[i].transform.FindChild("NumImg").gameObject.SetActive(false);
				// Blank slots lose their click listeners and are marked NONE, so UseItem(int)
				// ignores them.
				itemsGUI[i].GetComponent<Button>().onClick.RemoveAllListeners();
				itemsGUI[i].GetComponent<InventoryCell>().resType = ResType.NONE;
			}
		}
	}

    /// <summary>
    /// Entry point by slot number; index must lie within itemsGUI or the array lookup throws.
    /// </summary>
    public void UseItem(int index)
    {
        InventoryCell cell = itemsGUI[index].GetComponent<InventoryCell>();
        if (cell.resType == ResType.NONE)
            return;
        UseItem(cell.cellGo, cell.resType, cell.itemInventoryIndex);
    }

    /// <summary>
    /// inventoryId is the list index stored on the cell, so it only matches the list as it was at
    /// the last InitInventory.
    /// </summary>
    private void UseItem(GameObject btnObj ,ResType resType,int inventoryId)
    {
		ResourceItem resourceItem = ResourceManager.Instance.GetResourceItem(resType);	
		if (resourceItem.itemType == ItemType.FOOD)
        {
            Debug.LogWarning("USE FOOD");
            Debug.Log("Use food");
            {
                // Eating one unit adds param/100 to both health and food, and each is then capped
                // at 1. For example, param 30 with hp 0.8 gives 1.1, which is clamped to 1.
                playerItems[inventoryId].amount--;
                GameManager.Instance.playerController.player.hp += resourceItem.param / 100f;
                GameManager.Instance.playerController.player.food += resourceItem.param / 100f;
                GameManager.Instance.sndEat.Play();
                if (GameManager.Instance.playerController.player.hp > 1)
                {
                    GameManager.Instance.playerController.player.hp = 1;
                }
                if (GameManager.Instance.playerController.player.food > 1)
                {
                    GameManager.Instance.playerController.player.food = 1;
                }

                // Removing the empty stack moves every later stack down one place, which is why
                // InitInventory rebuilds each slot's cached index straight after.
                if (playerItems[inventoryId].amount <= 0)
                {
                    playerItems.RemoveAt(inventoryId);
                }
                InitInventory();
                GameManager.Instance.playerController.UpdatePlayerPanelStats();
            }
		}
		else if(resourceItem.itemType == ItemType.WEAPON)
		{
			// Build state is cleared before the weapon is equipped; a weapon type not listed in
			// the switch gets only the reset.
			GameManager.Instance.playerController.resetBuild();
			switch(resourceItem.resType)
			{
				case ResType.AXE_00:GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.AXE);break;
				case ResType.BOW_02:GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.BOW);break;
				case ResType.FISH_POD_10:GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.FISHPOLE);break;
				case ResType.KNIFE_16:GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.KNIFE);break;
				case ResType.PICK_21:GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.PICK);break;
				case ResType.SWORD_28:GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.SWORD);break;
			}
		}
		else
		{
			// Any item that is neither food nor a weapon leaves the player bare-handed; a building
			// also switches the player into build mode and hides the info panel.
			if (resourceItem.itemType == ItemType.BUILDING)
			{
				Debug.Log("Bild Item");
				GameManager.Instance.playerController.SetBuildMode(resourceItem);
	            GameManager.Instance.panelPlayerInfo.SetActive(false);
	            GameManager.Instance.canvasGame.enabled = false;
	            GameManager.Instance.canvasControllers.enabled = true;
	            GameManager.Instance.canvasGame.enabled = true;
	        }
	        GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.ARM);
		}
	}

	/// <summary>
	/// Only logs the type and amount of stacks at zero or below; the list is not changed.
	/// </summary>
	public void DelItem()
	{
		foreach (Item item in playerItems) {
			if(item.amount<=0)
			{
				Debug.Log (item.resType);
				Debug.Log (item.amount);
			}
		}
	}
    
	/// <summary>
	/// Adds the starting stacks on top of whatever the serialized list already holds. Each call
	/// also posts a message, so playerItems must be non-null and MsgManager.Instance must already
	/// be set.
	/// </summary>
	private void Start () {
        Debug.Log("additems");
        AddItem(ResType.AXE_00,1);//斧头
		AddItem(ResType.BED_01,3);//床
		AddItem(ResType.MEAT_18,5);//肉
		AddItem(ResType.HEALTH_POTION_15,5);//生命药水
		AddItem(ResType.BOW_02,1);//弓
		AddItem(ResType.CAMPFIRE_04,3);//篝火
		AddItem(ResType.KNIFE_16,1);//刀
		AddItem(ResType.BOX_03,20);//盒子
		AddItem(ResType.STONE_26,10);//石头
		AddItem(ResType.TIMBER_30,12);//木材
		
	}

	/// <summary>
	/// Rebuilds the list from scratch using the per-resource counts saved under each resource's
	/// idKey. Resources with no saved key, or a count of zero or less, are skipped, and each
	/// restored stack posts a message just as a pickup does.
	/// </summary>
	private void LoadInventory()
	{
		Debug.LogWarning("Loading playerItems...");
		playerItems = new List<Item> ();
		foreach (ResourceItem resourceItem in ResourceManager.Instance.resources)
		{
			int amount = PlayerPrefs.GetInt(resourceItem.idKey,0);
			if(amount>0)
				AddItem(resourceItem.resType,amount);
		}
	}
	
	/// <summary>
	/// Adds num to the first stack of the same type, or appends a new stack when none matches. The
	/// slots are not refreshed here, so InitInventory must be called for the change to show.
	/// </summary>
	public void AddItem(ResType resType, int num)
	{
		foreach (Item item in playerItems) {
			if(item.resType == resType)
			{
				item.amount += num;
				Debug.Log(item.ToString() + " was added");
                MsgManager.Instance.AddMsg("+ " + num + " " + ResourceManager.Instance.OnSwitchToChinesization(ResourceManager.Instance.GetResourceName(resType)));
                return;
			}
		}

		playerItems.Add (new Item (resType,num));
        MsgManager.Instance.AddMsg("+ " + num + " " + ResourceManager.Instance.OnSwitchToChinesization(ResourceManager.Instance.GetResourceName(resType)));
	}

    /// <summary>
    /// Uses the same merge rule as the other overload, but ignores a null item and stores a new
    /// Item, so the caller's object is never placed in the list.
    /// </summary>
    public void AddItem(Item item)
    {
        if (item != null)
        {
            foreach (Item v in playerItems)
            {
                if (v.resType == item.resType)
                {
                    v.amount += item.amount;
                    Debug.Log(v.ToString() + " was added");
                    MsgManager.Instance.AddMsg("+ " + item.amount + " " + ResourceManager.Instance.OnSwitchToChinesization(ResourceManager.Instance.GetResourceName(item.resType)));
                    return;
                }
            }

            Item newitem = new Item(item.resType, item.amount);
            playerItems.Add(newitem);
            Debug.Log(newitem.ToString() + " was created and added");
            MsgManager.Instance.AddMsg("+ " + item.amount + " " + ResourceManager.Instance.OnSwitchToChinesization(ResourceManager.Instance.GetResourceName(item.resType)));
        }
    }

    /// <summary>
    /// Maps a fixed set of English resource names to display strings; any other input, including
    /// null, is returned unchanged.
    /// </summary>
    string OnSwitchToChinesization(string str)
    {
        if (str == "AXE")
        {
            str = "斧头";
        }
        else if (str == "BED")
        {
            str = "床";
        }
        else if (str == "MEAT")
        {
            str = "肉";
        }
        else if (str == "CAMPFIRE")
        {
            str = "篝火";
        }
        else if (str == "BOW")
        {
            str = "弓";
        }
        else if (str == "HEALTH POTION")
        {
            str = "生命药水";
        }
        else if (str == "KNIFE")
        {
            str = "刀";
        }
        else if (str == "BOX")
        {
            str = "盒子";
        }
        else if (str == "STONE")
        {
            str = "石头";
        }
        else if (str == "WOOD")
        {
            str = "木材";
        }
        return str;
    }
}
