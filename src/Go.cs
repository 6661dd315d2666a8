/*
 * Plays a short pop-up effect: each frame the child image's color and scale follow the curves over
 * its age, and the object destroys itself once that age passes lifeTime.
 */
using UnityEngine;

public class Go : MonoBehaviour {

	public AnimationCurve scaleTransition;
	public Gradient colorTransition;
	private UnityEngine.UI.Image goImage;
	private UnityEngine.RectTransform goTransform;
	private float timer;

	public float maxScale = 1.5f;
	public float lifeTime = 1.0f;
	
	void Start () {
		goImage = GetComponentInChildren<UnityEngine.UI.Image>();
		goTransform = GetComponentInChildren<RectTransform>();
	}

	void Update () {
		timer += Time.deltaTime;
		// timer/lifeTime runs from 0 to 1 over the lifetime, so lifeTime 1.0 at timer 0.5 samples
		// both curves at 0.5.
		goImage.color = colorTransition.Evaluate(timer/lifeTime);
		goTransform.localScale = Vector3.one * maxScale * scaleTransition.Evaluate(timer/lifeTime);
		if(timer > lifeTime) {
			Destroy(gameObject);
		}
	}
}
