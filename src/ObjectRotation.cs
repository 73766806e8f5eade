using UnityEngine;

public class ObjectRotation : MonoBehaviour {

	public float speed;
	public bool x;
	public bool y;
	public bool z;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// Each enabled axis turns speed degrees per second, regardless of frame rate.
		if (x) {
			transform.Rotate (speed *  Time.deltaTime, 0, 0);
		}
		if (y) {
			transform.Rotate (0, speed * Time.deltaTime, 0);
		}
		if (z) {
			transform.Rotate (0, 0, speed *Time.deltaTime);
		}
	}
}
