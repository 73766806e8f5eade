/*
 * Picks a random car from TargetCars for the CarControllerMine in selectTarget to chase. A pick
 * happens on enable, on start and after hits from tagged objects. CarControllerMine disables this
 * component while reversing and enables it afterward, which runs OnEnable and rolls a new target.
 * After each pick, entries tagged destroyed are replaced with the player car's transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomlyCOllision : MonoBehaviour {
	public int Randm;
	public int a,b;
	public CarControllerMine selectTarget;
	public Transform[] TargetCars;
	GameObject PlayerCar;
	bool isPlayer;
	bool isEnemy;
	bool isPFCollider;
	bool isEFrontCollider ;
	// Use this for initialization
	void Start () {
		Debug.Log ("starteddddd");
		// OnEnable runs before Start, so a newly loaded object rolls a target twice before its
		// first frame.
		changeTarget ();
		PlayerCar = GameObject.FindGameObjectWithTag ("Player");

	}

	void OnEnable(){
		Debug.Log ("i am in ONENABLE.........");
		changeTarget ();
	}
	
	// Update is called once per frame
	void Update () {

		// In scenes 1 and 2, TargetCars[2] is re-rolled on every frame it is the current target,
		// so the car ends up chasing another entry.
		if (Application.loadedLevel == 1 || Application.loadedLevel == 2) {
			if (selectTarget.target == TargetCars [2]) {
				changeTarget ();
			}


		}
	}	
	void OnCollisionEnter (Collision coll){
		// isPlayer blocks repeat rolls from the same player contact until OnCollisionExit clears
		// it.
		if (!isPlayer) {
			if (coll.gameObject.tag == "Player") {
				isPlayer = true;
				changeTarget ();
			}
		}
		if (coll.gameObject.tag == "enemy") {
			changeTarget ();
		}
		if (coll.gameObject.tag == "PFCollider") {
			changeTarget ();
		}
		if (coll.gameObject.tag == "EFrontCOllider") {
			changeTarget ();
		}

	}

	void OnCollisionExit (Collision coll){
		if (coll.gameObject.tag == "Player") {
			isPlayer = false;
		}
		if (coll.gameObject.tag == "enemy") {
		}
		if (coll.gameObject.tag == "PFCollider") {
		}
		if (coll.gameObject.tag == "EFrontCOllider") {
		}

	}
	void changeTarget(){
		// The integer overload excludes b, and only rolls from 1 to 5 change the target. For
		// example, a = 1 and b = 6 covers all five slots, while a roll of 0 or 6 keeps the current
		// target.
		Randm = Random.Range (a, b);

		if (Randm == 1) {
			selectTarget.target = TargetCars [0];	

		}
		if (Randm == 2) {
			selectTarget.target = TargetCars [1];
		}
		if (Randm == 3) {
			selectTarget.target = TargetCars [2];
		}
		if (Randm == 4) {
			selectTarget.target = TargetCars [3];
		}
		if (Randm == 5) {
			selectTarget.target = TargetCars [4];
		}

		// Runs after the pick, so a destroyed car can still be chosen on this call. Later rolls
		// get the player car in that slot instead.
		for (int i = 0; i < TargetCars.Length; i++) {
			if (TargetCars [i].gameObject.tag == "destroyed") {
				Debug.Log ("I am in ............");
				TargetCars [i] = null;
				TargetCars [i] = PlayerCar.transform;
			} 
		}
	}

	/// <summary>
	/// Waits 4 seconds and then rolls a new target.
	/// </summary>
	IEnumerator waiting (){
		yield return new WaitForSeconds (4f);
		changeTarget ();
	}
}
