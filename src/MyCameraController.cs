/*
 * Places the camera behind a target by blending two poses. The auto pose trails the target's
 * velocity direction. The non-auto pose orbits at lookAtAngle and eases toward a height above the
 * target. In LateUpdate, mixRatio from 0 to 1 weights the blend between them. Update drives
 * lookAtAngle toward targetLookAtAngle as a damped spring, and messages move that goal or switch
 * auto mode. Both update methods do nothing while LevelManager reports pause or cut.
 */
using UnityEngine;

public class MyCameraController : MonoBehaviour {
	//Object
	public GameObject target;
	
	//Inspectorで調整する値
	public float minVelocity = 5.0f;
	public float distance = 10.0f;
	public float autoHeight = 10.0f;
	public float nonAutoHeight = 8.0f;
	public float pitchOffset = 20.0f;
	public float speed = 3.0f;
	public float rotationSpeed = 10.0f;
	public float rotationDamping = 20.0f;
	public float rotatingAcceleration = 3000.0f;
	public float addLookAtAngle = 90.0f;
	public float mixSpeed = 1.0f;
	
	//内部変数
	private bool auto = false;
	private float mixRatio = 0.0f;
	private Vector3 basisVector;
	private float lookAtAngle = 0.0f;
	private float targetLookAtAngle;
	private float spd = 0.0f;
	private float acc = 0.0f;
	private Vector3 autoPosition;
	private Quaternion autoRotation;
	private Vector3 nonAutoPosition;
	private Quaternion nonAutoRotation;
	private Animator animator;

	void Start () {
		//targetの指定がなければエラー
		if(!target){
			Debug.LogError("Set the target.");
		}
		targetLookAtAngle = lookAtAngle;
		basisVector = transform.forward;
		nonAutoPosition = transform.position;
		nonAutoRotation = transform.rotation;
		autoPosition = transform.position;
		autoRotation = transform.rotation;
		animator = GetComponent<Animator>();
	}

	void Update () {
		if(LevelManager.pause || LevelManager.cut){
			return;
		}
		
		//自動カメラの左右回転
		acc = Mathf.Sin((targetLookAtAngle - lookAtAngle) * Mathf.PI / 180) * rotatingAcceleration - spd * rotationDamping;
		spd += acc * Time.deltaTime;
		lookAtAngle += spd * Time.deltaTime;

		//==================
		//=     debug      =
		//==================
		SendMessage("setDebugX",transform.rotation.eulerAngles.x);
		SendMessage("setDebugY",transform.rotation.eulerAngles.y);
		SendMessage("setDebugZ",transform.rotation.eulerAngles.z);
		SendMessage("setDebugIn1",LevelManager.score);
		SendMessage("setDebugStab",!auto);
	}

	void LateUpdate () {
		if(LevelManager.pause || LevelManager.cut){
			return;
		}
		
		//自動モードのブレンド
		if(auto){
			// The ratio rises only while it is below 1 and the target is faster than minVelocity.
			// If speed drops before the ratio reaches 1 it snaps back to 0, while a ratio that
			// reached 1 stays at 1.
			if(mixRatio < 1.0f && target.rigidbody.velocity.magnitude > minVelocity){
				mixRatio += Time.deltaTime * mixSpeed;
			}else{
				if(mixRatio < 1.0f){
					mixRatio = 0.0f;
				}else{
					mixRatio = 1.0f;
				}
			}
		}

		//自動モードのカメラ
		if(auto || mixRatio > 0.0f){
			if(target.rigidbody.velocity.magnitude > 1.0f){
				basisVector = target.rigidbody.velocity.normalized;
			}
			// Setting both angles to the current yaw leaves the spring at rest, so the non-auto
			// pose picks up from where the camera now faces.
			targetLookAtAngle = transform.rotation.eulerAngles.y;
			lookAtAngle = targetLookAtAngle;
			Vector3 v = target.transform.position;
			v -= basisVector * distance;
			v += Vector3.up * autoHeight;
			// Lerping by speed*deltaTime covers a fixed fraction of the remaining gap each frame,
			// so the camera eases in instead of jumping.
			autoPosition = Vector3.Lerp(transform.position,v,speed * Time.deltaTime);
			Quaternion q = Quaternion.LookRotation(target.transform.position - transform.position);
			autoRotation = Quaternion.Lerp(transform.rotation,q,rotationSpeed * Time.deltaTime);
		}

		//非自動モードのブレンド
		if(!auto){
			if(mixRatio > 0.0f){
				mixRatio -= Time.deltaTime * mixSpeed;
			}else{
				mixRatio = 0.0f;
			}
		}

		//非自動モードのカメラ
		if(!auto || mixRatio < 1.0f){
			float reach = target.transform.eulerAngles.y;
			float lift = target.transform.position.y + nonAutoHeight;
			float initialAngle = lookAtAngle;
			float initiaHeight = transform.position.y;
			basisVector = transform.forward;

			// The non-auto position sits distance behind the target along lookAtAngle's horizontal
			// heading, at a height eased toward nonAutoHeight above the target. The look rotation
			// is then tipped down by pitchOffset.
			Quaternion a = Quaternion.Euler(0,lookAtAngle,0);

			initialAngle = Mathf.LerpAngle(initialAngle,reach,rotationSpeed * Time.deltaTime);
			initiaHeight = Mathf.Lerp(initiaHeight,lift,speed * Time.deltaTime);
			nonAutoPosition = target.transform.position;
			nonAutoPosition -= (a * Vector3.forward) * distance;
			nonAutoPosition.y = initiaHeight;

			Quaternion rotation = Quaternion.LookRotation(target.transform.position - nonAutoPosition) * Quaternion.Euler(-1 * pitchOffset,0,0);
			nonAutoRotation = Quaternion.Slerp(transform.rotation,rotation,Time.deltaTime * rotationSpeed);
		}

		//Object移動
		transform.position = Vector3.Lerp(nonAutoPosition,autoPosition,mixRatio);
		transform.rotation = Quaternion.Lerp(nonAutoRotation,autoRotation,mixRatio);
	}
	
	//==================
	//=   Message Func  =
	//==================
	
	//カメラ自動回転
	void turnRight(){
		// Each turn message shifts the spring's goal by addLookAtAngle degrees, and Update swings
		// the camera there over several frames.
		targetLookAtAngle += addLookAtAngle;
	}
	void turnLeft(){
		targetLookAtAngle -= addLookAtAngle;
	}

	//auto 変更
	void setAutoMode(){
		auto = true;
	}
	void resetAutoMode(){
		auto = false;
	}
	void endCut(){
	    Destroy(animator);
	}
}
