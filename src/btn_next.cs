using UnityEngine;

/// <summary>
/// Button handler that loads the scene after the current one in build order.
/// </summary>
public class btn_next : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void btn_NextLevel()
	{
        Application.LoadLevel(Application.loadedLevel + 1);
  
    }
}
