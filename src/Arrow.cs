/*
 * Flies an arrow backwards along its own forward axis in a sagging arc toward what the camera
 * centre aims at, then sticks it in the first surface hit and destroys it seven seconds later.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float speed;
    public float gravity;
    public int damage = 7;
    void Start() {
		transform.rotation = Quaternion.LookRotation (-transform.forward);

		RaycastHit hit;
		if (Physics.Raycast(Camera.main.transform.position + Camera.main.transform.forward, Camera.main.transform.forward, out hit, 50f) ) {
			if(hit.collider != null) {
				// Forward now points from the hit point to the arrow, so travel along -forward
				// heads to the aimed point.
				transform.rotation = Quaternion.LookRotation (-hit.point+ transform.position);  
			}
		}
		transform.Rotate (2, 0 , 0);
    }

    void Update() {
       

		// Example: speed 10 moves the arrow 17.5 units per second.
		transform.position += -transform.forward * speed * Time.deltaTime *1.75f;
        // Pitch grows with gravity and speed, bending the path down; at speed 0 the turning stops
        // too.
        transform.Rotate(-Time.deltaTime * gravity * speed/3, 0 , 0);

        RaycastHit hit;

        // Probes from 1.5 units behind the tip to 1 unit ahead of it; speed of 0 marks a stopped
        // arrow so it hits only once.
        if (speed!= 0 && Physics.Raycast(transform.position+ transform.forward*1.5f,  -transform.forward,out hit, 2.5f))
        {

            // was hit
            Rigidbody rb = hit.collider.attachedRigidbody;
            if (rb != null)
            {
                //Rigidbody is attached
                if(hit.collider.tag == "Animal")
                {
                    hit.collider.gameObject.SendMessage("Damage", damage);
                }
                Stop(hit.collider.gameObject);
            } else
            {
                Stop(null);
            }
        }
    }

    /// <summary>
    /// The speed guard makes the destroy timer start once; rigid-body hits parent the arrow so it
    /// rides along with the target.
    /// </summary>
    void Stop(GameObject parent)
    {
        if(speed != 0)
        {
            speed = 0;
            Invoke("DestroyObject", 7);
            if (parent != null)
            {
                transform.parent = parent.transform;
                GetComponent<TrailRenderer>().enabled = false;
              
            }
        }
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }


}
