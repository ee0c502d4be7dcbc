/*
 * Fades wind audio in or out at random: every half to full timeDelay there is a one-in-four chance
 * to toggle, and each fade takes about ten seconds.
 */
using UnityEngine;
using System.Collections;

public class Wind : MonoBehaviour {

	public float timeDelay;
	private float time, maxVolume = 0.5f;
	private AudioSource snd;
	// Use this for initialization
	void Start () {
		snd = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Time starts at zero, so the first check happens on the first frame.
		time -= Time.deltaTime;
		if (time < 0) {
			time = Random.Range (timeDelay/2, timeDelay);
			// The integer range gives 0 to 3, so the toggle chance is one in four.
			if(Random.Range(0, 4) == 1){
				if(snd.enabled)
					StartCoroutine("SndOff");
				else
					StartCoroutine("SndOn");
			}


				
				
		}
	}

	IEnumerator SndOn(){
		snd.enabled = true;
		float seed = 0f;
		while (seed < 1f) {
			yield return null;
			// Volume changes every fifth frame only and is set to its end value after the loop.
			if(Time.frameCount%5==0) snd.volume = seed * maxVolume;
			seed += Time.deltaTime/10;
		}
		snd.volume = maxVolume;
	}

	IEnumerator SndOff(){
		float seed = 1f;
		while (seed > 0) {
			yield return null;
			if(Time.frameCount%5==0) snd.volume = seed * maxVolume;
			seed -= Time.deltaTime /10;
		}
		snd.volume = 0;
		// The source is disabled after the fade so the next toggle fades it back in.
		snd.enabled = false;
	}
}
