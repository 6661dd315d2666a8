/*
 * Shows LevelManager energy as a radial gauge with a colored fill and percentage text, and hides
 * it in free mode. The angle and the color ratio both ease toward their targets each frame rather
 * than jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyGauge : MonoBehaviour {
	public RectTransform[] gauge;
	public Image mask;
	public Text ratio;
	public Material gaugeMaterial;
	public Gradient gaugeColor;
	
	private float currentAngle = 0f;
	private float currentColorRatio = 1f;
	
	// Use this for initialization
	void Start () {
		gameObject.SetActive(!LevelManager.free);
		currentAngle = 360f * LevelManager.energy / LevelManager.maxEnergy;
	}
	
	// Update is called once per frame
	void Update () {
		// Color and text are relative to startEnergy and the angle to maxEnergy, so the percentage
		// can read above 100 when energy exceeds the start value.
		float colorRatio = LevelManager.energy / (float)LevelManager.startEnergy;
		float angle = 360f * LevelManager.energy / LevelManager.maxEnergy;
		
		currentColorRatio =  Mathf.Lerp( currentColorRatio, colorRatio, Time.deltaTime );
		currentAngle = Mathf.Lerp( currentAngle, angle, Time.deltaTime );
		
		if ( LevelManager.energy >= LevelManager.maxEnergy ){
			ratio.text = "Max";
		}
		else if ( LevelManager.energy > 0 ){
			// G3 keeps three significant digits, so a ratio of 0.456 shows as 45.6%.
			ratio.text = (currentColorRatio*100).ToString("G3") + "%";
		}
		else {
			ratio.text = "Empty";
		}
		
		Color c = gaugeColor.Evaluate(currentColorRatio);
		gaugeMaterial.SetColor("_Color",c);
		
		// Each lower band rotates one more segment to currentAngle - 90 degrees, e.g. 200 degrees
		// rotates segments 0 and 1 to 110. The mask is off at 270 or above, on from 90 to under
		// 180, and left unchanged between 180 and 270.
		if ( currentAngle >= 270 ) {
			mask.enabled = false;
			Vector3 current = Vector3.zero;
			current.z = (currentAngle-90);
			gauge[0].rotation = Quaternion.Euler(current);
		}else if ( currentAngle >= 180 ) {
			Vector3 current = Vector3.zero;
			current.z = (currentAngle-90);
			gauge[0].rotation = Quaternion.Euler(current);
			gauge[1].rotation = Quaternion.Euler(current);
		}else if ( currentAngle >= 90 ) {
			mask.enabled = true;
			Vector3 current = Vector3.zero;
			current.z = (currentAngle-90);
			gauge[0].rotation = Quaternion.Euler(current);
			gauge[1].rotation = Quaternion.Euler(current);
			gauge[2].rotation = Quaternion.Euler(current);
		}else{
			Vector3 current = Vector3.zero;
			current.z = (currentAngle-90);
			gauge[0].rotation = Quaternion.Euler(current);
			gauge[1].rotation = Quaternion.Euler(current);
			gauge[2].rotation = Quaternion.Euler(current);
			gauge[3].rotation = Quaternion.Euler(current);
		}
	}
}
