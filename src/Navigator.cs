/*
 * Shows an arrow on the edge of a UI rectangle, pointing toward a target that is off screen or
 * behind the main camera. Each frame the target's viewport offset from the screen center becomes
 * an angle. The arrow is placed where that direction meets the rectangle's border and rotated to
 * match, and it is hidden otherwise.
 */
using UnityEngine;

public class Navigator : MonoBehaviour {
	//Object
	public Transform target;
	private GameObject arrow;
	private RectTransform rT;
	private UnityEngine.UI.Image img;

	//変数
	private float refAng;
	private float w;
	private float h;

	// Use this for initialization
	void Start () {
		if(!target){
			Debug.LogError("Set 'target'.");
		}
		arrow = transform.Find("Image").gameObject;
		rT = arrow.GetComponent<RectTransform>();
		img = arrow.GetComponent<UnityEngine.UI.Image>();
		w = GetComponent<RectTransform>().rect.width;
		h = GetComponent<RectTransform>().rect.height;
		// refAng is the angle from vertical to a corner. For a 200 by 100 rectangle,
		// atan2(200,100) is about 63.4 degrees, which separates the top and bottom edges from the
		// sides.
		refAng = Mathf.Atan2(w,h) * Mathf.Rad2Deg;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 v = Camera.main.WorldToViewportPoint(target.position) - 0.5f * Vector3.one;
		float ang = Vector3.Angle(Camera.main.transform.forward, target.position - Camera.main.transform.position);
		if(Mathf.Abs(v.x) > 0.5f || Mathf.Abs(v.y) > 0.5f || ang > 90.0f){
			float navAng;
			if(ang < 90.0f){
				navAng = Mathf.Atan2(-v.x,v.y) * Mathf.Rad2Deg;
			}else{
				navAng = Mathf.Atan2(v.x,-v.y) * Mathf.Rad2Deg;
			}
			Vector2 temp;

			// Angles count from up, positive counterclockwise. Those within refAng meet the top
			// edge, where x follows the tangent.
			if(Mathf.Abs(navAng) <= refAng){
				//上面の三角形領域
				temp.x = -1 * h/2 * Mathf.Tan(navAng*Mathf.Deg2Rad);
				temp.y = h/2;
			} else if(Mathf.Abs(navAng) >= 180 - refAng){
				//下面の三角形領域
				temp.x = 1 * h/2 * Mathf.Tan(navAng*Mathf.Deg2Rad);
				temp.y = -h/2;
			} else if(navAng < 180 - refAng && navAng > refAng){
				//左面の三角形領域
				temp.x = -w/2;
				temp.y = w/2/Mathf.Tan(navAng*Mathf.Deg2Rad);
			} else {
				//右面の三角形領域
				temp.x = w/2;
				temp.y = -w/2/Mathf.Tan(navAng*Mathf.Deg2Rad);
			}

			rT.anchoredPosition = temp;
			rT.rotation = Quaternion.Euler(new Vector3(0,0,navAng));
			img.enabled = true;
		}else{
			img.enabled = false;
		}
	}
}
