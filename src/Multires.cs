using UnityEngine;

public class Multires : MonoBehaviour {

	private float x;
	private float y;
	private SpriteRenderer render;

	void Start () {
		x = 800f;
		y = 480f;
		float val1 = Screen.width;
		float val2 = Screen.height;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		render = ((SpriteRenderer)gameObject.GetComponent<SpriteRenderer>().GetComponent<Renderer>());
		Vector3 size = Camera.main.WorldToScreenPoint(render.transform.localScale);
		float val3 = transform.localScale.x;
		float val4 = transform.localScale.y;
		// Width scales by the current aspect over 800:480. For example, 1920x1080 gives 0.6 *
		// 1.778 ≈ 1.067, so a scale x of 1 becomes about 1.067.
		float xFactor = val3*480f/800f * (val1 / val2);
		float yFactor = val4 * 800f/480f * (val1 / val2);
		transform.localScale = new Vector3 (xFactor , transform.localScale.y,  transform.localScale.z);

		// The same factor moves local x, so the sprite keeps its relative place.
		float a = transform.localPosition.x * 480f/800f *(val1 / val2);
		transform.localPosition = new Vector3 (a, transform.localPosition.y, transform.localPosition.z);


	}
}
