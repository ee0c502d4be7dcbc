/*
 * While enabled, runs time at a tenth speed and shows the target object.
 */
using UnityEngine;

public class OnEnableTrigger : MonoBehaviour {
	
	public GameObject targetObject;
	
	void OnEnable(){
		Time.timeScale = 0.1f;
		targetObject.SetActive (true);
	}
	
	void OnDisable(){
		Time.timeScale = 1f;
		targetObject.SetActive (false);
	}
}
