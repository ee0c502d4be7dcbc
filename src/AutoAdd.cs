using UnityEngine;

public class AutoAdd : MonoBehaviour {
	public GameObject prefabForAdd;

	[ContextMenu ("Add to child")]
	public void AddPrefab(){
		// Runs only from the inspector context menu; each existing child gets one new prefab
		// instance, so running twice adds a second copy.
		for (int i=0; i<transform.childCount; i++){		
			GameObject o = GameObject.Instantiate(prefabForAdd); //creating instance to add as child
			Transform t = transform.GetChild(i);//getting needed child
			o.transform.SetParent(t, false); //set 0 0 0 position of current child for holder
		} //fast adding code for big holders
	}
}
