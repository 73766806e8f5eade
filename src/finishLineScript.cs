using UnityEngine;

public class finishLineScript : MonoBehaviour {

	/// <summary>
	/// Only totalLap has an initializer; position starts at zero.
	/// </summary>
	public int position,totalLap = 2;
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
