using UnityEngine;

/// <summary>
/// The day: the hour runs on at daySpeed game hours a second and turns the sun with it.
/// </summary>
public class WeatherController : MonoBehaviour {
	public float daySpeed = 0.1f;
	public float hour = 8;
	public float morningHour = 7;
	public Light sun;

	void Update () {
		hour = (hour + daySpeed * Time.deltaTime) % 24;
		// The sun rises at 6 and sets at 18.
		sun.transform.rotation = Quaternion.Euler((hour - 6) / 24 * 360, 170, 0);
	}

	public void SkipTime()
	{
		hour = morningHour;
		GameManager.Instance.Sleep();
	}
}
