/*
 * When energy reaches zero, plays a whistle, freezes game time and sets LevelManager.cut, then
 * stretches the game-over image along the curve as the whistle plays. Once the sound ends it shows
 * Result and removes both the image and this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	public AudioClip whistle;
	public AnimationCurve textSize;
	
	private bool played = false;
	private GameObject gameover;
	private UnityEngine.UI.Image image;
	private Vector3 defImageScale;
	private GameObject result;
	
	// Use this for initialization
	void Start () {
		gameover = transform.Find("Gameover").gameObject;
		// Activated briefly so that GetComponentInChildren, which skips inactive objects, can find
		// the image, whose y scale then starts at zero.
		gameover.SetActive(true);
		image = GetComponentInChildren<Image>();
		defImageScale = image.rectTransform.localScale;
		image.rectTransform.localScale = defImageScale - Vector3.up*defImageScale.y;
		gameover.SetActive(false);
		
		result = transform.Find("Result").gameObject;
		result.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if ( LevelManager.energy <= 0 && !played ){
			audio.volume = 0.5f;
			audio.pitch = 1f;
			audio.clip = whistle;
			audio.Play();
			Time.timeScale = 0;
			LevelManager.cut = true;
			played = true;
		}
		
		if ( played ){
			gameover.SetActive (true);
			Vector3 current = image.rectTransform.localScale;
			// Progress is playback time over clip length, so halfway through the whistle evaluates
			// the curve at 0.5.
			current.y = defImageScale.y * textSize.Evaluate( audio.time / whistle.length );
			image.rectTransform.localScale = current;
		}
			
		
		if ( played && !audio.isPlaying ){
			played = false;
			
			result.SetActive (true);
			
			Destroy (gameover);
			Destroy (this);
		}
	}
}
