/*
 * Rebuilds the Positions text every frame from the first four LapManager entries. For each car it
 * prints the result of CompareDistanceToOthers against the whole array, followed by the car's
 * object name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PositionManager : MonoBehaviour {

	public Text Positions;
	public LapManager [] opponentCars;
	int Playerposition;
	int PlayerCurrentLap;
	GameObject playerCurrentWaypoint;
	public string player;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// Indexes 0 to 3 directly, so opponentCars needs at least four entries. Any extra entries
		// are passed to CompareDistanceToOthers but not listed.
		Positions.text = " " + opponentCars[0].CompareDistanceToOthers (opponentCars)  + " Is " + opponentCars[0].gameObject.name + " \n :"+
			opponentCars[1].CompareDistanceToOthers(opponentCars) + " Is " + opponentCars[1].gameObject.name + " \n :"+ 
			opponentCars[2].CompareDistanceToOthers(opponentCars) + " Is " + opponentCars[2].gameObject.name + "\n :"+
			opponentCars[3].CompareDistanceToOthers(opponentCars) + " Is " + opponentCars[3].gameObject.name;

	}
}
