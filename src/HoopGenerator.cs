/*
 * Each time LevelManager's period elapses, spawns a hoop here, turned 90 degrees about the local
 * right axis. It does nothing while paused or in a cut.
 */
using UnityEngine;

public class HoopGenerator : MonoBehaviour {
		
	public GameObject hoop;

	private float generateTimer;



	void Update () {
		if(LevelManager.pause || LevelManager.cut) {
			// ポーズ中ならば何もしない
			return;
		}
		generateTimer += Time.deltaTime;
		if(generateTimer > LevelManager.hoopGeneratePeriod) {
			Quaternion randomRotate = transform.rotation * Quaternion.AngleAxis(90, Vector3.right);
			Instantiate(hoop, transform.position, randomRotate);
			generateTimer = 0.0f;
		}
	}
}
