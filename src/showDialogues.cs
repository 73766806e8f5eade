/*
 * Each frame while the stored Success flag is 1, compares the finish position from getPosition
 * with the configured thresholds and shows the matching dialogue along with that position.
 */
using UnityEngine;
using UnityEngine.UI;

public class showDialogues : MonoBehaviour {
	public UIScript uiHandling;
	public finishLineScript getPosition;
	public int mustGetPosition;
	public int getAtleastPosition;
	public Text ShowpositionSucces;
	public Text ShowpositionFailed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt ("Success") == 1) {
			if (getPosition.position == mustGetPosition) {
				uiHandling.Dia_Success ();
				ShowpositionSucces.text = getPosition.position.ToString ();
			}
			// With getAtleastPosition 3, position 2 shows success and position 4 falls to the
			// failure branch below; together the two checks cover every position.
			if (getPosition.position <= getAtleastPosition) {
				uiHandling.Dia_Success ();
				ShowpositionSucces.text = getPosition.position.ToString ();
			}
			if (getPosition.position > getAtleastPosition) {
				uiHandling.Dia_Failed ();
				ShowpositionFailed.text = getPosition.position.ToString ();
			}
		}
	}
}
