using UnityEngine;

public class GameStart : MonoBehaviour {
	public float goTiming = 2f;
	
	private float timer = 0f;
	private GameObject go;
	
	// Use this for initialization
	void Start () {
		go = transform.Find("Go").gameObject;
		go.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if ( timer >= goTiming ){
			go.SetActive (true);
			// Releases the cut lock that halts ship updates, goTiming seconds after start.
			LevelManager.cut = false;
			Destroy (this);
		}
	}
}
