using UnityEngine;

public class AuraStart : MonoBehaviour {
	private bool played = false;
	
	// Update is called once per frame
	void Update () {
		if ( particleSystem.isPlaying && !audio.isPlaying && !played ){
			audio.Play();
			played = true;
		}
		
		// Rearm the sound once the chain drops to zero or below.
		if (LevelManager.chain <= 0) played = false;
	}
}
