/*
 * Keeps the score, level, chain and energy as static fields, so other scripts read and change them
 * directly without holding a reference. Start sets the starting energy and picks free or main mode
 * from an object tagged GameManager. addScore and addEnergy update the counters. resetLevel and
 * returnTitle clear the run state, restore the time scale and load a scene.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	//ステータス表示
	public static int score = 0;
	public static int lv = 1;
	public static int maxLv = 5;
	public static int[] lvUpScore = new int[] {5000,20000,40000,80000,100000};
	public static int chain = 0;
	public static int maxChain = 0;
	public static int auraChain = 10;
	public static int energy = 0;
	public static int startEnergy = 150;
	public static int maxEnergy = 200;
	//容易性に直接影響
	public static float hoopGeneratePeriod = 3.0f;
	public static float hoopLifeTime = 5.0f;
	//入力制御
	public static bool pause = false;
	public static bool cut = true;
	public static bool free = false;
	public static GameManager gameManager;
	public static float deltaTime { get { return Time.deltaTime; } }
	
	void Start () {
		energy = startEnergy;

	    GameObject go = GameObject.FindWithTag("GameManager");
		if(go){
			gameManager = go.GetComponent<GameManager>();
		}

		if(go && gameManager.freeMode){
			free = true;
			Debug.Log("Free Mode");
		}else if(go){
			free = false;
			Debug.Log("Main Mode");
		}else{
			Debug.Log("'GameManager' is not exits.");
		}
	}
	
	public static void addScore () {
		chain += 1;
		if(chain > maxChain){
			maxChain = chain;
		}
		// Each hit is worth 100 times the level times the chain, with the chain capped at 10: at
		// level 2 on a 12-hit chain this adds 100*2*10 = 2000.
		score += 100 * lv * Mathf.Min(chain,10);
		// lvUpScore[lv-1] is the threshold for leaving the current level, so a call gains at most
		// one level, and lv stops at maxLv.
		if(score >= lvUpScore[lv-1] && lv < maxLv){
			lv += 1;
		}
	}

	public static void addEnergy (int i) {
		energy += i;
		if(energy > maxEnergy){
			energy = maxEnergy;
		}
	}

	public static void resetLevel(){
		score = 0;
		lv = 1;
		chain = 0;
		maxChain = 0;
		energy = startEnergy;
		pause = false;
		cut = true;
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public static void returnTitle(){
		score = 0;
		lv = 1;
		chain = 0;
		maxChain = 0;
		energy = startEnergy;
		pause = false;
		cut = true;
		Time.timeScale = 1;
		Application.LoadLevel("Title");
	}
}
