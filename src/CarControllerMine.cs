/*
 * Drives an AI car with four wheel colliders. Each physics step it spins the tire meshes, applies
 * full forward torque while moveFront is set, and turns the body and steering tires toward target.
 * A collision with a tagged object reverses all four wheels, clears target and starts a 4-second
 * timer that restores forward drive. For Player and enemy hits, RandomlyCOllision on the same
 * object is switched off, and the timer switches it back on. Its OnEnable then picks the next
 * target, and the racing level handlers also write target directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class CarControllerMine : MonoBehaviour {
	public WheelCollider flCollider;
	public WheelCollider frCollider;
	public WheelCollider blCollider;
	public WheelCollider brCollider;
	public GameObject [] tires;
	public GameObject [] leftrightTires;
	public float wheelSpeed;
	public float wheelBrake;
	/// <summary>
	/// Torque sign shared by every torque assignment: 1 while driving forward and -1 after a
	/// collision. The UpArrow branch reuses whatever value is current.
	/// </summary>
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

	void Update () {
		// Keeps target cleared for as long as the car is backing off, so the steering block in
		// FixedUpdate does nothing until moveFront returns to true.
		if (!moveFront) {
			target = null;
		}
	}
	void FixedUpdate () {
		if (Input.GetKey (KeyCode.Escape)) {
			Application.LoadLevel (Application.loadedLevel);
		}

		// Spins each tire mesh 15 degrees per physics step, whatever the car's real speed.
		for (int i = 0; i < tires.Length; i++) {
			tires [i].transform.Rotate (15.0f, 0, 0);
		}
		GetComponent<Rigidbody> ().centerOfMass = centerMass;
		// Torque is written here only while moveFront is true. After a collision, the reverse
		// torque set in OnCollisionEnter stays on the wheels until a timer sets moveFront back.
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
			// GetAxis is clamped to [-1, 0] and negated, so brake runs from 0 to 1. For example,
			// an axis of -0.6 gives 0.6 and a rear brake torque of 0.6 * wheelBrake.
			brake = -1.0f * Mathf.Clamp (Input.GetAxis ("Vertical"), -1.0f, 0);
			blCollider .brakeTorque = wheelBrake * brake ;
			brCollider.brakeTorque = wheelBrake * brake ;
		} else {
			blCollider .brakeTorque = 0;
			brCollider.brakeTorque = 0;
		}
		if (target != null) {
			Vector3 DirectionTarget = target.position - transform.position;
			// Turns the body at most 2.5 * deltaTime radians per step toward the target. The
			// steering tires below turn at only deltaTime radians per step, so they lag behind the
			// body.
			Vector3 dir = Vector3.RotateTowards (transform.forward, DirectionTarget, (Time.deltaTime) * 2.5f, 0.0f);
			transform.rotation = Quaternion.LookRotation (dir);

			for (int i = 0; i < 2; i++) {

				Vector3 TireDir = Vector3.RotateTowards (leftrightTires [i].transform.forward, DirectionTarget, Time.deltaTime, 0.0f);
				leftrightTires [i].transform.rotation = Quaternion.LookRotation (TireDir);

			}
		}
	}

	void OnCollisionEnter (Collision coll){


		// Player and enemy hits also disable RandomlyCOllision. nowMoveForward enables it again,
		// which runs its OnEnable and picks a fresh target.
		if (coll.gameObject.tag == "Player") {		
			moveFront = false;
			target = null;

			gameObject.GetComponent<RandomlyCOllision> ().enabled = false;

			Accelerate = -1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
			StartCoroutine (nowMoveForward ());
		}
		if (coll.gameObject.tag == "enemy") {		
			moveFront = false;
			target = null;

			gameObject.GetComponent<RandomlyCOllision> ().enabled = false;
			Accelerate = -1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
			StartCoroutine (nowMoveForward ());
		}
		// Front-collider hits reverse without disabling RandomlyCOllision. nowMoveForwardLonger
		// still sets enabled to true, which fires OnEnable only if something else had disabled the
		// component.
		if (coll.gameObject.tag == "PFrontCollider") {		
			moveFront = false;
			target = null;
			Accelerate = -1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
			StartCoroutine (nowMoveForwardLonger ());
		}
		if (coll.gameObject.tag == "EFrontCOllider") {		
			moveFront = false;
			target = null;
			Accelerate = -1;
			flCollider .motorTorque = wheelSpeed * Accelerate ;
			frCollider .motorTorque = wheelSpeed * Accelerate ;
			blCollider .motorTorque = wheelSpeed * Accelerate ;
			brCollider .motorTorque = wheelSpeed * Accelerate ;
			StartCoroutine (nowMoveForwardLonger ());
		}
	}

	/// <summary>
	/// Waits 4 seconds, then restores forward drive. Each qualifying collision starts its own copy,
	/// so the earliest one to finish ends the reversing even if newer hits have happened since.
	/// </summary>
	IEnumerator nowMoveForward (){
		yield return new WaitForSeconds (4f);
		moveFront = true;
		gameObject.GetComponent<RandomlyCOllision> ().enabled = true;
	}

	IEnumerator nowMoveForwardLonger (){
		yield return new WaitForSeconds (4f);
		gameObject.GetComponent<RandomlyCOllision> ().enabled = true;
		moveFront = true;
	}

	/// <summary>
	/// Classifies targetDir as right (1), left (-1) or straight (0) from the sign of the cross
	/// product projected on up. The ±0.5 threshold applies to the unnormalized value, so it scales
	/// with the lengths of fwd and targetDir. On a left or right result it also resets both
	/// steering tires to zero world rotation.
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
