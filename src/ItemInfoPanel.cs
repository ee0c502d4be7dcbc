/*
 * Shows details for one inventory entry in place of the inventory panel and acts on it by its
 * stored index; closing rebuilds the inventory and swaps the panels back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoPanel : MonoBehaviour
{
    public GameObject inventoryPanel;
    public Image itemIcon;
    public Text itemTitle;
    public Text itemAmount;
    public Text itemDescription;

    /// <summary>
    /// Index into the player's item list, set by ShowItemInfo and used by the use and remove
    /// actions.
    /// </summary>
    public int indexInInventory;



    public void ShowItemInfo(Sprite icon, string title , string description, int amount, int index)
    {
		
		Debug.Log("lordetec--ItemInfoPanel--" + "title:"+title + "description:"+description);
        itemIcon.sprite =icon;
        // Title and description are passed through ResourceManager's localization before display.
        itemTitle.text = ResourceManager.Instance.OnSwitchToChinesization(title);
        itemAmount.text = amount.ToString();
        itemDescription.text = ResourceManager.Instance.OnChinesizationDescrip(description);
        indexInInventory = index;

        inventoryPanel.SetActive(false);
        gameObject.SetActive(true);
    }

    public void UseCurentItem()
    {
        Item item = InventoryController.Instance.playerItems[indexInInventory];
        InventoryController.Instance.UseItem(indexInInventory);  
		// The entry is taken before UseItem, so its amount holds even when the last one is used
		// and the entry leaves the list; at one or fewer the panel closes.
		if(item.amount <= 1)
		{
			itemAmount.text = item.amount.ToString();
			CloseItemInfoPanel ();
			
		}
		else
		{
			itemAmount.text = item.amount.ToString();
		}
    }

    public void RemoveCurentItem()
    {
        // A weapon being removed first returns the player to bare arms.
        if (ResourceManager.Instance.GetResourceItemType(InventoryController.Instance.playerItems[indexInInventory].resType) == ItemType.WEAPON)
        {
            GameManager.Instance.playerController.SetWeapon(PlayerController.Weapon.ARM);
        }
        // The whole entry goes, whatever its amount.
        InventoryController.Instance.playerItems.RemoveAt(indexInInventory);
        CloseItemInfoPanel();


    }
    public void CloseItemInfoPanel()
    {
        // The inventory is rebuilt since using or removing items can change entries and indices.
        InventoryController.Instance.InitInventory();
        inventoryPanel.SetActive(true);
        gameObject.SetActive(false);

    }
	/// <summary>
	/// Maps a fixed set of uppercase English item names to localized titles; any other string is
	/// returned unchanged.
	/// </summary>
	private string OnSwitchToChinesization(string str)
	{
		if (str == "AXE")
		{
			str = "斧头";
		}

        if (str == "BED")
        {
            str = "床";
        }
        if (str == "MEAT")
        {
            str = "肉";
        }
		if (str == "CAMPFIRE")
		{
			str = "篝火";
		}
		if (str == "BOW")
		{
			str = "弓";
		}

		if (str == "HEALTH POTION")
        {
            str = "生命药水";
        }
		if (str == "KNIFE")
		{
			str = "刀";
		}

		if (str == "BOX")
        {
            str = "盒子";
        }
		if (str == "STONE")
		{
			str = "石头";
		}
		if (str == "WOOD")
		{
			str = "木材";
		}

		return str;
	}
}
