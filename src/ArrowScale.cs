using UnityEngine;

public class ArrowScale : MonoBehaviour {
	private Vector3 locSize;
	private float offset = 0;
	private RectTransform rect;
	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform>();
		locSize = rect.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Pulses the scale by plus or minus 20 percent, one full cycle about every 1.05 seconds
		// (2π/6).
		offset += Time.deltaTime * 6 ;
		rect.localScale = locSize * (1 + 0.2f*Mathf.Sin(offset));
	}
}
