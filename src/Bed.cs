/*
 * While the player is inside the trigger, the shared use button is shown and wired to Sleep, which
 * skips time and shows an ad; leaving unwires and hides it.
 */
using UnityEngine;

public class Bed : MonoBehaviour {

	void OnTriggerEnter(Collider coll){
		if (coll.tag == "Player") {
						ShowUseButton ();
				}
	}

	void OnTriggerExit(Collider coll){
		if (coll.tag == "Player") {
						HideUseButton ();
				}
	}

	void ShowUseButton(){
		GameManager.Instance.useButton.onClick.AddListener (Sleep);
		GameManager.Instance.useButtonObject.SetActive (true);
	}

	void HideUseButton(){
		// The listener is removed so the button no longer calls this bed's Sleep.
		GameManager.Instance.useButton.onClick.RemoveListener (Sleep);
		GameManager.Instance.useButtonObject.SetActive (false);
	}

	public void Sleep(){
		GameManager.Instance.playerController.weatherController.SkipTime ();
		GameManager.ShowAD();
	}
}
