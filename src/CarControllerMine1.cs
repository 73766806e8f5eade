/*
 * Drives an AI car that steers toward target on every physics step, even while reversing after a
 * collision, so target must be assigned before the first FixedUpdate. Forward torque is applied
 * while moveFront is set. A hit on a Player, enemy or carSideColliders object switches all wheels
 * to reverse torque, and a timer restores forward drive after 1 or 1.5 seconds. RandomlyCOllision1
 * writes target from outside on a repeating cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarControllerMine1 : MonoBehaviour {
	public WheelCollider flCollider;
	public WheelCollider frCollider;
	public WheelCollider blCollider;
	public WheelCollider brCollider;
	public GameObject [] tires;
	public GameObject [] leftrightTires;
	public float wheelSpeed;
	public float wheelBrake;
	private float Accelerate;
	private float brake;
	private float reverse;
	private float steer;
	public float wheelSteer;
	public Vector3 centerMass;
	public Transform target;
	public float dirNum;

	private float adjustCentreOfMass = 0.25f;
	public bool moveFront = true;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if (Input.GetKey (KeyCode.Escape)) {
			Application.LoadLevel (Application.loadedLevel);
		}

		for (int i = 0; i < tires.Length; i++) {
			tires [i].transform.Rotate (15.0f, 0, 0);
		}
		GetComponent<Rigidbody> ().centerOfMass = centerMass;
		// Read before the moveFront check, so target is dereferenced on every step. This class
		// never clears target.
		Vector3 DirectionTarget = target.position - transform.position;
		if (moveFront) {
			Accelerate = 1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
		}

		if (Input.GetKey (KeyCode.UpArrow)) {
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
		}

		if (Input.GetKey (KeyCode.DownArrow)) {
			// Brake runs from 0 to 1. For example, an axis of -1 gives full wheelBrake on both
			// rear wheels, and releasing DownArrow zeroes it.
			brake = -1.0f * Mathf.Clamp (Input.GetAxis ("Vertical"), -1.0f, 0);
			blCollider .brakeTorque = wheelBrake * brake ;
			brCollider.brakeTorque = wheelBrake * brake ;
		} else {
			blCollider .brakeTorque = 0;
			brCollider.brakeTorque = 0;
		}
		// Unlike the collision-clearing behaviour of CarControllerMine, the body keeps turning
		// toward target while reverse torque is applied.
		Vector3 dir = Vector3.RotateTowards (transform.forward, DirectionTarget, (Time.deltaTime) * 2.5f, 0.0f);
		transform.rotation = Quaternion.LookRotation (dir);

		for (int i = 0; i < 2; i++) {
			
			Vector3 TireDir = Vector3.RotateTowards (leftrightTires [i].transform.forward, DirectionTarget, Time.deltaTime, 0.0f);
			leftrightTires [i].transform.rotation = Quaternion.LookRotation (TireDir);

		}
	}

	void OnCollisionEnter (Collision coll){
		// Logs every collision's tag, including tags that match none of the branches below.
		Debug.Log (coll.gameObject.tag);
	
		if (coll.gameObject.tag == "Player") {		
			moveFront = false;
			Debug.Log ("Player collision");
			Accelerate = -1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
			StartCoroutine (nowMoveForward ());
		}
		if (coll.gameObject.tag == "enemy") {		
			moveFront = false;
			Accelerate = -1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
			StartCoroutine (nowMoveForward ());
		}
		// Side hits keep the reverse torque for 1.5 seconds instead of the 1 second used for
		// Player and enemy hits.
		if (coll.gameObject.tag == "carSideColliders") {		
			moveFront = false;
			Accelerate = -1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
			StartCoroutine (nowMoveForwardLonger ());
		}
	}

	/// <summary>
	/// Each collision starts its own timer, and the first to finish sets moveFront back. Forward
	/// torque then returns on the next physics step.
	/// </summary>
	IEnumerator nowMoveForward (){
		yield return new WaitForSeconds (1f);
		moveFront = true;
	}

	IEnumerator nowMoveForwardLonger (){
		yield return new WaitForSeconds (1.5f);
		moveFront = true;
	}

	/// <summary>
	/// Returns 1, -1 or 0 from the sign of the cross product projected on up, using the
	/// unnormalized ±0.5 threshold. On a turn it resets both steering tires to zero world rotation.
	/// </summary>
	float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross (fwd, targetDir);
		float dir = Vector3.Dot (perp, up);
		if (dir > 0.5f) {
			Debug.Log ("right");
			leftrightTires [0].transform.rotation = Quaternion.Euler(0f, 0f, 0f );
			leftrightTires [1].transform.rotation = Quaternion.Euler(0f, 0f, 0f );
			return 1.0f;
		} else if (dir < -0.5f) {
			Debug.Log ("left");
			leftrightTires [0].transform.rotation = Quaternion.Euler(0f, 0f, 0f );
			leftrightTires [1].transform.rotation = Quaternion.Euler(0f, 0f, 0f );
			return -1.0f;
		} else {
			Debug.Log ("straight");
			return 0.0f;
		}
	}
}
