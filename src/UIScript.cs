/*
 * Runs a level's HUD, start panel and end-of-level dialogs. Start freezes time and shows the
 * objective panel, and BtnOk starts play. Update copies the coin count, the score and the saved
 * total score into text fields every frame. The static flags isGameStart, isGameOver and
 * isGamePuased let the success, failed and pause dialogs open only while a game is running. Each
 * dialog freezes time, mutes audio and hides the hideAll objects. PlayerPrefs stores the selected
 * truck, the unlocked level count, the total score and the flags that alternate ad providers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIScript : MonoBehaviour
{

    /// <summary>
    /// Each SetScore call adds 10 to score and 1 to coin, and Dia_Success adds score to the saved
    /// total.
    /// </summary>
    public int score,target,coin;
    private int gameTime;
    public Text timeText,ScoreText;
    public Text mainTimeText;
    public Text TotalScorSucces;
    public Text TotalScorFailed;
    public GameObject objective;
    public Text coins;
    public GameObject dia_pause,dia_success,dia_failed,loading,timebar;
    public GameObject btn_pause;
    public GameObject[] hideAll;
    /// <summary>
    /// These are static, so they outlive a scene load; Start resets them whenever the scene loads.
    /// </summary>
    public static bool isGameStart,isGameOver,isGamePuased,isBulletHit;
    public bool checktotalscore;
    public GameObject[] activeVehicle;
    public bool chkactive;

    void Start () {

        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.Left);
        AdmobAd.Instance().ShowBannerAd();

        chkactive = false;
        isBulletHit = false;
        // Time stays frozen until BtnOk sets timeScale back to 1, so physics and scaled waits
        // pause while the objective panel shows.
        Time.timeScale = 0;
        isGamePuased = false;
        isGameOver = false;
        isGameStart = false;
        objective.SetActive(true);
        checktotalscore = false;

        // Only the vehicle whose index matches SelectedTruck is activated; a missing key reads as
        // 0, so the first vehicle is picked.
        for (int i = 0; i < activeVehicle.Length; i++) {
		
			if (i == PlayerPrefs.GetInt ("SelectedTruck")) 
			{
				activeVehicle [i].SetActive (true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
        // timeText shows the coin count.
        timeText.text = coin.ToString();
        ScoreText.text = score.ToString();
        // Both result texts show the saved total, which includes this level's score only after
        // Dia_Success adds it.
        TotalScorSucces.text = PlayerPrefs.GetInt("totalScore").ToString();
        TotalScorFailed.text = PlayerPrefs.GetInt("totalScore").ToString();
        

    }

    public void Dia_Success(){
        

        AdsTest._ShowAdmobIntertitial();
        // The unlocked count is stored as the scene index minus 2, so finishing scene 5 raises it
        // to 3 if it was lower; this runs even when the guard below rejects the call.
        if (PlayerPrefs.GetInt ("unlockedLevels") < Application.loadedLevel - 2) {
			PlayerPrefs.SetInt ("unlockedLevels", (Application.loadedLevel - 2));
		}
		// The call is ignored before BtnOk, while paused, or after game over, so a repeated
		// trigger adds the score only once.
		if (!isGamePuased && !isGameOver && isGameStart) {
			Time.timeScale = 0;
			dia_success.SetActive (true);
			isGameOver = true;
			DeactiveActiveAll (false);
			PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore") + score);
			AudioListener.volume = 0;
		}
	}

	public void Dia_Failed(){
		// Same guard as Dia_Success; the saved total is written back unchanged, so a failed level
		// adds nothing.
		if (!isGamePuased && !isGameOver && isGameStart) {
			
            Time.timeScale =0;
            AudioListener.volume = 0;
			isGameOver = true;
			AdsTest._ShowAdmobIntertitial ();
			dia_failed.SetActive (true);
			DeactiveActiveAll (false);

			PlayerPrefs.SetInt ("totalScore", PlayerPrefs.GetInt ("totalScore"));
		}
	}

	public void Dia_Paused(){
		if (!isGamePuased && !isGameOver && isGameStart) {
            
            AudioListener.volume = 0;
			isGamePuased = true;
			Time.timeScale = 0;
			dia_pause.SetActive (true);
			DeactiveActiveAll (false);
		}
	}
			
	public void Btn_MainMenu(){
		
		loading.SetActive (true);
		Application.LoadLevel (0);
	}

	/// <summary>
	/// Levess flips between 0 and 1 on each press, alternating Chartboost and AdMob interstitials
	/// even when the pause was rejected.
	/// </summary>
	public void Btn_Paused(){
       
        Dia_Paused ();
		if (PlayerPrefs.GetInt ("Levess") == 0) {
			AdsTest._ShowChartboostIntertitial ();
			PlayerPrefs.SetInt ("Levess", 1);
		} else {
			AdsTest._ShowAdmobIntertitial ();
			PlayerPrefs.SetInt ("Levess", 0);
		}  
	}

	public void Btn_Restart(){
		Time.timeScale = 1;
		loading.SetActive (true);
        // AudioListener.volume is global and persists across scene loads, so it must be restored
        // here or the reloaded level stays muted.
        AudioListener.volume = 1;
        Application.LoadLevel (Application.loadedLevel);

		// lagsss alternates restarts between a Unity ad and an AdMob interstitial.
		if (PlayerPrefs.GetInt ("lagsss") == 0) 
		{
			StartCoroutine(ShowUnityAdWhenReady());
			PlayerPrefs.SetInt ("lagsss", 1);

		}
		else
		{
			AdsTest._ShowAdmobIntertitial ();
			PlayerPrefs.SetInt ("lagsss", 0);
		}

	}

	/// <summary>
	/// This undoes Dia_Paused but has no guard of its own, so any call unfreezes time and shows the
	/// hidden objects.
	/// </summary>
	public void Btn_Resume(){
        
        isGamePuased = false;
		Time.timeScale = 1;
        AudioListener.volume = 1;
        dia_pause.SetActive (false);
		DeactiveActiveAll (true);
	} 

	public void Btn_Next(){
		loading.SetActive (true);
        AudioListener.volume = 1;
        Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel + 1);
    }

	void DeactiveActiveAll(bool active){
		foreach (GameObject element in hideAll) {
			element.SetActive (active);
		}

    }

	/// <summary>
	/// For example, three calls give score 30 and coin 3.
	/// </summary>
	public void SetScore(){
        score += 10;
        coin = coin +1;
	}

	public void BtnOk()
	{
		objective.SetActive (false);
		isGameStart = true;
		DeactiveActiveAll (true);
        Time.timeScale = 1;
	}

	public void BtnLevels()
	{
		loading.SetActive (true);
		Application.LoadLevel (0);
	}

	public void btn_NextLevel()
	{
		Application.LoadLevel (Application.loadedLevel + 1);

	}
	/// <summary>
	/// The loop checks every half second of scaled time until an ad is ready, then shows it.
	/// </summary>
	IEnumerator ShowUnityAdWhenReady() {
		while (!Advertisement.IsReady())
			yield return new WaitForSeconds(0.5f);
	
		Advertisement.Show();
	}
}
