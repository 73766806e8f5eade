/*
 * Moves a CarControllerMine through a loop of four waypoints. Entering a trigger tagged target1 to
 * target4 points the car at the next Targets entry, and target4 wraps back to Targets[0].
 */
using UnityEngine;

public class RacingLVLHandling : MonoBehaviour {
	public CarControllerMine selectingTarget;
	public Transform[] Targets;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public	void OnTriggerEnter(Collider coll){
	
		if (coll.gameObject.tag == "target1") {
			// Uses indexes 0 to 3, so Targets needs at least four entries.
			selectingTarget.target = Targets [1];	
		}
		if (coll.gameObject.tag == "target2") {
			selectingTarget.target = Targets [2];
		}
		if (coll.gameObject.tag == "target3") {
			selectingTarget.target = Targets [3];
		}
		if (coll.gameObject.tag == "target4") {
			selectingTarget.target = Targets [0];
		}
	}
}
