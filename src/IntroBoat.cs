/*
 * Rocks and drifts the intro boat: the first mode eases pitch toward alternating targets, the
 * second swings it linearly and moves faster.
 */
using UnityEngine;

public class IntroBoat : MonoBehaviour {

	public bool turn, turn2;
	private float seed = 0;
	private float dir = 1;
	
	// Update is called once per frame
	void Update () {

		if (turn) {

						// Seed eases toward ±23 and flips past 22, giving pitch of about ±11
						// degrees.
						seed = Mathf.Lerp(seed, 23 * dir,  Time.deltaTime/2);
					if (Mathf.Abs(seed) > 22)	dir = dir * -1;

						transform.position += -transform.right * Time.deltaTime;
					transform.localRotation = Quaternion.Euler (seed *0.5f, 80, 0);
		} else if (turn2) {
			seed = seed+40*dir*Time.deltaTime;
			if (Mathf.Abs (seed) > 22)
				dir = dir * -1;
			
			transform.position += -transform.right * Time.deltaTime * 1.25f;
			transform.localRotation = Quaternion.Euler (seed * 0.5f, 80, 0);
		}
	}
}
