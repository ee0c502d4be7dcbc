/*
 * A tap on the cell uses its item; holding it for a second of real time shows the item info and
 * cancels the use on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class InventoryCell : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

	public ResType resType;
	public int itemInventoryIndex;
	public GameObject cellGo;

	private float pressTime;
	private bool isWaitUse = true;
	private float waitTime = 1.0f;
	public void OnPointerDown (PointerEventData eventData)
	{
		isWaitUse = false;
		// Real time is used, so the hold still works when the time scale is slowed.
		pressTime = Time.realtimeSinceStartup;

	}
	public void OnPointerUp(PointerEventData eventData)
	{
		if(!isWaitUse)
		{
			InventoryController.Instance.UseItem(itemInventoryIndex);
			isWaitUse = true;
		}
	}
	public void FixedUpdate()
	{
		if(!isWaitUse)
		{
			if((Time.realtimeSinceStartup - pressTime) >= waitTime)
			{
				// Setting this makes the later pointer-up skip UseItem.
				isWaitUse = true;
				GameManager.Instance.ShowItemInfo(resType,itemInventoryIndex);
			}
		}
	}
}
