/*
 * Animals inside the trigger are set panicking and non-aggressive each physics step.
 */
using UnityEngine;

public class Campfire : MonoBehaviour {

	
	void OnTriggerStay (Collider coll) {
	if (coll.tag == "Animal")
	{
			Bot bot = coll.GetComponent<Bot>();
			bot.isPanicState = true;
			bot.isAgressive = false;
	}
	}

}
