/*
 * Plays the intro as one timed coroutine: fades, captions, a lighting and camera change with a
 * moving boat, then loading the game scene, which SkipIntro can do at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Water;
using UnityStandardAssets.Utility;

public class IntroManger : MonoBehaviour {

	public GameObject island;
	public IntroBoat boat;
	public Image blackScreen;
	public GameObject label1, label2, label3;
	public Color ambColor;
	public Light sun;
	public Water water;
	public Transform pos1, pos2, boatPos;
	// Use this for initialization
	void Awake () {
		Instantiate(island);
	}
	
	void SetCameraLayerCullDistances()
	{
		// Only layers 8 and 9 get custom cull distances; zero entries leave other layers at the
		// far plane.
		float[] distances = new float[32];
		distances[8] = 150;
		distances[9] = 220;
		
		Camera.main.layerCullDistances = distances;
	}
	
	void Start(){
		// Time scale is set to 1 so the WaitForSeconds timeline and fades run at normal pace.
		Time.timeScale = 1;
		SetCameraLayerCullDistances();
		StartCoroutine ("Main");
	}

	public void SkipIntro(){
		// Stopping every coroutine halts the timeline, fades and camera move before loading.
		StopAllCoroutines();

		SceneManager.LoadSceneAsync("game");
	}

	IEnumerator Main () {
		StartCoroutine ("FadeOut");
		yield return new WaitForSeconds (2f);
		label1.SetActive (true);
		yield return new WaitForSeconds (5f);
		label1.SetActive (false);

		yield return new WaitForSeconds (3f);
		StartCoroutine ("FadeIn");
		yield return new WaitForSeconds (2f);
		label2.SetActive (true);

		// Here the scene switches to dim, fogged lighting tinted by ambColor with simple water.
		sun.intensity = 0.35f;
		sun.color = ambColor;
		sun.transform.rotation = Quaternion.Euler (340, 45,0);
		
		RenderSettings.ambientIntensity = 0.5f;
		RenderSettings.ambientLight = ambColor;
		
		RenderSettings.fog = true;
		RenderSettings.fogStartDistance = 0;
		RenderSettings.fogEndDistance = 250;
		RenderSettings.fogColor = ambColor;
		
		water.waterMode = Water.WaterMode.Simple;
		
		// Auto movement is turned off so it does not fight the scripted camera move.
		Camera.main.transform.GetComponent<AutoMoveAndRotate> ().enabled = false;
		Camera.main.transform.position = pos1.position;
		Camera.main.transform.rotation = pos1.rotation;

		StartCoroutine ("FadeOut");
		StartCoroutine ("CamMove");

		boat.turn = false;
		boat.turn2 = true;

		boat.transform.position = boatPos.position;
		yield return new WaitForSeconds (8f);
		label2.SetActive (false);
		yield return new WaitForSeconds (4f);
		StartCoroutine ("FadeIn");
		label3.SetActive (true);
		yield return new WaitForSeconds (1f);
		// The scene starts loading one second into the two-second fade to black.
		SceneManager.LoadSceneAsync("game");
	}

	IEnumerator CamMove(){

		float seed = 0f;
		while (seed <= 1) {
						// The camera moves 1 unit per second toward pos2's direction for about 15
						// seconds, whatever the pos1 to pos2 distance.
						Camera.main.transform.position += (pos2.position - pos1.position).normalized * Time.deltaTime;
						yield return null;
						seed += Time.deltaTime / 15; 
				}
	}

	/// <summary>
	/// Raises black alpha from 0 to 1 over two seconds and leaves the image enabled.
	/// </summary>
	IEnumerator FadeIn(){
		
		blackScreen.enabled = true;
		float seed = 0f;
		while (seed < 1) {
			blackScreen.color = new Color(0,0,0,seed);
			yield return null;
			seed += Time.deltaTime / 2;

		}
		
	}
	IEnumerator FadeOut(){
		
		blackScreen.enabled = true;
		blackScreen.color = new Color(0,0,0,1);
		float seed = 0f;
		while (seed < 1) {
			blackScreen.color = new Color(0,0,0,1-seed);
			yield return null;
			seed += Time.deltaTime / 2;
		}
		// The image is disabled after the fade so it stops covering the view.
		blackScreen.enabled = false;
		
	}
}
