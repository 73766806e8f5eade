/*
 * Shows a position number that rises on each trigger entry by an object with a Player-tagged root,
 * or by any object once two laps are cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class calculatePosition : MonoBehaviour {

	public LapHandling calculatingPosition;
	public int count;
	public Text playerPosition;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider collide)
	{
		if (calculatingPosition.ClearLaps == 2 || collide.gameObject.transform.root.tag == "Player")
		{
			count++;
			playerPosition.text = count.ToString ();
		}
	}
}
