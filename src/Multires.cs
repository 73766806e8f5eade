/*
 * Scales this object's x size and x position by the screen's aspect ratio relative to an 800x480
 * layout, after forcing landscape orientation.
 */
using UnityEngine;

public class Multires : MonoBehaviour {

	private float layoutWidth;
	private float layoutHeight;

	void Start () {
		layoutWidth = 800f;
		layoutHeight = 480f;
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		float scaleX = transform.localScale.x;
		// For a 1600x900 screen: 480/800 * 1600/900 = 0.6 * 1.778 ≈ 1.067, so an x scale of 1
		// becomes about 1.067. At exactly 800x480 it stays 1.
		float xFactor = scaleX*layoutHeight/layoutWidth * (screenWidth / screenHeight);
		transform.localScale = new Vector3 (xFactor , transform.localScale.y,  transform.localScale.z);

		float xPosition = transform.localPosition.x * layoutHeight/layoutWidth *(screenWidth / screenHeight);
		transform.localPosition = new Vector3 (xPosition, transform.localPosition.y, transform.localPosition.z);


	}
}
