/*
 * Active only in free mode, it cycles its child Text through a gradient every flashPeriod seconds
 * of scaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeModeText : MonoBehaviour {
	public Gradient gradient;
	public float flashPeriod = 1f;
	
	private Text text;
	private float timer = new float ();
	
	// Use this for initialization
	void Start () {
		gameObject.SetActive(LevelManager.free);
		text = GetComponentInChildren<Text>();
		if ( text ) {
			text.color = gradient.Evaluate(0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		
		Color c = gradient.Evaluate(timer / flashPeriod);
		text.color = c;
		if ( timer > flashPeriod ) {
			timer = 0;
		}
	}
}
