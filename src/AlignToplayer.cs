/*
 * Fills the health bar image to the given progress; the parent's Bot is looked up at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlignToplayer : MonoBehaviour {
	private Bot bot;
	private Quaternion q;
	public Image bar;
	// Use this for initialization
	void Start () {
		bot = transform.parent.GetComponent<Bot>();
	}

	void FixedUpdate () {
	}

	public void UpdateHealthBar(float progress)
	{
		bar.fillAmount = progress;
		
	}
}
