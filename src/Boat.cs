/*
 * Lets the player ride and steer a boat: touching it parents the player to the boat, and input
 * drives decaying, clamped turn and forward speeds applied in LateUpdate, while FixedUpdate bobs
 * its height; Jump releases the player.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public class Boat : MonoBehaviour {

	public float speed = 0;
	public float rSpeed = 0;
	public bool isUsing = false;
	public AudioClip sitOnBoatSound;
	public AudioSource sound;
	
	public GameObject blockers;
	private float maxSpeed = 2;
	private float speedUp = 1;
	private Transform player;
	private float seed = 0;

	private float dx,ry;

	private void Use(){
			sound.PlayOneShot(sitOnBoatSound);	
			player = GameManager.Instance.playerController.transform;
			// The player becomes a child so it moves with the boat; Exit undoes this and restores
			// the blockers.
			player.parent = transform;
			player.localPosition = new Vector3(0,1.25f,0);
			player.GetComponent<RigidbodyFirstPersonController>().in_boat = true;
			blockers.SetActive(false);
			isUsing = true;
	}

	private void Exit(){
		player.parent = null;
		
		player.GetComponent<RigidbodyFirstPersonController>().in_boat = false;
		blockers.SetActive(true);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	
	void LateUpdate () {
		seed += Time.deltaTime;
		if (isUsing) {

			// controll system

            dx = CrossPlatformInputManager.GetAxis("Horizontal");
            ry = CrossPlatformInputManager.GetAxis("Vertical");

            player.localPosition = new Vector3(0, 1.25f, 0);

            // Cubing keeps sign but softens small input: 0.5 becomes 0.125.
            dx = dx * dx * dx;
            ry = ry * ry * ry;
			if(CrossPlatformInputManager.GetButtonDown("Jump"))
			{
				isUsing = false;
				Exit();
			}

		} else {
			dx = 0;
			ry = 0;
		}

		//control rotate system

		if (Mathf.Abs (dx) < 0.25f) {
			rSpeed = rSpeed * 0.975f;
		}

		if (Mathf.Abs (ry) < 0.25f) {
			speed = speed *0.975f;
		}
		
		// After Exit input is zero, so the boat keeps coasting and slows down.
		rSpeed += Time.deltaTime * dx * 45;
		
		if (rSpeed > 45) rSpeed = 45;
		if (rSpeed < -45) rSpeed = -45;
		
		// At full stick speed rises 2 per second, reaching the cap of 2 in one second.
		speed += Time.deltaTime * ry * maxSpeed;

		if (speed > maxSpeed) speed = maxSpeed;
		if (speed < -maxSpeed) speed = -maxSpeed;

		transform.position += transform.forward *speed* Time.deltaTime;
		transform.Rotate (0, rSpeed * Time.deltaTime, 0);
	}
	
	void OnTriggerEnter (Collider coll) {
		if (coll.tag == "Player"&& !isUsing)
		{
			Use ();
		}
	}

	void FixedUpdate()
	{


		// The height swings between -0.35 and -0.15 as seed advances.
		transform.position = new Vector3(transform.position.x, Mathf.Sin(seed * 2.5f) * 0.1f-0.25f, transform.position.z);

	}
}
