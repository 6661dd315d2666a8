using UnityEngine;
using UnityEngine.UI;

public class ScoreGauge : MonoBehaviour
{
    Text[] text;

	// Use this for initialization
	void Start ()
    {
        // Free mode hides the score panel.
        gameObject.SetActive(!LevelManager.free);
        text = GetComponentsInChildren<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The first three child Text components in order are score, level and chain.
        text[0].text = string.Format("Score: {0:D8}", LevelManager.score);
        text[1].text = string.Format("Lv. {0:D2}", LevelManager.lv);
        text[2].text = string.Format("{0} Chain", LevelManager.chain);
	}
}
