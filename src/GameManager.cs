/*
 * Keeps one GameManager-tagged object alive across scene loads, and any extra instance destroys
 * itself on Start.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public bool freeMode = false;
	
	// Use this for initialization
	void Start ()
	{
		int count = GameObject.FindGameObjectsWithTag("GameManager").Length;
		if (count > 1) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
		}
	}
}
