/*
 * Lives for lifeTime seconds. A collision after the first 0.1 s spawns an explosion, plays the
 * impact sound and strips the collider and renderer, and the object stays until the timer or the
 * clip check destroys it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public GameObject explosion;
	public float lifeTime = 10;
	
	private float timer = new float ();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if ( timer > lifeTime ){
			Destroy (gameObject);
		}
		if ( audio.time >= audio.clip.length ) {
			Destroy (gameObject);
		}
	}
	
	void OnCollisionEnter( Collision c ){
		if ( timer > 0.1f ) {
			Debug.Log ("Hit to "+c.gameObject.name);
			if ( c.gameObject.tag == "Player" ) {
				c.gameObject.SendMessage("damage", -1*c.contacts[0].normal );
			}
			
			Instantiate (explosion,transform.position,transform.rotation);
			audio.Play ();
			Destroy (collider);
			Destroy (renderer);
		}
	}
	
}
