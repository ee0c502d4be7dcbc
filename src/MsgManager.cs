/*
 * Shows a queue of text messages in a fixed set of Text fields, oldest first. AddMsg forces a
 * redraw on the next frame. The oldest message is dropped after msgLifeTime seconds, and the first
 * field fades out over the second half of that time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MsgManager : MonoBehaviour {

	private static MsgManager _instance;
	public static MsgManager Instance {get{return _instance;}}
	Queue<string> messages;
	public float msgLifeTime = 3;
	float timer;
	float deleteTimer;
	public Text[] msgText;	
	// Use this for initialization
	void Awake () {
		_instance = this;
		messages = new Queue<string>(5);	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		if (messages.Count > 0) {
			FadeText();
			deleteTimer+=Time.deltaTime;
			if(deleteTimer > msgLifeTime)
			{
				deleteTimer = 0;
				messages.Dequeue();				
			}
		}

		if (timer > msgLifeTime) {
			timer = 0;
			if(messages.Count > 0)
			{
				UpdateMsgs();
			}
			else
			{
				for (int i=0;i<msgText.Length;i++) {
					msgText[i].text = string.Empty;
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			Debug.Log ("Alpha3");
			AddMsg(Random.Range(100,999).ToString());
		}

	}

	void FadeText()
	{
		// For example, a lifetime of 3 and a deleteTimer of 2.25 give alpha 0.25, which is drawn
		// at 0.5.
		float alpha = 1 - deleteTimer / msgLifeTime;
		if (alpha < 0.5f) {
			msgText [0].color = new Color (1, 1, 1, alpha * 2);		
		} else {
			msgText[0].color = new Color(1,1,1,1);
		}
	}
	public void AddMsg(string msg)
	{
		messages.Enqueue (msg);
		// Setting timer to the lifetime makes the next Update pass the redraw check. Resetting
		// deleteTimer also restarts the countdown for the oldest message.
		timer = msgLifeTime;
		deleteTimer = 0;
	}

	void UpdateMsgs()
	{
		int index = 0;
		foreach (string msg in messages)
		{
			if(index < msgText.Length)
			{				
				msgText[index].text = msg;
				index++;
			}
			else
			{
				break;
			}
		}
		for (int i=index;i<msgText.Length;i++) {
			msgText[i].text = string.Empty;
		}			                   
	}
}
