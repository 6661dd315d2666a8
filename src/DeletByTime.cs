/*
 * Destroys its GameObject once deletTime seconds of scaled game time have passed.
 */
using UnityEngine;

public class DeletByTime : MonoBehaviour
{
	public float deletTime = 5;
	
	private float timer = new float();
	
	void Update()
	{
		timer += Time.deltaTime;
		if( timer > deletTime ){
			Destroy (gameObject);
		}
	}
	
}
