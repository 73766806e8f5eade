/*
 * Re-picks a random chase target from TargetCars for a CarControllerMine1 every 4 seconds. Each
 * successful pick starts waiting, which calls changeTarget again. A roll outside 1 to 5 starts no
 * timer, so the cycle stops at that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomlyCOllision1 : MonoBehaviour {
	public int Randm;
	public int a,b;
	public CarControllerMine1 selectTarget;
	public Transform[] TargetCars;
	GameObject PlayerCar;
	// Use this for initialization
	void Start () {

		changeTarget ();
		PlayerCar = GameObject.FindGameObjectWithTag ("Player");

	}
	
	// Update is called once per frame
	void Update () {
	
	}	

	void changeTarget(){
		// b is exclusive, so with a = 1 and b = 6 every roll lands on one of the five slots and
		// the cycle never stops.
		Randm = Random.Range (a, b);

		if (Randm == 1) {
			selectTarget.target = TargetCars [0];	
			StartCoroutine (waiting ());
		}
		if (Randm == 2) {
			selectTarget.target = TargetCars [1];
			StartCoroutine (waiting ());
		}
		if (Randm == 3) {
			selectTarget.target = TargetCars [2];	
		StartCoroutine (waiting ());
			}
		if (Randm == 4) {
			selectTarget.target = TargetCars [3];
			StartCoroutine (waiting ());
		}
		if (Randm == 5) {
			selectTarget.target = TargetCars [4];
			StartCoroutine (waiting ());
		}

		// Destroyed entries become the player car's transform for later picks, and the current
		// pick is not redone.
		for (int i = 0; i < TargetCars.Length; i++) {
			if (TargetCars [i].gameObject.tag == "destroyed") {
				Debug.Log ("I am in ............");
				TargetCars [i] = null;
				TargetCars [i] = PlayerCar.transform;
			} 
		}
	}

	IEnumerator waiting (){
		yield return new WaitForSeconds (4f);
		changeTarget ();
	}
}
