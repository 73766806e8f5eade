using UnityEngine;

/// <summary>
/// Turns on the target object when anything enters this trigger, such as the lap finish collider.
/// </summary>
public class activateLapFinishCollider : MonoBehaviour {

	public GameObject activting;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}    

	void OnTriggerEnter(Collider collide)
	{
		activting.SetActive (true);
	}
}
