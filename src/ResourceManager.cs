/*
 * Runs the crafting menu and the player's interaction with world resources through one scene-wide
 * instance set in Awake. Tab buttons call ShowRecBtn, which records the chosen recipe list and
 * calls InitRecepies to fill the slot grid. A slot click goes through BtnClicked to
 * OpenRecipePanel, and the panel's craft button starts the StartCraftProgress coroutine, which
 * consumes ingredients, adds the result to the inventory and redraws the grid. currentRecipiesMenu
 * is the shared state that ties a slot index to a recipe at each of these steps. Raycast helpers
 * pick or damage resources in front of the player camera, and lookup helpers read icons, names and
 * other data from the resources table.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it stays null until this component has awoken, and a later Awake on another
	/// instance replaces it.
	/// </summary>
	static ResourceManager _instance;

	#region Singleton
	public static ResourceManager Instance {
		get {
			return _instance;
		}
	}
	#endregion

	public Sprite emptyCell;
	/// <summary>
	/// Recipe lists, one per tab; a recipe's position in its array is the slot index later passed
	/// to BtnClicked and GetRecipe.
	/// </summary>
	public Recipe[] recipiesTools;
	public Recipe[] recipiesWeapons;
	public Recipe[] recipiesPotions;
	public Recipe[] recipiesHouse;
	


	/// <summary>
	/// Tab images whose alpha marks the selected tab; each needs a Button on the same object for
	/// the listeners added in Awake.
	/// </summary>
	public Image btnTools;
	public Image btnWeapons;
	public Image btnPotions;
	public Image btnHouse;



	/// <summary>
	/// Tab whose recipes currently fill the slots; every index-based recipe lookup in this class
	/// reads it, including the one at the end of crafting.
	/// </summary>
	public RecipiesType currentRecipiesMenu;
	/// <summary>
	/// Lookup table for all resource data; each getter below returns data from the first entry
	/// whose resType matches.
	/// </summary>
	public ResourceItem[] resources;
	/// <summary>
	/// Slot buttons, each with children named "Image" and "Text"; slots past the current recipe
	/// count are drawn empty.
	/// </summary>
	public GameObject[] slots;

	#region Recipe panels
	//REC 2 ВАРИАНТА ПАНЕЛЬ
	[Header("REC 2 Panel")]
	public GameObject btn_r2_rec_0;
	/// <summary>
	/// Ingredient, result, craft and cancel widgets of the two-ingredient panel; each display
	/// widget needs "resImg", "Text" and "Image" children, the last with a Text as its first child.
	/// </summary>
	public GameObject btn_r2_rec_1;
	
	public GameObject btn_r2_rec_res;
	public GameObject btn_r2_craft;
	public GameObject btn_r2_cancel;
	
	/// <summary>
	/// Shown only while a recipe with exactly two ingredients is open.
	/// </summary>
	public GameObject r2_panel;
	//REC 3 ВАРИАНТА ПАНЕЛЬ
	[Header("REC 3 Panel")]
	public GameObject btn_r3_rec_0;
	/// <summary>
	/// Same layout as the two-ingredient panel, with a third ingredient widget.
	/// </summary>
	public GameObject btn_r3_rec_1;
	public GameObject btn_r3_rec_2;
	
	public GameObject btn_r3_rec_res;
	public GameObject btn_r3_craft;
	public GameObject btn_r3_cancel;
	
	public GameObject r3_panel;
	#endregion



	void Awake() {
		
		_instance = this;
		
		Debug.LogWarning("ResourceManager init...");
		
		//Кнопки в окне рецептов, переключение между списками
		btnTools.GetComponent<Button>().onClick.AddListener(delegate {
			// These tab listeners only switch the tab and redraw; they are added once here, unlike
			// slot listeners, which are rebuilt on every redraw.
			ShowRecBtn(RecipiesType.TOOLS);
		});
		btnWeapons.GetComponent<Button>().onClick.AddListener(delegate {
			ShowRecBtn(RecipiesType.WEAPONS);
		});
		btnPotions.GetComponent<Button>().onClick.AddListener(delegate {
			ShowRecBtn(RecipiesType.POTIONS);
		});		
		btnHouse.GetComponent<Button>().onClick.AddListener(delegate {
			ShowRecBtn(RecipiesType.HOUSE);	
		});
	}



	//Показывает список рецептов одного типа, выбранный игроком
	public void ShowRecBtn(RecipiesType recType) {
		// Stored before redrawing because InitRecepies and the later GetRecipe calls read the tab
		// from this field, not from a parameter.
		currentRecipiesMenu = recType;
		switch (recType) {
		case RecipiesType.TOOLS:
			// The selected tab image is made fully opaque and the other three fully transparent
			// (alpha 0).
			btnTools.color = new Color(1, 1, 1, 1);
			btnWeapons.color = new Color(1, 1, 1, 0);
			btnPotions.color = new Color(1, 1, 1, 0);
			btnHouse.color = new Color(1, 1, 1, 0);
			break;
		case RecipiesType.WEAPONS:
			btnTools.color = new Color(1, 1, 1, 0);
			btnWeapons.color = new Color(1, 1, 1, 1);
			btnPotions.color = new Color(1, 1, 1, 0);
			btnHouse.color = new Color(1, 1, 1, 0);
			break;
		case RecipiesType.POTIONS:
			btnTools.color = new Color(1, 1, 1, 0);
			btnWeapons.color = new Color(1, 1, 1, 0);
			btnPotions.color = new Color(1, 1, 1, 1);
			btnHouse.color = new Color(1, 1, 1, 0);
			break;
		case RecipiesType.HOUSE:
			btnTools.color = new Color(1, 1, 1, 0);
			btnWeapons.color = new Color(1, 1, 1, 0);
			btnPotions.color = new Color(1, 1, 1, 0);
			btnHouse.color = new Color(1, 1, 1, 1);
			break;
		}
		InitRecepies();
	}




	//Заполняет ячейки рецептами текущего типа, а оставшиеся пустыми ячейки "затемняет".
	public void InitRecepies() {

		// Shows the grid and hides both recipe panels, so the same call also returns the view to
		// the grid after crafting.
		GameManager.Instance.panelSlots.SetActive(true);
		r2_panel.SetActive(false);
		r3_panel.SetActive(false);

		// Defaults to tools, which also covers any enum value outside the four cases.
		Recipe[] currRecipes = recipiesTools;
		
		switch (currentRecipiesMenu) {
		case RecipiesType.TOOLS:
			currRecipes = recipiesTools;
			break;
		case RecipiesType.WEAPONS:
			currRecipes = recipiesWeapons;
			break;
		case RecipiesType.POTIONS:
			currRecipes = recipiesPotions;
			break;
		case RecipiesType.HOUSE:
			currRecipes = recipiesHouse;
			break;
		}

		// Example: with 10 slots and 4 weapon recipes, slots 0 to 3 show recipes and slots 4 to 9
		// are cleared.
		for (int i = 0; i < slots.Length; i++) {

			//Если текущая ячейка содержит рецепт - выводим его на панель
			if (i < currRecipes.Length) {
				slots[i].transform.FindChild("Image").GetComponent<Image>().enabled = true;
				slots[i].transform.FindChild("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
				slots[i].transform.FindChild("Image").GetComponent<Image>().sprite = GetResourceIcon(currRecipes[i].result.resType);
				slots[i].transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(currRecipes[i].result.resType));



				// Slots are reused on every redraw, so listeners from an earlier tab or inventory
				// state are removed first; otherwise one click would open the panel several times.
				// Listeners set in the Inspector are not removed by this call.
				slots[i].GetComponent<Button>().onClick.RemoveAllListeners();
				// Copy of the loop variable; a delegate capturing i itself would see its final
				// value, slots.Length, when clicked.
				int id = i;
				
				if (CanCraft(currRecipes[i])) {
					slots[i].GetComponent<Button>().onClick.AddListener(delegate {
						BtnClicked(id, true);
					});					
				} else {
					// An uncraftable recipe still opens its panel, but its icon is dimmed to
					// half-transparent gray and the panel's craft button gets no listener.
					slots[i].GetComponent<Button>().onClick.AddListener(delegate {
						BtnClicked(id, false);
					});
					slots[i].transform.FindChild("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
			} else {
				//Если текущая ячейка НЕ содержит рецепт - затемняем её
				slots[i].transform.FindChild("Image").GetComponent<Image>().enabled = false;
				// Empty slots hide their image and clear the label, so a shorter list does not
				// leave icons from the previous tab.
				slots[i].transform.FindChild("Image").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
				slots[i].transform.FindChild("Image").GetComponent<Image>().sprite = emptyCell;
				slots[i].transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
			}
		}

	}




	//Проверяет, соответствует ли набор инвентаря рецепту
	private bool CanCraft(Recipe recipe) {
		// Counts down once for every inventory entry of a needed type that holds at least the
		// needed amount, and the recipe counts as craftable when the count lands exactly on zero.
		// Example: needing 2 wood and 1 stone with 5 wood and no stone entry gives 2 - 1 = 1, so
		// false.
		int unmatched = recipe.items.Length;

		foreach (RecItem recItem in recipe.items) {
			foreach (Item playerItem in InventoryController.Instance.playerItems) {
				if (recItem.itemType == playerItem.resType && recItem.itemNum <= playerItem.amount) {
					unmatched -= 1;
				}
			}	
		}
		return (unmatched == 0);
	}



	private void BtnClicked(int id, bool isCanCraft) {
		Debug.LogError("BUTTON " + id);
		OpenRecipePanel(id, isCanCraft);
	}


	//Показывает панель с выбранным рецептом и делает её активной
	public void OpenRecipePanel(int id, bool isCanCraft) {
		// Hides the grid; ButtonCraftCancel or the end of StartCraftProgress shows it again.
		GameManager.Instance.panelSlots.SetActive(false);
		// id is a slot index, so it selects from the array of the tab held in currentRecipiesMenu.
		Recipe recipe = GetRecipe(id, currentRecipiesMenu);
		

		// Only recipes with exactly two or three ingredients get a panel; the two branches differ
		// only in the third ingredient widget.
		if (recipe.items.Length == 2) {//Если используется только 2 картинки в рецепте
			r2_panel.SetActive(true);
			
			// Cleared each time the panel opens, so an uncraftable recipe leaves the button with
			// no action instead of a previous recipe's craft.
			btn_r2_craft.GetComponent<Button>().onClick.RemoveAllListeners();
			if (isCanCraft) {
				// The listener keeps the slot index, not the recipe; the recipe is looked up again
				// when the progress bar finishes.
				btn_r2_craft.GetComponent<Button>().onClick.AddListener(delegate() {ShowCraftProgress(id);});
				btn_r2_craft.GetComponent<Image>().color = new Color(1, 1, 1, 1);
			} else {
				btn_r2_craft.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
			
			
			btn_r2_cancel.GetComponent<Button>().onClick.RemoveAllListeners();
			btn_r2_cancel.GetComponent<Button>().onClick.AddListener(delegate() {ButtonCraftCancel();});
			
			// Icons, names and the description come from the lookup helpers; names and the
			// description pass through the Chinese replacement methods, which return unmatched
			// text unchanged.
			btn_r2_rec_0.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(recipe.items[0].itemType); 
			btn_r2_rec_1.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(recipe.items[1].itemType); 
			btn_r2_rec_res.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(recipe.result.resType); 
			
			btn_r2_rec_0.transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(recipe.items[0].itemType)); 
			btn_r2_rec_1.transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(recipe.items[1].itemType)); 
			btn_r2_rec_res.transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(recipe.result.resType)); 

			// Amount labels sit as the first child of each widget's "Image" object; ingredients
			// show the needed amount and the result shows the crafted amount.
			btn_r2_rec_0.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = recipe.items[0].itemNum.ToString(); 
			btn_r2_rec_1.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = recipe.items[1].itemNum.ToString(); 
			btn_r2_rec_res.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = recipe.result.amount.ToString(); 
			
			// GetResourceInfo returns null for an unknown type, and OnChinesizationDescrip calls
			// Equals on its argument, so the result type needs an entry in resources.
			r2_panel.transform.FindChild("Info").GetComponent<Text>().text = OnChinesizationDescrip(GetResourceInfo(recipe.result.resType)) ;
		}
		
		if (recipe.items.Length == 3) {//Если используется 3 картинки в рецепте
			r3_panel.SetActive(true);
			
			btn_r3_craft.GetComponent<Button>().onClick.RemoveAllListeners();
			if (isCanCraft) {
				btn_r3_craft.GetComponent<Button>().onClick.AddListener(delegate() {ShowCraftProgress(id);});
				btn_r3_craft.GetComponent<Image>().color = new Color(1, 1, 1, 1);
			} else {
				btn_r3_craft.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
			
			btn_r3_cancel.GetComponent<Button>().onClick.RemoveAllListeners();
			btn_r3_cancel.GetComponent<Button>().onClick.AddListener(delegate() {ButtonCraftCancel();});
			
			btn_r3_rec_0.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(recipe.items[0].itemType); 
			btn_r3_rec_1.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(recipe.items[1].itemType); 
			btn_r3_rec_2.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(recipe.items[2].itemType); 
			btn_r3_rec_res.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(recipe.result.resType); 
			
			btn_r3_rec_0.transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(recipe.items[0].itemType)); 
			btn_r3_rec_1.transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(recipe.items[1].itemType)); 
			btn_r3_rec_2.transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(recipe.items[2].itemType)); 
			btn_r3_rec_res.transform.FindChild("Text").GetComponent<Text>().text = OnSwitchToChinesization(GetResourceName(recipe.result.resType)); 
			
			btn_r3_rec_0.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = recipe.items[0].itemNum.ToString(); 
			btn_r3_rec_1.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = recipe.items[1].itemNum.ToString(); 
			btn_r3_rec_2.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = recipe.items[2].itemNum.ToString(); 
			btn_r3_rec_res.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = recipe.result.amount.ToString(); 
			
			r3_panel.transform.FindChild("Info").GetComponent<Text>().text = OnChinesizationDescrip(GetResourceInfo(recipe.result.resType));
		}
	}



	/// <summary>
	/// Leaves the craft listeners in place; the next OpenRecipePanel call replaces them.
	/// </summary>
	private void ButtonCraftCancel() {
		GameManager.Instance.panelSlots.SetActive(true);
		r2_panel.SetActive(false);
		r3_panel.SetActive(false);
	}



	//Возвращает шаблон запись рецепта из базы
	public Recipe GetRecipe(int id , RecipiesType recType) {
		Recipe[] currRecipes = recipiesTools;
		
		switch (recType) {
		case RecipiesType.TOOLS:
			currRecipes = recipiesTools;
			break;
		case RecipiesType.WEAPONS:
			currRecipes = recipiesWeapons;
			break;
		case RecipiesType.POTIONS:
			currRecipes = recipiesPotions;
			break;
		case RecipiesType.HOUSE:
			currRecipes = recipiesHouse;
			break;
		}
		// Throws IndexOutOfRangeException when id is outside the selected array.
		return currRecipes[id];
	}



	//Крафт этапа
	private void ShowCraftProgress(int recId) {
		
		// The string overload of StartCoroutine takes a single argument, here recId, and allows
		// the coroutine to be stopped by name.
		StartCoroutine("StartCraftProgress", recId);
	}
	
	IEnumerator StartCraftProgress(int recId) {
		r2_panel.SetActive(false);
		r3_panel.SetActive(false);
		
		GameManager.ShowAD();
		GameManager.Instance.ShowCraftProgress(true);
		GameManager.Instance.sndCraft.Play();


		float e = 0;
		// Fills the progress bar in about 0.2 seconds, because e grows by five times the frame
		// time. At 60 fps that is about 0.083 per frame, so roughly 12 frames before e passes 1.
		while (e <= 1) {
			GameManager.Instance.craftProgress.fillAmount = e;
			yield return null;
			e += Time.deltaTime * 5;
		}
		//Завершение крафта, помещение предметов в инвентарь

		Recipe recipe = GetRecipe(recId, currentRecipiesMenu);
		// Subtracts each ingredient from every inventory entry of its type. An entry that drops to
		// zero or below is remembered and removed only after the inner loop, because removing from
		// a List during foreach throws InvalidOperationException; only the last such entry per
		// ingredient is removed.
		foreach (RecItem recItem in recipe.items) {
			Item deleteItem = null;
			
			foreach (Item playerItem in InventoryController.Instance.playerItems) {
				//find and delete item from inventory
				if (recItem.itemType == playerItem.resType) {
					playerItem.amount -= recItem.itemNum;
					if (playerItem.amount <= 0) {
						deleteItem = playerItem;
					}
				}
			}	
			
			if (deleteItem != null) {
				InventoryController.Instance.playerItems.Remove(deleteItem);
			}
		}
		//Add result resourse
		InventoryController.Instance.AddItem(recipe.result);
		
		// Counts the craft, then restores the grid and redraws it so craftable states match the
		// new inventory before the stats panel is refreshed.
		GameManager.Instance.playerController.player.statCraftedItems ++;
		GameManager.Instance.ShowCraftProgress(false);
		GameManager.Instance.panelSlots.SetActive(true);
		r2_panel.SetActive(false);
		r3_panel.SetActive(false);
		
		InitRecepies();
		
		GameManager.Instance.playerController.UpdatePlayerPanelStats();
	}






	//Вывод предмета в указанной точке пространства мира
	public bool PutResourceInPoint(ResType resType, Vector3 position, Quaternion rotation) {
		// Spawns the prefab of every matching entry; returns true if at least one was
		// instantiated, and false when none matches or every matching prefab is null.
		bool result = false;
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				
				if (resItem.prefab != null) {
					Instantiate(resItem.prefab, position, rotation);
					result = true;
				} else {
					Debug.LogError("Prefab" + resItem.resType.ToString() + " is not found");
				}
			}
		}
		return result;
	}



	//Получение ресурса, на который смотрит игрок
	public Res GetResFromRay(float distance) {
		Res result = null;
		RaycastHit hit;
		// Casts from the player camera along its forward direction up to distance; only the first
		// collider hit counts, so a non-"Res" object in front yields null.
		if(Physics.Raycast(GameManager.Instance.playerController.playerCamera.transform.position, GameManager.Instance.playerController.playerCamera.transform.forward, out hit, distance)) {
			if (hit.collider.tag == "Res") {
				Res resHit = hit.collider.GetComponent<Res>();
				// Disabled Res components are skipped; GetItemFromRay disables one once it is used
				// up.
				if (resHit != null && resHit.enabled) {
					result = resHit;
				}
			}
		}
		return result;
	}



	/// <summary>
	/// Plays a sound for the resource in front of the camera, then either applies damage or sends
	/// "Use". Returns an Item only on the hit that uses the resource up, and null otherwise.
	/// </summary>
	public Item GetItemFromRay(float distance, int stoneDamage, int treeDamage, int force) {
		Item result = null;
		RaycastHit hit;
		if(Physics.Raycast(GameManager.Instance.playerController.playerCamera.transform.position, GameManager.Instance.playerController.playerCamera.transform.forward, out hit, distance)) {
			if (hit.collider.tag == "Res") {
				Res resHit = hit.collider.GetComponent<Res>();
				if (resHit != null && resHit.enabled) {
					Debug.Log("res enabl");
					if (resHit.resType == ResType.TIMBER_30) {
						GameManager.Instance.sndCutTree.Play();
					} else if (resHit.resType == ResType.STONE_26 || resHit.resType == ResType.COAL_06 || resHit.resType == ResType.FLINT_11) {
						GameManager.Instance.sndMine.Play();
					} else {
						GameManager.Instance.sndCutTree.Play();
					}
					
					// Damage depends on type: stone, coal and flint take stoneDamage, tree and
					// timber take treeDamage, and all others take force. Example:
					// useCountToDestroy 3 with stoneDamage 2 leaves 1 after one hit; the second
					// hit reaches -1 and returns the item.
					if (!resHit.canUsing) {
						if (resHit.resType == ResType.STONE_26 || resHit.resType == ResType.COAL_06 || resHit.resType == ResType.FLINT_11) {
							resHit.useCountToDestroy -= stoneDamage;
						} else if (resHit.resType == ResType.TREE || resHit.resType == ResType.TIMBER_30) {
							resHit.useCountToDestroy -= treeDamage;
						} else { 
							resHit.useCountToDestroy -= force;
						}
						
						if (resHit.useCountToDestroy <= 0) {
							// Disabled before Delete so that both raycast methods ignore it from
							// then on.
							resHit.enabled = false;
							result = new Item(resHit.resType, resHit.Amount);
							if (resHit.resType == ResType.TIMBER_30) {
								// The int overload of Random.Range excludes its upper bound, so
								// breaking timber adds 1 or 2 fiber straight to the inventory,
								// separate from the returned item.
								int fiberBonus = Random.Range(1, 3);
								if (fiberBonus > 0) {
									InventoryController.Instance.AddItem(new Item(ResType.FIBER_08, fiberBonus));
								}
							}
							resHit.Delete();
						}
					} else {
						// Usable resources get a "Use" message instead of damage; by default
						// SendMessage logs an error if no component handles it.
						resHit.SendMessage("Use");
					}
				}
			}
			// Checked separately from the resource branch; a boat receives "Use" and the method
			// still returns null.
			if (hit.collider.tag == "Boat") {
				hit.collider.gameObject.SendMessage("Use");
			}
		}
		return result;
	}


	//Functions for getting part of item data
	#region Resource data
	public ResourceItem GetResourceItem(ResType resType) {
		// Linear search in which the first entry with a matching resType wins; each getter below
		// follows the same pattern with its own fallback.
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				return resItem;
			}
		}
		return null;
	}
	
	
	public string GetResourceInfo(ResType resType) {
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				return resItem.description;
			}
		}
		return null;
	}
	
	public string GetResourceName(ResType resType) {
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				return resItem.name;
			}
		}
		return null;
	}
	
	public string GetResourceIdKey(ResType resType) {
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				return resItem.idKey;
			}
		}
		return null;
	}
	
	public ItemType GetResourceItemType(ResType resType) {
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				return resItem.itemType;
			}
		}		
		// Fallback when no entry matches, so callers cannot tell a missing entry from a real
		// RESOURCE type.
		return ItemType.RESOURCE;
	}
	
	public int GetResourceParam(ResType resType) {
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				return resItem.param;
			}
		}	
		// Returns 0 when no entry matches.
		return 0;
	}
	
	
	public Sprite GetResourceIcon(ResType resType) {
		foreach (ResourceItem resItem in resources) {
			if (resItem.resType == resType) {
				return resItem.icon;
			}
		}	
		return null;	
	}
#endregion


	//Chinesization


	public string OnSwitchToChinesization(string str){
	
		// Maps an English resource name to its Chinese label by exact, case-sensitive comparison.
		// A replaced value cannot match any later English key, so at most one replacement happens,
		// and unmatched or null names come back unchanged.
		if (str == "AXE") {
			str = "斧头";
		}
		
		if (str == "BED") {
			str = "床";
		}

		if(str == "MEAT"){
			str = "肉";
		}if(str == "CAMPFIRE"){
			str = "篝火";
		}if(str == "BOW"){
			str = "弓";
		}if(str == "HEALTH POTION"){
			str = "生命药水";
		}if(str == "KNIFE"){
			str = "刀";
		}if(str == "BOX"){
			str = "盒子";
		}if(str == "STONE"){
			str = "石头";
		}if(str == "WOOD"){
			str = "木材";
		}if(str == "CARROT SEED"){
			str = "胡萝卜汤";
		}if(str == "COAL"){
			str = "煤";
		}if(str == "CORN SEED"){
			str = "玉米种子";
		}if(str == "FIBER"){
			str = "纤维素";
		}if(str == "FLOWER"){
			str = "花";
		}if(str == "FLOOR"){
			str = "地板";
		}if(str == "FLINT"){
			str = "隧石";
		}if(str == "FISH POD"){
			str = "鱼竿";
		}if(str == "FISH"){
			str = "鱼";
		}
		if(str == "FIRST AID"){
			str = "急救箱";
		}
		if(str == "LEATHER"){
			str = "皮革";
		}
		if(str == "MEDIUM TABLE"){
			str = "中等的桌子";
		}
		if(str == "OIL"){
			str = "油";
		}
		if(str == "PICK"){
			str = "锥子";
		}
		if(str == "PLANK"){
			str = "木板";
		}
		if(str == "ROOF"){
			str = "屋顶";
		}
		if(str == "SMALL TABLE"){
			str = "小桌子";
		}
		if(str == "STAIR"){
			str = "梯子";
		}
		if(str == "SUNFLOWER SEED"){
			str = "葵瓜子";
		}
		if(str == "WALL WITH WINDOW"){
			str = "墙和窗户";
		}
		if(str == "WALL WITH DOOR"){
			str = "墙和门";
		}
		if(str == "WALL"){
			str = "墙";
		}
		if(str == "TABLE"){
			str = "桌子";
		}if(str == "SPEAR"){
			str = "矛";
		}
		if(str == "MINT"){
			str = "薄荷糖";
		}
		return str;
}

		public string OnChinesizationDescrip(string str){

		// Same exact-match replacement for descriptions, including punctuation and trailing
		// spaces; str must not be null because Equals is called on it.
		if(str.Equals("Use bow to kill animals on a distance. Quickly and effective.")){
			str = "用弓杀死远处的动物。迅速和有效的。";
		}
		if(str.Equals("Box is a good place to keep staff that you need to remove from your inventory.")){
			str = "盒子是存放需要从库存中删除的员工的好地方。";
		}
		if(str.Equals("Use campfire to guard your night time, campfire scare away all animals.")){
			str = "使用篝火来保护你的夜间时间，篝火吓跑所有的动物。";
		}
		if(str.Equals("Use carrot seed to grow your carrot.")){
			str = "用胡萝卜籽来种胡萝卜。";
		}
		if(str.Equals("Find and mine coal. ")){
			str = "发现并开采煤炭。";
		}
		if(str.Equals("Use corn seed to grow your corn.")){
			str = "用玉米种子种玉米。";
		}
		if(str.Equals("Good to chop trees and chop animals. You can shave yourself with this knife.")){
			str = "砍树和砍动物很好。你可以用这把刀刮脸。";
		}
		if(str.Equals("You need a bed to rest during the night.")){
			str = "你晚上需要一张床休息。";
		}
		if(str.Equals("Chop trees to get fyber.")){
			str = "砍树得到火。";
		}
		if(str.Equals("Use fishing pole to get fish. You can eat this to increase your fullness rate.")){
			str = "用钓竿钓鱼。你可以吃这个来增加饱腹感。";
		}
		if(str.Equals("Use fishing pole to fish. There are tons of fish around the island, quick food.")){
			str = "用钓竿钓鱼。岛上有很多鱼，速食。";
		}
		if(str.Equals("Find and mine flint.")){
			str = "找到并开采燧石。";
		}
		if(str.Equals("Lay down on the basement to build comfort house.")){
			str = "躺在地下室盖舒适的房子。";
		}
		if(str.Equals("Find and pickup flowers.")){
			str = "寻找和采摘鲜花。";
		}		
		if(str.Equals("Use it to increase your health rate quickly. You need to carry some of it.")){
			str = "用它来快速提高你的血量。你需要带一些。";
		}
		if(str.Equals("Quickly heal you and make you feel refreshing.")){
			str = "迅速治愈你，让你感到清爽。";
		}
		if(str.Equals("Knife is a good and reliable weapon.")){
			str = "刀是一种好而可靠的武器。";
		}
		if(str.Equals("Kill animals to get leather.")){
			str = "杀动物得到皮革。";
		}
		if(str.Equals("Kill animals to get meat. You can eat this to increase your fullness rate.")){
			str = "杀动物吃肉。你可以吃这个来增加饱腹感。";
		}
		if(str.Equals("Good table for medium sized rooms.")){
			str = "适合中等大小的房间。";
		}
		if(str.Equals("This is the only fuel you can get here.")){
			str = "这是你能得到的唯一燃料。";
		}
		if(str.Equals("Pick allows you to quickly cut trees and mine ore. It also better than hands in hunting.")){
			str = "采摘可以让你快速地砍伐树木和开采矿石，也比手工狩猎好。";
		}
		if(str.Equals("Use roof to cover your house to protect it from the rain and other staff that can get from the above.")){
			str = "用屋顶覆盖你的房子，以保护它免受雨水和其他可以从上面得到的东西。";
		}
		if(str.Equals("Good table if you don’t have too much free space.")){
			str = "如果你没有太多的空闲空间，这张桌子很好。";
		}
		if(str.Equals("Stairs to help you get to your home.")){
			str = "楼梯帮助你到达你的家。";
		}
		if(str.Equals("Find and mine stone.")){
			str = "找到并开采石头。";
		}
		if(str.Equals("Use sunflower seed to grow your sunflowers.")){
			str = "用葵花籽来种向日葵。";
		}
		if(str.Equals("Perfect weapon for killing your enemies. Very effective and durable.")){
			str = "完美的武器杀死你的敌人。非常有效和持久。";
		}
		if(str.Equals("Perfect weapon for killing your enemies. Very effective and durable.")){
			str = "完美的武器杀死你的敌人。非常有效和持久。";
		}
		if(str.Equals("Good table for many good deeds.")){
			str = "好的桌子需要许多好的材料";
		}
		if(str.Equals("Chop trees to get timber.")){
			str = "砍伐树木以获得木材。";
		}
		if(str.Equals("Just the wall for your house")){
			str = "只是你房子的墙";
		}
		if(str.Equals("A wall with door")){
			str = "带门的墙";
		}
		if(str.Equals("A wall with window alway better than without one.")){
			str = "有窗的墙总是比没有窗的墙好。";
		}
		if(str.Equals("Find and pickup mint.")){
			str = "找到薄荷糖，然后拿出来。";
		}
		return str;
}


	/// <summary>
	/// Tab identifiers; each switch in this class maps a value to the recipe array of the same
	/// name.
	/// </summary>
	public enum RecipiesType {
		TOOLS = 0,
		WEAPONS = 1,
		POTIONS = 2,
		HOUSE = 3
	}
}
