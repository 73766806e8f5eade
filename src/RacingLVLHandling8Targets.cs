/*
 * Moves a CarControllerMine through a waypoint loop. Triggers tagged target1 to target5 point it
 * at Targets[1] to Targets[5], and target6 wraps back to Targets[0], giving six stops.
 */
using UnityEngine;

public class RacingLVLHandling8Targets : MonoBehaviour {
	public CarControllerMine selectingTarget;
	public Transform[] Targets;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public	void OnTriggerEnter(Collider coll){
		
		// Only indexes 0 to 5 are used, so Targets needs at least six entries, and any beyond
		// those are never selected.
		if (coll.gameObject.tag == "target1") {
			selectingTarget.target = Targets [1];	
		}
		if (coll.gameObject.tag == "target2") {
			selectingTarget.target = Targets [2];
		}
		if (coll.gameObject.tag == "target3") {
			selectingTarget.target = Targets [3];
		}
		if (coll.gameObject.tag == "target4") {
			selectingTarget.target = Targets [4];
		}
		if (coll.gameObject.tag == "target5") {
			selectingTarget.target = Targets [5];
		}
		if (coll.gameObject.tag == "target6") {
			selectingTarget.target = Targets [0];
		}
	}
}
