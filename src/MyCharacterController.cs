/*
 * Flies a Rigidbody in two modes, chosen by setStab and setNonStab. In stabilized mode, inputAxis
 * turns stick input into a camera-relative horizontal velocity command. FixedUpdate tracks that
 * command with a force and slerps the body to face the input or the last camera heading. In the
 * other mode, FixedUpdate rewrites velocity under gravity scaled by tilt and applies torques from
 * the stored input, measured against the camera. jet, brake and damage push the body on request,
 * with jet also spending LevelManager energy, and FixedUpdate does nothing while paused or in a
 * cut.
 */
using UnityEngine;

public class MyCharacterController : MonoBehaviour {
	//Inspectorで設定
	public float minInput = 0.1f;
	public float jetPower = 50.0f;
	public int jetEnergy = 10;
	public float gravity = 50.0f;
	public float gravityRotation = 300.0f;
	public float brakeDumping = 1.0f;
	public float brakeDownForce = 50.0f;
	public float stabDumping = 1.0f;
	public float stabRotationDumping = 1.0f;
	public float stabVelocity = 100.0f;
	public float stabAngularVelocity = 3.0f;
	public float nonStabDumping = 0.01f;
	public float nonStabRotationDumping = 15.0f;
	public float nonStabPitchForce = 20.0f;
	public float nonStabRoolForce = 30.0f;
	public float nonStabRoolElasticity = 30.0f;
	public float damageForce = 100.0f;
	public bool canControl = true;

	//安定化飛行モードの処理
	private bool stab = false;
	private Vector3 stabForceCmd = Vector3.zero;
	private Vector3 stabVelocityCmd = Vector3.zero;
	private Quaternion stabRotationCmd = Quaternion.identity;
	private Vector3 pastCameraAngle;
	
	//非安定化飛行モードの処理
	private Vector3 nonStabVelocityCmd = Vector3.zero;
	private float nonStabHorizontalInput;
	private float nonStabVarticalInput;
	private float inputMagnitude;
	private Vector3 nonStabTorqueCmd = Vector3.zero;
	private bool nonStabChange;
	private float nonStabChangeRatio;
	private Camera mainCamera;

	void Start () {
		//物理特性設定
		if(!rigidbody){
			Debug.LogError("Add component 'Rigidbody'.");
		}
		if(rigidbody.useGravity){
			Debug.LogError("Don't set 'Use Gravity' in 'Rigidbody'.");
		}
		if(rigidbody.isKinematic){
			Debug.LogError("Don't set 'Is Kinematic' in 'Rigidbody'.");
		}
		// Mass 1 makes each default-mode force equal to the acceleration it causes. Zero drag
		// leaves FixedUpdate's own damping as the only damping.
		rigidbody.mass = 1.0f;
		rigidbody.drag = 0.0f;
		rigidbody.angularDrag = 0.0f;

		//カメラ基準に処理される操作のため
		mainCamera = Camera.main;
		if(!mainCamera){
			Debug.LogError("Not exist main camera.");
		}

		//安定化制御停止(慣性)時に機体前方をカメラ正面に戻すため
		pastCameraAngle = mainCamera.transform.forward;
	}

	void Update () {
		//==================
		//=     debug      =
		//==================
		SendMessage("setDebugX",rigidbody.angularVelocity.x);
		SendMessage("setDebugY",rigidbody.angularVelocity.y);
		SendMessage("setDebugZ",rigidbody.angularVelocity.z);
		SendMessage("setDebugIn1",rigidbody.velocity.magnitude);
		SendMessage("setDebugStab",stab);
	}

	void FixedUpdate () {
		//現状維持
		if(LevelManager.pause || LevelManager.cut){
			return;
		}

		//==================
		//=     control      =
		//==================
		if(canControl && stab){
			//安定化飛行モード
			nonStabChange = false;
			// The force is the velocity error with extra damping. With a command of 100 and
			// stabDumping 1, velocity 0 gives 100, and velocity 50 gives 100 - 100 = 0, so the
			// body settles there.
			stabForceCmd = stabVelocityCmd -  rigidbody.velocity * (1 + stabDumping);
			nonStabTorqueCmd = Vector3.zero;
			// Input counts as present when the command exceeds minInput of full speed, for example
			// 0.1*100 = 10.
			if(stabVelocityCmd.magnitude > stabVelocity * minInput){
				//入力する場合にはカメラの後に回転
				pastCameraAngle = mainCamera.transform.forward;
				pastCameraAngle.y = 0f;
				Vector3 stabAngleCmd = stabVelocityCmd;
				// When the input points more than 120 degrees from the flattened camera forward,
				// its horizontal part is negated. The body then faces the opposite way instead of
				// turning round toward the camera.
				if(Mathf.Acos(Mathf.Clamp(Vector3.Dot(stabAngleCmd.normalized,pastCameraAngle.normalized),-1.0f,1.0f)) > 120.0f * Mathf.PI / 180.0f){
					stabAngleCmd.x *= -1.0f;
					stabAngleCmd.z *= -1.0f;
				}
				stabRotationCmd = Quaternion.LookRotation(stabAngleCmd);
			}else{
				//入力しない場合にはカメラ方向を向く
				stabRotationCmd = Quaternion.LookRotation(pastCameraAngle);
			}
			rigidbody.AddForce(stabForceCmd);

			rigidbody.rotation = Quaternion.Slerp(transform.rotation,stabRotationCmd,Time.fixedDeltaTime * stabAngularVelocity);
			// Angular velocity is scaled down by stabRotationDumping each step, and at 1 it is
			// zeroed, leaving the rotation to the slerp above.
			rigidbody.angularVelocity -= rigidbody.angularVelocity * stabRotationDumping;
		} else if(canControl){
			//非安定化飛行モード
			float upsideDown = Mathf.Acos(Mathf.Clamp(Vector3.Dot(transform.up,Vector3.up),-1.0f,1.0f)) / Mathf.PI;
			
			//Changeの割合を判定
			//(姿勢が戻らない場合，自分の操作により姿勢を変更した際にChangeの状態にあった場合)
			if(upsideDown < 0.5f && !nonStabChange){
				nonStabChangeRatio = 0.0f;
			} else {
				if(nonStabChangeRatio < 1.0f)
					nonStabChangeRatio += Time.fixedDeltaTime;
				nonStabChange = true;
			}

			//速度の姿勢変化
			Quaternion velocityChange = Quaternion.Lerp(Quaternion.identity,Quaternion.FromToRotation(rigidbody.velocity,transform.up),nonStabChangeRatio);
			nonStabVelocityCmd = velocityChange * rigidbody.velocity;

			//速度の重力による加算・減速の影響を加算
			nonStabVelocityCmd += (Vector3.down * gravity * upsideDown - rigidbody.velocity * nonStabDumping) / rigidbody.mass * Time.fixedDeltaTime;

			//CameraとCharacter.rightの角度が90度になるようにする
			float crossOfCharacterRightAndCamera = -1 * Mathf.Atan2(Vector3.Dot(transform.right,mainCamera.transform.up),Vector3.Dot(transform.right,mainCamera.transform.right));

			//トルクをセット
			if(inputMagnitude < minInput){
				//初期化
				nonStabTorqueCmd = Vector3.zero;
				//入力しない場合にはCameraとCharacter.rightの角度が90度になるようにする
				nonStabTorqueCmd[1] += crossOfCharacterRightAndCamera * nonStabRoolElasticity;
			}else{
				//入力された垂直水平情報から速度方向とカメラの対する角度を算出
				float aa = Mathf.Atan2(nonStabHorizontalInput, nonStabVarticalInput);
				//垂直水平を入力方向を考慮に入れて修正
				float varticalInput = -1 * nonStabVarticalInput;
				//入力された垂直水平情報から速度方向とカメラの対する角度を算出
				float ab = Mathf.Atan2(nonStabHorizontalInput, varticalInput);

				//入力がキャラクターの指向する方向と同じ場合傾かないようにする
				nonStabTorqueCmd[0] = -1 * Mathf.Cos(ab - crossOfCharacterRightAndCamera) * nonStabPitchForce * inputMagnitude;
				// When aa lies within 60 degrees of the body's angle, the y-axis torque follows
				// aa; otherwise it follows ab.
				if(Mathf.Abs(aa - crossOfCharacterRightAndCamera) < 60.0f * Mathf.PI / 180.0f){
					nonStabTorqueCmd[1] = -1 * (aa - crossOfCharacterRightAndCamera) * nonStabRoolForce * inputMagnitude;
				}else{
					nonStabTorqueCmd[1] = -1 * (ab - crossOfCharacterRightAndCamera) * nonStabRoolForce * inputMagnitude;
				}
				nonStabTorqueCmd[2] = -1 * Mathf.Sin(ab - crossOfCharacterRightAndCamera) * nonStabPitchForce * inputMagnitude;
			}
			// Outside the change state, an x-axis torque proportional to upsideDown is added, and
			// it is zero when upright.
			if(!nonStabChange){
				nonStabTorqueCmd[0] += upsideDown * gravityRotation;
			}
				
			//非安定化飛行モード制御入力
			rigidbody.velocity = nonStabVelocityCmd;
			rigidbody.AddRelativeTorque(nonStabTorqueCmd);
			rigidbody.AddTorque(-1 * rigidbody.angularVelocity * nonStabRotationDumping);
		}
	}

	
	/// <summary>
	/// Keeps the current horizontal heading at full stabVelocity. If the body is still or moving
	/// straight up, the flattened vector is zero and so is the command.
	/// </summary>
	public void setStab(){
		stab = true;
		stabVelocityCmd = rigidbody.velocity;
		stabVelocityCmd.y = 0;
		stabVelocityCmd = stabVelocityCmd.normalized * stabVelocity;
	}
	public void setNonStab(){
		stab = false;
	}
	public void inputAxis(float horizontal,float vartical){
		//入力
		//閾値以上をカウント
		if(Mathf.Abs(horizontal) < minInput){
			horizontal = 0;
		}
		if(Mathf.Abs(vartical) < minInput){
			vartical = 0;
		}
		// The magnitude can exceed 1 on a diagonal: inputs of 1 and 1 give about 1.41.
		inputMagnitude = Mathf.Sqrt(Mathf.Pow(horizontal,2) + Mathf.Pow(vartical,2));

		if(stab){
			//安定化飛行モードの場合，ここで速度cmdを指定
			Vector3 Forward = mainCamera.transform.forward;
			// Both camera axes are flattened so the velocity command stays horizontal.
			Forward.y = 0;
			Vector3 Right = mainCamera.transform.right;
			Right.y = 0;
			stabVelocityCmd = (Forward * vartical + Right * horizontal) * stabVelocity;
		}else{
			//非安定化飛行モードの場合は水平垂直をパスするだけ
			nonStabHorizontalInput = horizontal;
			nonStabVarticalInput = vartical;
		}
	}
	public void jet(){
		rigidbody.velocity += transform.up * jetPower;
	    // A jet in the other mode enters the change state, so the velocity starts turning toward
	    // body up.
	    if(!stab && !nonStabChange){
	      nonStabChange = true;
	    }
	    // Energy is spent only by the object tagged Player outside free mode. At a chain of
	    // auraChain or more the cost halves, 10 becoming 5, and energy never goes below 0.
	    if(tag == "Player" && !LevelManager.free){
	      if(LevelManager.chain >= LevelManager.auraChain){
	        LevelManager.energy -= jetEnergy / 2;
	      }else{
	        LevelManager.energy -= jetEnergy;
	      }
	      if(LevelManager.energy < 0){
	          LevelManager.energy = 0;
	      }
	    }
	}
	public void brake(){
		if(stab){
			rigidbody.AddForce(-1 * Vector3.up * brakeDownForce);
		}else{
			// In stabilized mode brake pushes straight down; otherwise it applies drag opposite
			// the velocity.
			Vector3 force = -1 * rigidbody.velocity * brakeDumping;
			rigidbody.AddForce(force);
		}
	}
	public void damage(Vector3 v){
		resetControl();
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		// Control is disabled first, then the body is turned to face against v and knocked along v
		// with an impulse. setControl must be called before it flies again.
		rigidbody.MoveRotation(Quaternion.LookRotation(-1*v));
		rigidbody.AddForce(v * damageForce,ForceMode.Impulse);
	}
	public void setControl(){
		canControl = true;
	}
	public void resetControl(){
		canControl = false;
	}
}
