/*
 * Plays the assigned clip a limited number of times once LevelManager.energy falls to aleatEnergy.
 * It then stays silent until energy recovers to more than 20 above that threshold.
 */
using UnityEngine;

public class Aleat : MonoBehaviour {
	public AudioClip aleat;
	public int aleatEnergy = 30;
	public int playCount = 3;
	public float volume = 0.3f;
	public float pitch = 1.3f;
	
	private bool played = false;
	private int playedCount = 0;
	
	// Use this for initialization
	void Start () {
		audio.pitch = pitch;
		audio.volume = volume;
		audio.clip = aleat;
	}
	
	// Update is called once per frame
	void Update () {
		if ( LevelManager.energy <= aleatEnergy && !played && !audio.isPlaying )
		{
			// Post-increment: with playCount 3, the counts 0, 1 and 2 play the clip, and the
			// fourth pass sets played instead.
			if ( playedCount++ < playCount )
			{
				audio.Play();
			}
			else
			{
				played = true;
			}
		}
		
		if ( played && LevelManager.energy > aleatEnergy + 20 )
		{
			played = false;
			playedCount = 0;
		}
	}
}
