/*
 * Counts laps for the car whose child object carries this trigger. When the count reaches
 * pos.totalLap, it takes the next finishing place from the shared pos.position counter and stops
 * the parent's CarControllerMine. For the player car, it also shows the place and stores Success =
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LapHandling : MonoBehaviour {
	public int ClearLaps;
	public int Totallaps = 2;
	public Text clearLapText;
	public Text position;
	public finishLineScript pos;


	void Start () {
		// Resets the success flag on start, so a 1 left from an earlier race does not carry over.
		PlayerPrefs.SetInt ("Success", 0);
	}
	
	// Update is called once per frame
	void Update () {
		if (Totallaps == ClearLaps) {
		}
	}

	public	void OnTriggerEnter(Collider coll){


		if (coll.gameObject.tag == "lap") {
			ClearLaps++;
			if (gameObject.transform.root.tag == "Player") {
				clearLapText.text = ClearLaps.ToString ();
			}
			if (pos.totalLap == ClearLaps) {
				// Every car that uses the same finishLineScript increments this once when it
				// finishes, so successive finishers read increasing places.
				pos.position++;
				if (gameObject.transform.parent.GetComponent<CarControllerMine> ()) {
					gameObject.transform.parent.GetComponent<CarControllerMine> ().enabled = false;
				}
				Debug.Log (pos.position);
				if (gameObject.transform.root.tag == "Player") {
					position.text = pos.position.ToString ();
					PlayerPrefs.SetInt ("Success", 1);
				}
			}
		}
	}
}
