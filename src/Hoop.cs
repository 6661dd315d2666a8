/*
 * A ring that grows and fades over a lifetime read from LevelManager. Passing through it as the
 * Player adds score and energy and plays a sound whose pitch rises with the chain; letting it
 * expire resets the chain.
 */
using UnityEngine;

public class Hoop : MonoBehaviour {

	public Gradient hoopColor;
	public AnimationCurve scaleCurve;
	public float endScale = 50.0f;
	private float lifeTimer;
	private Material myMaterial;
	private float lifeTime;
	public float minPitchOfSE = 0.5f;
	public float maxPitchOfSE = 2.0f;
	public int addEnergy = 10;

	void OnTriggerEnter(Collider c) {
		if(c.tag == "Player") {
			LevelManager.addScore();
			LevelManager.addEnergy(addEnergy);
			// Pitch rises by 0.02 per chain step and is capped. With defaults, chain 25 gives 1.0,
			// and chain 75 or more stays at 2.0.
			audio.pitch = Mathf.Min(minPitchOfSE + LevelManager.chain * 0.02f, maxPitchOfSE);
			audio.Play();
			Destroy(collider);
			Debug.Log("Get hoop!");
			c.SendMessage("hoop");
		}
	}
	void Start () {
		myMaterial = gameObject.renderer.material;
		string materialShaderName = myMaterial.shader.name;
		if(materialShaderName != "Particles/Alpha Blended") {
			Debug.LogError("Use 'Particles/Alpha Blended' shader.");
		}
		lifeTime = LevelManager.hoopLifeTime;
	}

	void Update () {
		lifeTimer += Time.deltaTime;
		myMaterial.SetColor("_TintColor", hoopColor.Evaluate(lifeTimer / lifeTime));
		Vector3 newScale = Vector3.one * scaleCurve.Evaluate(lifeTimer / lifeTime) * endScale;
		transform.localScale = newScale;
		// The collider check makes expiry reset the chain only once, and only for hoops that were
		// not collected.
		if(lifeTimer >= lifeTime && collider) {
			Destroy(collider);
			LevelManager.chain = 0;
		}
		// The object stays alive for three seconds past expiry before it is destroyed.
		if(lifeTimer > lifeTime + 3.0f) {
			Destroy(gameObject);
		}
	}
}
