/*
 * Cycles a Text's color through a gradient using wall-clock time, so it keeps flashing while
 * Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FlashText : MonoBehaviour {
	public Gradient gradient;
	public float flashPeriod = 1f;
	
	private Text text;
	private float timer = new float ();
	private float[] dTime = new float[2];
	
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		text.color = gradient.Evaluate(0);
		dTime [1] = DateTime.Now.Second + DateTime.Now.Millisecond/1000f ;
	}
	
	// Update is called once per frame
	void Update () {
		if ( !text.enabled ) {
			return;
		}
		dTime [0] = DateTime.Now.Second + DateTime.Now.Millisecond/1000f;
		float deltaTime = dTime [0] - dTime [1];
		// Seconds wrap at 60: a reading of 59.9 followed by 0.1 gives -59.8, corrected to 0.2.
		if ( deltaTime < 0 ) {
			deltaTime += 60;
		}
		timer += deltaTime;
		dTime [1] = dTime [0];
		
		Color c = gradient.Evaluate(timer / flashPeriod);
		text.color = c;
		if ( timer > flashPeriod ) {
			timer = 0;
		}
	}
}
