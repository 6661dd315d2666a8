/*
 * Moves the object that spawns hoops. It wanders in random directions, with speed and turn rate
 * rising with LevelManager.lv, and speeds up when the Player comes within boostDistance. It also
 * bends away from obstacles and enemies that it tracks through trigger enter and exit. Each frame
 * it sends its heading, boost state and score to debug handlers on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HoopGeneratorController : MonoBehaviour {

	public int maxLv = 5;
	public float minSpeed = 1.0f;
	public float maxSpeed = 5.0f;
	public float minTurningPeriod = 2.0f;
	public float maxTurningPeriod = 10.0f;
	public float boostDistance = 200.0f;
	public float boostPower = 10.0f;
	public float avoidanceGain = 5000.0f;
	private float turningTimer;
	private float boost;
	private Vector3 currentDirection = Vector3.forward;
	/// <summary>
	/// Holds the Obstacle- and Enemy-tagged objects currently inside this trigger. OnTriggerEnter
	/// adds them, and they are removed on exit or when destroyed.
	/// </summary>
	private List<GameObject> obstacle = new List<GameObject>();
	private List<GameObject> enemy = new List<GameObject>();
	private Vector3 avoidanceVect = Vector3.zero;
	private GameObject player;
	private Animator animator;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		if(!player) {
			Debug.LogError("Player is not exists.");
		}
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(LevelManager.pause || LevelManager.cut) {
			// ポーズ中ならば何もしない
			return;
		}
		turningTimer += LevelManager.deltaTime;

		Vector3 playerDirection = player.transform.position - transform.position;
		if(playerDirection.magnitude < boostDistance) {
			// ブースト
			boost = boostPower;
		}

		// With defaults, lv 0 gives speed 1 and lv 5 gives speed 5, plus any boost.
		float speed = Mathf.Lerp(minSpeed, maxSpeed, (float)LevelManager.lv / maxLv) + boost;
		if(boost > 0.0f) {
			// Boost shrinks in proportion to itself each frame instead of by a fixed step.
			boost -= boost * LevelManager.deltaTime;
		}
		else {
			boost = 0.0f;
		}

		// The turning interval shrinks as the level rises: 10 seconds at lv 0 down to 2 seconds at
		// lv 5.
		float turningPeriod = Mathf.Lerp(maxTurningPeriod, minTurningPeriod, (float)LevelManager.lv / maxLv);
		if(turningTimer > turningPeriod) {
			// 方向転換タイミングならば乱数で決定
			currentDirection = Random.onUnitSphere;
			// Steep headings have their vertical part halved and are then renormalized, which
			// keeps the wandering mostly level.
			if(Mathf.Abs(currentDirection.y) > 0.5f) {
				currentDirection.y /= 2.0f;
			}
			currentDirection = currentDirection.normalized;
			turningTimer = 0.0f;
		}

		// オブジェクトの回避
		avoidanceVect = Vector3.zero;
		for(int i=0; i<obstacle.Count; i++) {
			if(obstacle[i]) {
				Vector3 obstacleDirection = obstacle[i].transform.position - transform.position;
				// Only objects within 30 degrees of the heading push back, and the push weakens
				// with distance; at 100 units, a gain of 5000 adds a push of 50.
				if(Vector3.Angle(currentDirection, obstacleDirection) < 30.0f) {
					// Subtracting the object's offset from the point on the heading at the same
					// distance gives a vector that points away from the object.
					Vector3 unitVect = (currentDirection.normalized * obstacleDirection.magnitude) - obstacleDirection;
					avoidanceVect += unitVect.normalized * (avoidanceGain / obstacleDirection.magnitude);
				}
			}
			else {
				// 障害物が消えていた場合はそのオブジェクトをリストから削除する
				obstacle.RemoveAt(i--);
			}
		}

		for(int i=0; i<enemy.Count; i++) {
			if(enemy[i]) {
				Vector3 enemyDirection = enemy[i].transform.position - transform.position;
				if(Vector3.Angle(currentDirection, enemyDirection) < 30.0f) {
					Vector3 unitVect = (currentDirection.normalized * enemyDirection.magnitude) - enemyDirection;
					avoidanceVect += unitVect.normalized * (avoidanceGain / enemyDirection.magnitude);
				}
			}
			else {
				// 敵が消えていた場合はそのオブジェクトをリストから削除する
				enemy.RemoveAt(i--);
			}
		}

		// 方向ベクトルに回避ベクトルを加算
		currentDirection += avoidanceVect;

		Quaternion direction = Quaternion.LookRotation(currentDirection.normalized);
		// The turn eases using real frame time, while the movement uses LevelManager.deltaTime.
		transform.rotation = Quaternion.Slerp(transform.rotation, direction, Time.deltaTime * speed / 800);
		transform.Translate(Vector3.forward * speed * LevelManager.deltaTime);

		SendMessage("setDebugX", transform.forward.x);
		SendMessage("setDebugY", transform.forward.y);
		SendMessage("setDebugZ", transform.forward.z);
		// Sends true while boost is above half its peak.
		SendMessage("setDebugStab", boost > boostPower / 2);
		SendMessage("setDebugIn1", LevelManager.score);
	}

    void OnTriggerEnter(Collider c) {
		if(c.gameObject.tag == "Obstacle") {
			obstacle.Add(c.gameObject);
		}
		if(c.gameObject.tag == "Enemy") {
			enemy.Add(c.gameObject);
		}
	}

    void OnTriggerExit(Collider c) {
		if(c.gameObject.tag == "Obstacle") {
			obstacle.RemoveAt(obstacle.IndexOf(c.gameObject));
		}
		if(c.gameObject.tag == "Enemy") {
			enemy.RemoveAt(enemy.IndexOf(c.gameObject));
		}
	}

	/// <summary>
	/// Removes the Animator from this object when this method is called by name.
	/// </summary>
	void endCut() {
		Destroy(animator);
	}
}
