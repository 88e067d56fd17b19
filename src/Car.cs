/*
 * Drives a four-wheeled physics car each frame: Update turns rear-left wheel rpm into a signed
 * speed, softens tyre grip as the body speeds up, maps gas, brake and steering input (axes, the
 * FW/BW/TL/TR flags, or device tilt) onto the four wheel colliders, and sets engine sound volume
 * and pitch. All wheel output goes through SetMotorTorque and SetBrakeTorque, which override the
 * requested value while isCrashed is set. The trigger and collision handlers apply pickups, record
 * the furthest reset point reached and handle crashes, either as a time penalty or as a run-ending
 * failure through MainControl.FAIL. calcScore turns resetCnt and the game clock into points.
 */
using UnityEngine;
using System.Collections;
	
	[System.Serializable]
	public class Car : MonoBehaviour {

		public SoundEffects audioScript;
		public AudioSource audiosource;
		public GameObject explosion;

		public WheelCollider wfl;
		public WheelCollider wfr;
		public WheelCollider wrl;
		public WheelCollider wrr;
		public Transform centerOfMass;
		/// <summary>
		/// Signed speed derived from wrl.rpm; negative while rolling backwards.
		/// </summary>
		private float speed;
		/// <summary>
		/// Same value as speed but made non-negative in Update; drives only the engine sound.
		/// </summary>
		private float absSpeed;
		/// <summary>
		/// Drive and steer flags that Update ORs with the keyboard axes, so other code can press
		/// gas, reverse or steer.
		/// </summary>
		public bool FW;
		public bool BW;
		public bool TL;
		public bool TR;
		public bool BR;
		public WheelFrictionCurve wfc = new WheelFrictionCurve();
		public WheelFrictionCurve wfc2 = new WheelFrictionCurve();

		public int torque;
		public float maxSpeed;
		public bool boostReady;
		public bool isBoosting;
		public float extraSpeed;
		public int extraTorque;
		public bool boostCount;	

		/// <summary>
		/// Indexed by resetCnt for every respawn, so it must hold at least resetCnt + 1 entries.
		/// </summary>
		public Transform[] resetPoint;
		public int resetCnt;

		public bool brakesOn;	

		public bool onIce;

		public bool isCrashed;	

		public MainControl controlScript;

		public CameraSwingman camScript;
		public CameraSensor camSensScript;

		public int lastScore;	

	// INITIALIZE

	virtual	public void Start () {

		// Each of these objects must exist by name in the scene; Find returns null otherwise and
		// GetComponent then throws.
		controlScript = GameObject.Find("GENERAL").GetComponent<MainControl>();
		camScript = GameObject.Find("Main Camera").GetComponent<CameraSwingman>();
		camSensScript = GameObject.Find("camCheck").GetComponent<CameraSensor>();

		// center of mass	
		rigidbody.centerOfMass = centerOfMass.localPosition;

		// fwd friction
		wfc.extremumSlip = 1;
		wfc.extremumValue = 1000;
		wfc.asymptoteSlip = 2;
		wfc.asymptoteValue = 500;
		wfc.stiffness = 1f;

		// side friction
		wfc2.extremumSlip = 1;
		wfc2.extremumValue = 1000;
		wfc2.asymptoteSlip = 2;
		wfc2.asymptoteValue = 500;
		wfc2.stiffness = 1f;

		// applying frictions to wheels
		wfl.sidewaysFriction = wfc2;
		wfr.sidewaysFriction = wfc2;
		wrr.sidewaysFriction = wfc2;
		wrl.sidewaysFriction = wfc2;
		wfl.forwardFriction = wfc;
		wfr.forwardFriction = wfc;
		wrr.forwardFriction = wfc;
		wrl.forwardFriction = wfc;

		// car based vars
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;
		// Start overwrites any inspector values for these fields; ice gets ten times the torque
		// because SetStifness divides grip by 10 there.
		if (onIce) torque = 300;
		else torque = 30;
		maxSpeed = 20f;
		boostReady = true;
		extraSpeed = 0;
		extraTorque = 0;
		brakesOn = false;
		resetCnt = 0;

		isCrashed = false;

		lastScore = 0;
	}

	
	// 30 SPEED TORQUE

	virtual	public void Update () {

		// SPEED COMPUTATION

		speed = wrl.rpm * 0.188f * 3.14f;
		absSpeed = wrl.rpm * 0.188f * 3.14f;
		speed = speed * 60 / 1000;
		absSpeed = absSpeed * 60 / 1000;

		// REVERSE CAMERA / ABSOLUTE SPEED

		if (speed >= -5) CameraSwingman.angleAdjust = 0;
		else CameraSwingman.angleAdjust = 180;
	
		// Since absSpeed equals speed here, subtracting 2 * speed negates it: -4 becomes -4 - (-8)
		// = 4.
		if (absSpeed < 0) {
			absSpeed = absSpeed - 2 * speed;	
		}

		// Grip falls linearly from about 0.89 at 1 m/s to 0.24 at 7 m/s (7 * -0.10857143 + 1) and
		// stays there above 7; below 1 it is full stiffness.
		if (rigidbody.velocity.magnitude > 7) SetStifness(0.24f);
		else if (rigidbody.velocity.magnitude > 1) SetStifness(rigidbody.velocity.magnitude * -0.10857143f + 1);
		else SetStifness(1f);
		// GAS / BRAKE

		if (MainControl.FAIL || MainControl.END) {
			SetMotorTorque(0);
			brakesOn = true;
		}

		else {

		// FORWARD
		if ((Input.GetAxis("Gas") == 1 || FW) && speed < (maxSpeed+extraSpeed) && speed > -1f) {
			SetBrakeTorque(0);
			brakesOn = false;
			SetMotorTorque(torque+extraTorque);
		}
		// BACK
		else if ((Input.GetAxis("Brake") == 1 || BW) && speed > -(maxSpeed+extraSpeed) && speed < 1f) {
			SetBrakeTorque(0);
			brakesOn = false;
			SetMotorTorque((-torque)-extraTorque);
		}
		// NO GAS
		else {

			// Opposite pedal to the direction of travel brakes instead: gas at speed -3 applies
			// brake torque 50 until the car nears a stop.
			if ((Input.GetAxis("Gas") == 1 || FW) && speed < 0) {
			 	SetBrakeTorque(50);
			 	brakesOn = true;
			}

			else if ((Input.GetAxis("Brake") == 1 || BW) && speed > 0) {
			 	SetBrakeTorque(50);
			 	brakesOn = true;
			}

			else {
			// No input releases both motor and brakes so the car coasts.
			SetMotorTorque(0);
			SetBrakeTorque(0);
			brakesOn = false;
			}
		}

		}

		// STEERING	
		if (DATA.optControlType == 0) {

		if (MainControl.FAIL || MainControl.END || MainControl.PAUSE) {
			SetMotorTorque(0);
			brakesOn = true;
			SetBrakeTorque(30);
		}
		else if (Input.GetAxis("Horizontal") == 1 || TR && ! TL) {
			if (wfl.steerAngle < 21) {
				wfl.steerAngle = wfl.steerAngle + DATA.optSteerRate;
				wfr.steerAngle = wfr.steerAngle + DATA.optSteerRate;
			}
		}

		else if (Input.GetAxis("Horizontal") == -1 || ! TR && TL) {			
			if (wfl.steerAngle > -21) {
				wfl.steerAngle = wfl.steerAngle - DATA.optSteerRate;
				wfr.steerAngle = wfr.steerAngle - DATA.optSteerRate;
			}
		}

		else if (Input.GetAxis("Horizontal") == 0 || ! TR && ! TL) {
			// Within 3 degrees of centre the wheels snap to 0; otherwise they move back by
			// optSteerReturn each frame.
			if (wfl.steerAngle < 3 && wfl.steerAngle > -3) {
				wfl.steerAngle = 0;
				wfr.steerAngle = 0;
			}

			else if (wfl.steerAngle > 0) {
				wfl.steerAngle = wfl.steerAngle - DATA.optSteerReturn;
				wfr.steerAngle = wfr.steerAngle - DATA.optSteerReturn;
			}

			else if (wfl.steerAngle < 0) {
				wfl.steerAngle = wfl.steerAngle + DATA.optSteerReturn;
				wfr.steerAngle = wfr.steerAngle + DATA.optSteerReturn;
			}
		}

		} // END OPTIONS

		// STEERING 2		
		if (DATA.optControlType == 1) {

		if (MainControl.FAIL || MainControl.END || MainControl.PAUSE) {
			SetMotorTorque(0);
			brakesOn = true;
			SetBrakeTorque(30);
		}
		else if (Input.acceleration.x > 0.1f || Input.acceleration.x < -0.1f) {

			// The clamp test scales tilt by 25 while the assigned angle scales by 16, e.g. tilt
			// 0.5 at rate 1 gives 12.5 (not clamped) and an angle of 8.
			if (Input.acceleration.x * DATA.optSteerRate * 25 > 21) { wfl.steerAngle = 21; wfr.steerAngle = 21; }
			else if (Input.acceleration.x * DATA.optSteerRate * 25 < -21) { wfl.steerAngle = -21; wfr.steerAngle = -21; }
			else {
			wfl.steerAngle = Input.acceleration.x * DATA.optSteerRate * 16;
			wfr.steerAngle = Input.acceleration.x * DATA.optSteerRate * 16;
			}
		}
		else {
			wfl.steerAngle = 0;
			wfr.steerAngle = 0;
		}

		} // END OPTIONS2

		// SOUND MACHINE

		if (absSpeed < 2f) audiosource.volume = 0;
		else audiosource.volume = 0.3f;

		// Pitch rises linearly from 0.6 at absSpeed 1 to 1.0 at 10; at exactly 1 or 10 no branch
		// matches and the previous pitch is kept.
		if (absSpeed < 1) audiosource.pitch = 0.6f; // idle
		else if (absSpeed > 1 && absSpeed < 10) audiosource.pitch = 0.044444446f * absSpeed + 0.5555556f;
		else if (absSpeed > 10) audiosource.pitch = 1;

		// Held every frame, so the car stays pinned at the reset point while the button is down.
		if (Input.GetButton("reset")) {
			rigidbody.velocity = Vector3.zero;
			SetMotorTorque(0);
			transform.position = resetPoint[resetCnt].transform.position;
			transform.rotation = resetPoint[resetCnt].transform.rotation;	
		}

		if (Input.GetButtonDown("Jump")) {
			audioUnPause();
		}
	}

	// RESET BUTTON

	virtual public void resetCar () {
		// Unlike the reset button in Update, this also resets the camera sensor's height and
		// distance targets.
		camSensScript.targetHeight = 0.3f;
		camSensScript.targetDistance = 1f;

		rigidbody.velocity = Vector3.zero;
		SetMotorTorque(0);
		transform.position = resetPoint[resetCnt].transform.position;
		transform.rotation = resetPoint[resetCnt].transform.rotation;
	}

	// FINISH LEVEL

	virtual public void	finishLevel () {
		SetMotorTorque(0);
	}

	// STIFFNESS

	virtual public void SetStifness (float stf) {

		// On ice all grip is a tenth of the requested value, and sideways grip is always two
		// thirds of forward grip.
		if (onIce) stf /= 10;

		WheelFrictionCurve curve;

		curve = wfl.forwardFriction; curve.stiffness = stf; wfl.forwardFriction = curve;
		curve = wfr.forwardFriction; curve.stiffness = stf; wfr.forwardFriction = curve;
		curve = wrl.forwardFriction; curve.stiffness = stf; wrl.forwardFriction = curve;
		curve = wrr.forwardFriction; curve.stiffness = stf; wrr.forwardFriction = curve;

		curve = wfl.sidewaysFriction; curve.stiffness = stf/1.5f; wfl.sidewaysFriction = curve;
		curve = wfr.sidewaysFriction; curve.stiffness = stf/1.5f; wfr.sidewaysFriction = curve;
		curve = wrl.sidewaysFriction; curve.stiffness = stf/1.5f; wrl.sidewaysFriction = curve;
		curve = wrr.sidewaysFriction; curve.stiffness = stf/1.5f; wrr.sidewaysFriction = curve;

	}

	// STIFFNESS DUAL

	virtual public void SetStifnessDual (float stFW, float stSW) {

		WheelFrictionCurve curve;

		curve = wfl.forwardFriction; curve.stiffness = stFW; wfl.forwardFriction = curve;
		curve = wfr.forwardFriction; curve.stiffness = stFW; wfr.forwardFriction = curve;
		curve = wrl.forwardFriction; curve.stiffness = stFW; wrl.forwardFriction = curve;
		curve = wrr.forwardFriction; curve.stiffness = stFW; wrr.forwardFriction = curve;

		curve = wfl.sidewaysFriction; curve.stiffness = stSW; wfl.sidewaysFriction = curve;
		curve = wfr.sidewaysFriction; curve.stiffness = stSW; wfr.sidewaysFriction = curve;
		curve = wrl.sidewaysFriction; curve.stiffness = stSW; wrl.sidewaysFriction = curve;
		curve = wrr.sidewaysFriction; curve.stiffness = stSW; wrr.sidewaysFriction = curve;

	}

	// MOTOR TORQUE

	virtual public void SetMotorTorque (float motorTorque) {		

		// While crashed every motor request becomes 0, regardless of the caller.
		if (isCrashed) {
			wrl.motorTorque = 0;
			wrr.motorTorque = 0;
			wfl.motorTorque = 0;
			wfr.motorTorque = 0;
		}

		else {
		wrl.motorTorque = motorTorque;
		wrr.motorTorque = motorTorque;
		wfl.motorTorque = motorTorque;
		wfr.motorTorque = motorTorque;
		}

	}

	// MOTOR BRAKE

	virtual public void SetBrakeTorque (float brakeTorque) {

		// While crashed the brakes are held at 90, ignoring the requested value.
		if (isCrashed) {
			wfl.brakeTorque = 90;
			wfr.brakeTorque = 90;
			wrl.brakeTorque = 90;
			wrr.brakeTorque = 90;
		}

		else {

		wfl.brakeTorque = brakeTorque;
		wfr.brakeTorque = brakeTorque;
		wrl.brakeTorque = brakeTorque;
		wrr.brakeTorque = brakeTorque;
		}

	}

	// INTERACTION PickUps

	virtual public IEnumerator OnTriggerEnter (Collider other) {

		// Each pickup type is checked independently, so any matching tag takes effect on the same
		// entry.
		if (other.gameObject.tag == "puBoost") {
			audioScript.playPickup();
			StartCoroutine(enableBoost());
			Destroy(other.gameObject);		
		}

		if (other.gameObject.tag == "puSpeed") {
			audioScript.playPickup();
			extraSpeed += 0.5f;
			Destroy(other.gameObject);
		}

		if (other.gameObject.tag == "puTorque") {
			audioScript.playPickup();
			extraTorque += 1;
			Destroy(other.gameObject);
		}

		// Unlike puBoost, this boost source is not destroyed and fires again on every entry.
		if (other.gameObject.tag == "pdBoost") {
			audioScript.playPickup();
			StartCoroutine(enableBoost());
		} // END INTERACTION PickUps
	
	// COLLISION WARNINGS

		if (other.gameObject.tag == "FAIL" || other.gameObject.tag == "FAILF") {
			if (! isCrashed) {
				// With flagGumb a FAILF hit costs 5 seconds, locks the car through isCrashed for
				// one second with the camera raised, then respawns it.
				if (DATA.flagGumb && other.gameObject.tag == "FAILF") {
					controlScript.gameTime = controlScript.gameTime + 5;
					Instantiate(explosion, transform.position, transform.rotation);
					isCrashed = true;

					camScript.tempRise = true;
					yield return new WaitForSeconds (1);
					camScript.tempRise = false;

					isCrashed = false;
					resetCar();
				}
				// GUMB
				else if (DATA.flagGumb && other.gameObject.tag == "FAIL") {
					// With flagGumb a FAIL hit only costs 5 seconds and shows an explosion; the
					// car keeps driving.
					controlScript.gameTime = controlScript.gameTime + 5;
					Instantiate(explosion, transform.position, transform.rotation);
				}
				// NO GUMB/FLEX
				else {
				// Without flagGumb the run ends: the car is hidden, stopped and left crashed, and
				// the isCrashed guard stops later hits from repeating this.
				MainControl.FAIL = true;

				// hide car & disable
				MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
				for (int i = 0; i < meshRenderers.Length; i ++) {
					meshRenderers[i].enabled = false;
				}

				GameObject.Find("cshadow").SetActive(false);

				GameObject.Find("taillights").SetActive(false);
				
				SetMotorTorque (0);
				SetBrakeTorque(30);

				// instantiate boom
				Instantiate(explosion, transform.position, transform.rotation);

				isCrashed = true;

				audioScript.isCrashed = true;
				}
			}
		}

		if (other.gameObject.tag == "FAILR") {
			// reset a step
			rigidbody.velocity = Vector3.zero;
			SetMotorTorque (0);
			transform.rotation = resetPoint[resetCnt].transform.rotation;
			transform.position = resetPoint[resetCnt].transform.position;
		}

		if (other.gameObject.tag == "resetPoint") {
			resetPoint resScr = other.gameObject.GetComponent<resetPoint>();

			// resetCnt only ever increases, so touching an earlier reset point does not move the
			// respawn back.
			if (resScr.num > resetCnt) resetCnt = resScr.num;
		}
	}

	// ENABLE BOOST

	virtual public IEnumerator enableBoost () {

		while (isBoosting) yield return null;

		// The wait above queues overlapping boosts so each restores the torque captured before it
		// started.
		isBoosting = true;
		int baseTorque = torque;
		// A boost sets fixed values for 2 seconds, replacing rather than adding to the current
		// torque, so on ice (300) it lowers torque to 45.
		torque = 45;
		maxSpeed = 25;
		yield return new WaitForSeconds (2);
		torque = baseTorque;
		maxSpeed = 20;
		isBoosting = false;

	}

	// SOUND / PLAY

	virtual public void audioPause () {
		audio.Pause();	
	}

	virtual public void audioUnPause () {
		audio.Play();
	}

	virtual public IEnumerator audioUnPause2 () {		
		yield return new WaitForSeconds(0.5f);		
		audio.Play();
	}

	// SCORE
	virtual public int calcScore () {
		int newScore = 0;
		float newTime = controlScript.gameTime;		

		// No reset point reached scores 0; otherwise controlScript.rpCount must exceed 1 or the
		// division below fails.
		if (resetCnt != 0) {
			// 2000 is final score / rp count

			int newTemp = (2000 / (controlScript.rpCount - 1));
			newScore = (newTemp * (resetCnt - 1));

			// 6 mins = 360s * 10 = 3600

			newTime = newTime * 10;

			// The time bonus shrinks to nothing as gameTime approaches 360 seconds and is skipped
			// from there on.
			if (newTime < 3600)
			newScore = (int) (newScore + (newTemp - (newTemp * newTime / 3600)));
		}

		return newScore;

	}

	// COLLISION WARNINGS

	virtual public IEnumerator OnCollisionEnter (Collision collision) {
		// Every collision plays the thump sound before the crash handling, which matches the
		// trigger version in OnTriggerEnter.
		audioScript.playThump();

		if (collision.gameObject.tag == "FAIL" || collision.gameObject.tag == "FAILF") {
			if (! isCrashed) {
				if (DATA.flagGumb && collision.gameObject.tag == "FAILF") {
					controlScript.gameTime = controlScript.gameTime + 5;
					Instantiate(explosion, transform.position, transform.rotation);
					isCrashed = true;

					camScript.tempRise = true;
					yield return new WaitForSeconds (1);
					camScript.tempRise = false;

					isCrashed = false;
					resetCar();
				}
				// GUMB
				else if (DATA.flagGumb && collision.gameObject.tag == "FAIL") {
					controlScript.gameTime = controlScript.gameTime + 5;
					Instantiate(explosion, transform.position, transform.rotation);
				}
				// NO GUMB/FLEX
				else {
				MainControl.FAIL = true;

				// hide car & disable
				MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
				for (int i = 0; i < meshRenderers.Length; i ++) {
					meshRenderers[i].enabled = false;
				}

				GameObject.Find("cshadow").SetActive(false);

				GameObject.Find("taillights").SetActive(false);
				
				SetMotorTorque (0);
				SetBrakeTorque(30);

				// instantiate boom
				Instantiate(explosion, transform.position, transform.rotation);

				isCrashed = true;

				audioScript.isCrashed = true;
				}
			}
		}

	}	

}
