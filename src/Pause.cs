/*
 * The Pause button toggles the child Pause screen, freezes or restores Time.timeScale and sets
 * LevelManager.pause. Nothing happens during a cut. While paused, Boost restarts the scene and
 * Brake returns to the title.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
  private GameObject pauseScreen;
  
	void Start () {
    pauseScreen = transform.Find("Pause").gameObject;
    pauseScreen.SetActive(false);
	}
	
	void Update () {
	    if(LevelManager.cut){
	      return;
	    }
		if(Input.GetButtonDown("Pause")){
			if(LevelManager.pause){
				pauseScreen.SetActive(false);
				Time.timeScale = 1;
				LevelManager.pause = false;
			}else{
				pauseScreen.SetActive(true);
				Time.timeScale = 0;
				LevelManager.pause = true;
			}
		}
		//pause中リセット
		if(LevelManager.pause){
			if(Input.GetButtonDown("Boost")){
				LevelManager.resetLevel();
			}
			if(Input.GetButtonDown("Brake")){
				LevelManager.returnTitle();
			}
		}
	}
}
