/*
 * Steers a ship that moves and fires along its negative forward axis. It wanders until a Player
 * enters its trigger, then turns toward the player, sets its speed from the gap and fires on a
 * timer. Update refreshes the timers, the avoidance push and whether to lead the target, and
 * FixedUpdate turns these into heading, turn rate and speed. Trigger callbacks maintain the player
 * reference and the lists both loops read.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleShipController : MonoBehaviour {
	public GameObject bullet;
	public bool canPredict = false;
	public float velocityGain = 10;
	public float maxDistance = 800;	//	DsaMaximum distance of tracking
	public float minDistance = 200;	//	DsaMinimum distance of tracking
	public float predictionVelocity = 100;
	public float bulletVelocity = 20;
	public float turningPeriod = 10;
	public float avoidanceGain = 100;
	public float shotPeriod = 3;
	
	/// <summary>
	/// Filled on trigger entry, removed on exit, and pruned in Update once the object is destroyed.
	/// </summary>
	private List<GameObject> obstacle = new List<GameObject>();
	private List<GameObject> enemy = new List<GameObject>();
	private float currentVelocity = new float();
	private float turningTimer = new float();
	private Vector3 currentDirection = new Vector3();
	private Vector3 avoidanceVect = Vector3.zero;
	private Vector3 playerCenter = new Vector3(0, 4, 0);
	private float turningSpeed = new float();
	private Animator animator = null;
	private GameObject player = null;
	private float shotTimer = new float();
	private bool prediction = true;
	Vector3 shotPosition = new Vector3 (0, 15.13f, -69.2f);
	
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		currentDirection = transform.forward;
	}
	
	// Update is called once per frame
	void Update () {
		if( LevelManager.pause || LevelManager.cut )	return;
		
		//	Update turningTimer
		if ( !player ) turningTimer += Time.deltaTime;
		else turningTimer = 0;
		
		//	Reflect current velocity to Animator
		if (animator) {
			// FixedUpdate sets currentVelocity between 0 and velocityGain, so this rate stays
			// between 0 and 1.
			float rate = currentVelocity / velocityGain;
			animator.SetFloat("Velocity", rate);
		}
		
		avoidanceVect = Vector3.zero;
		for (int n = 0; n < obstacle.Count; n++){
			
			if (!obstacle[n]) {
				// Decrementing n keeps the item that shifts into this slot from being skipped.
				obstacle.RemoveAt(n--);
				continue;
			}
			
			Vector3 dist = obstacle[n].transform.position - transform.position;
			// Only objects within 60 degrees of the travel direction and under 500 units count.
			// The push points from the object toward the spot straight ahead at the same range,
			// scaled by avoidanceGain over distance, e.g. 100/250 = 0.4.
			if ( Vector3.Angle(-1*currentDirection, dist) < 60 && dist.magnitude < 500 )
			{
				Vector3 min = -1*currentDirection.normalized * dist.magnitude - dist;
				avoidanceVect += min.normalized * ( avoidanceGain / dist.magnitude );
			}
		}
		
		for (int n = 0; n < enemy.Count; n++){
			
			if (!enemy[n]) {
				enemy.RemoveAt(n--);
				continue;
			}
			
			Vector3 dist = enemy[n].transform.position - transform.position;
			if ( Vector3.Angle(-1*currentDirection, dist) < 60 && dist.magnitude < 500 )
			{
				Vector3 min = -1*currentDirection.normalized * dist.magnitude - dist;
				avoidanceVect += min.normalized * ( avoidanceGain / dist.magnitude );
			}
		}
		
		if ( LevelManager.lv >= 4 ) canPredict = true;
		else canPredict = false;
		
		//	Update prediction
		if ( canPredict && player ){
			Vector3 dist = (player.transform.position + player.transform.rotation*playerCenter) - (transform.position + transform.rotation*shotPosition);
			// Leading the target needs level 4 or above, a player faster than predictionVelocity
			// and the player within 30 degrees of the nose.
			prediction = player.rigidbody.velocity.magnitude > predictionVelocity && Vector3.Angle(dist, -1*transform.forward) < 30;
		} else {
			prediction = false;
		}
		
		//	shot
		if ( player ) shotTimer += Time.deltaTime;
		else shotTimer = 0;
		
		if ( shotTimer > shotPeriod ) {
			shot ();
			shotTimer = 0;
		}
	}
	
	void FixedUpdate () {
		
		if ( LevelManager.pause || LevelManager.cut )	return;
		
		if ( player && prediction ){
			Vector3 dist = (player.transform.position + player.transform.rotation*playerCenter) - (transform.position + transform.rotation*shotPosition);
			Vector3 playerVel = player.rigidbody.velocity;
			// b is a positive root of a quadratic in the player velocity, the offset and
			// bulletVelocity, and the aim vector is playerVel plus dist divided by b.
			float b = 1 / (2*(Mathf.Pow(bulletVelocity, 2) + Mathf.Pow(playerVel.magnitude,2))) * 
					(Vector3.Dot(playerVel,dist) + Mathf.Sqrt( Mathf.Pow( Vector3.Dot(playerVel, dist) ,2) + 4*(Mathf.Pow(bulletVelocity, 2) + Mathf.Pow(playerVel.magnitude,2))) );
			Vector3 predictedDir;
			
			//	Beyond btllefield world
			if ( (playerVel+dist/b).magnitude >= bulletVelocity ) {
				// When that aim vector's length reaches bulletVelocity, b is recomputed with
				// playerVel.magnitude plus one in place of bulletVelocity.
				b = 1 / (2*(Mathf.Pow(playerVel.magnitude+1, 2) - Mathf.Pow(playerVel.magnitude,2))) * 
					(2*Vector3.Dot(playerVel,dist) + Mathf.Sqrt( Mathf.Pow( 2*Vector3.Dot(playerVel, dist) ,2) + 4*(Mathf.Pow(playerVel.magnitude+1, 2) - Mathf.Pow(playerVel.magnitude,2))*dist.sqrMagnitude) );
				predictedDir = playerVel + dist/b;
			}
			//	Usual
			else {
				predictedDir = playerVel + dist/b;
			}
			
			// LookRotation aligns +forward with the heading, but the ship travels and fires along
			// -forward, so the heading is negated.
			currentDirection = -1*predictedDir;
			
			//	update velocity
			if ( dist.magnitude > minDistance ) {
				// Speed rises with range: at 400 units it is 10*400/800 = 5, at 800 or more the
				// full 10, and at or under minDistance the ship stops.
				currentVelocity = velocityGain * Mathf.Min (dist.magnitude,maxDistance) / maxDistance;
			}else {
				currentVelocity = 0;
			}
			
			// Turning is fastest (1) with the player dead ahead and falls to a floor of 0.1 when
			// the player is to the side or behind.
			turningSpeed = Mathf.Max (Vector3.Dot( -1*transform.forward.normalized, dist.normalized ), 0.1f);
			
		} else if ( player ){
			
			Vector3 dist = (player.transform.position + player.transform.rotation*playerCenter) - (transform.position + transform.rotation*shotPosition);
			
			currentDirection = -1*dist;
			//	update velocity
			if ( dist.magnitude > minDistance ) {
				currentVelocity = velocityGain * Mathf.Min (dist.magnitude,maxDistance) / maxDistance;
			}else {
				currentVelocity = 0;
			}
			
			turningSpeed = Mathf.Max (Vector3.Dot( -1*transform.forward.normalized, dist.normalized ), 0.1f);
			
		}else {
			// Wander mode: half speed and a new random heading every turningPeriod seconds.
			currentVelocity = velocityGain/2;
			if ( turningTimer > turningPeriod ) {
				turningTimer = 0;
				//	RONDOM AIM MODE
				currentDirection = Random.onUnitSphere;
				// Steep headings are flattened: y = 0.8 becomes 0.4 before renormalizing.
				if ( Mathf.Abs (currentDirection.y) > 0.5f ) currentDirection.y /= 2;
				currentDirection = currentDirection.normalized;
			}
			
			turningSpeed = 0.1f;
		}
		
		// Subtracting the push from the negated heading adds it to the actual travel direction.
		currentDirection -= avoidanceVect;
		
		Quaternion targetRot = Quaternion.LookRotation(currentDirection);
		// Rotation and velocity move toward their targets by a fraction of fixedDeltaTime, so
		// changes take several physics steps.
		rigidbody.rotation = Quaternion.Slerp( transform.rotation, targetRot, Time.fixedDeltaTime * turningSpeed );
		rigidbody.velocity = Vector3.Lerp( rigidbody.velocity, -1 * transform.forward * currentVelocity, Time.fixedDeltaTime );
	}
	
	void shot () {
		GameObject shotBullet = Instantiate (bullet,transform.position+transform.rotation*shotPosition, Quaternion.identity) as GameObject;
		shotBullet.rigidbody.velocity = - 1 * transform.forward * bulletVelocity;
		audio.Play ();
	}
	
	void OnTriggerEnter (Collider c) {
		if ( c.gameObject.tag == "Player" ) {
			player = c.gameObject;
		}
		
		if ( c.gameObject.tag == "Obstacle" ) {
			obstacle.Add (c.gameObject);
		}
		
		if ( c.gameObject.tag == "Enemy" ) {
			enemy.Add (c.gameObject);
		}
	}
	
	void OnTriggerExit (Collider c) {
		if ( c.gameObject.tag == "Player" ) {
			player = null;
		}
		
		if ( c.gameObject.tag == "Obstacle" ) {
			obstacle.RemoveAt (obstacle.IndexOf (c.gameObject));
		}
		
		if ( c.gameObject.tag == "Enemy" ) {
			enemy.RemoveAt (enemy.IndexOf (c.gameObject));
		}
	}
}
