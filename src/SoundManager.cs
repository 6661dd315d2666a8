/*
 * Plays one BGM clip chosen at random and shows the titleAndComposer entry at the same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public AudioClip[] BGM;
    public string[] titleAndComposer;

    int num;
    Text text;
	// Use this for initialization
	void Start ()
    {
        // Integer Random.Range excludes the max, so num covers every BGM index.
        num = Random.Range(0, BGM.Length);
        audio.clip = BGM[num];
        text = GetComponentInChildren<Text>();
        text.text = "♪ " + titleAndComposer[num];
        audio.Play();
	}
	
	// Update is called once per frame
	void Update ()
    {
        switch(num)
        {
            case 0:
                // Only track 0 rewinds to the start after 217 s.
                if (audio.time > 217)
                    audio.time = 0;
                break;
        }
    }
}
