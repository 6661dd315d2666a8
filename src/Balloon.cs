/*
 * Bobs the body up and down with a sine-wave velocity and pushes it away from overlapping Obstacle
 * triggers. The push builds up while contact lasts and drops to zero one second after the last
 * contact.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
	public float movingPeriod = 5;
	public float movingSpeed = 1;
	public float repulsionGain = 100;
	
	private Vector3 repulsion = Vector3.zero;
	private float triggerTimer = 1;
	
	// Update is called once per frame
	void Update()
	{
		//	move up and down
		Vector3 movingVel = Vector3.zero;
		movingVel.y = movingSpeed * Mathf.Sin(2*Mathf.PI/movingPeriod * Time.time);
		rigidbody.velocity = movingVel;
		
		//	reset triggerTimer
		if (triggerTimer > 0) triggerTimer -= Time.deltaTime;
		else repulsion = Vector3.zero;
		
		rigidbody.AddForce(repulsion);
	}
	
	void OnTriggerStay(Collider c)
	{
		if (c.gameObject.tag == "Obstacle"){
			triggerTimer = 1;
			Vector3 repulsionDir = transform.position - c.gameObject.transform.position;
			// Each call adds gain over distance: a gain of 100 at 10 units adds 10, and the sum
			// keeps growing while contact lasts.
			repulsion += (repulsionDir.normalized * (1/repulsionDir.magnitude) * repulsionGain);
		}
	}
}
