/*
 * Once within 0.5 units above Ground, shakes the camera once and destroys itself.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour {

	void FixedUpdate () {
		RaycastHit hit;
		if (Physics.Raycast (transform.position, Vector3.down, out hit, 0.5f)) {
			if(hit.collider.tag == "Ground"){
				GameManager.Instance.CameraShake();
				enabled = false;
				Destroy(gameObject);
				
			}
		}
	}
}
