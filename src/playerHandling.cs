/*
 * Drives the player's end states. Each frame it checks for remaining enemies and the health
 * slider, and timed coroutines then show the success or failure dialogue through UIHandling. On a
 * wreck, destroyCar runs first, then showDia_Failed waits five more seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class playerHandling : MonoBehaviour
{
    #region Variable_Declaration

    public Slider playerSlider;
    public Text sliderValue;
    public GameObject sparkPrefab;
    public GameObject InstantiateSpark;
    public GameObject smoke;
    public GameObject[] tires;
    public UIScript UIHandling;
	public GameObject[] enemies;
	public GameObject[] Cars;
	public GameObject endingCamera;
	public bool add = false;
	bool wrecked, won;

    #endregion

    // Use this for initialization
    void Start()
    {
		// Vehicle is read as a 1-based choice, so a stored 1 activates Cars[0]; the stored value
		// must be between 1 and Cars.Length.
		Cars [PlayerPrefs.GetInt ("Vehicle") - 1].SetActive (true);
    }

    // Update is called once per frame
    void Update()
    {
		// Enemies are found again by tag every frame; once none remain, won keeps the win sequence
		// from starting a second time.
		enemies = GameObject.FindGameObjectsWithTag ("enemy");
		if (enemies.Length == 0 && !won) {
			endingCamera.SetActive (true);
			won = true;
			StartCoroutine(showDia_Success ());
		}
        sliderValue.text = playerSlider.value.ToString();
        // wrecked makes the wreck sequence start only once, even though the slider stays at or
        // below zero on later frames.
        if (playerSlider.value <= 0 && !wrecked)
        {
			endingCamera.SetActive (true);
			add = true;
			wrecked = true;
            StartCoroutine(destroyCar());
        }
    }

    #region Triggers

	void OnCollisionEnter(Collision coll)
	{
		// Ramming damages enemies only in scenes 1 and 2, taking 4 off that enemy's bar for each
		// collision.
		if (Application.loadedLevel == 1 || Application.loadedLevel == 2) {
			if (coll.gameObject.tag == "enemy") {
				coll.gameObject.GetComponent<enemyHandling> ().enemyBar.value -= 4;
			}
		}
	}

	IEnumerator destroyCar()
	{
		yield return new WaitForSeconds(1f);
        smoke.SetActive(true);
       
			if (add == true) {
				// Each tire gets a collider and a rigidbody of mass 1700, so it falls away under
				// physics.
				for (int i = 0; i < tires.Length; i++) {
				tires [i].AddComponent<BoxCollider> ();
				tires [i].AddComponent<Rigidbody> ().mass = 1700;
				add = false;
				}
			}

		StartCoroutine(showDia_Failed (  ));
	}
	IEnumerator showDia_Failed()
	{
		yield return new WaitForSeconds (5f);
		UIHandling.Dia_Failed ();
	}
	IEnumerator showDia_Success()
	{
		yield return new WaitForSeconds (10f);
		UIHandling.Dia_Success ();
	}

    #endregion

}
