/*
 * Tests the rules and edge cases under the jobs: reverse times after each kind of hit, braking and
 * reload keys, rolls outside one to five, repeated and parting contacts, wrecked targets,
 * finishing and result dialogs, one-time results, ads, damage, wrecking and standings order.
 * Tagged makes bare objects so a touch is judged by its tag alone, and TakesExactly checks timings
 * to the frame.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest {
	static GameObject Tagged (string tag) {
		GameObject g = new GameObject (tag) { tag = tag };
		g.AddComponent<Rigidbody> ();
		return g;
	}

	[Fact]
	public void OpponentReverses4SecondsAndOnlyCarHitsPauseItsRival () {
		Levels.Derby d = Derby ();
		CarControllerMine c = d.enemies [0].playercar, other = d.enemies [1].playercar;
		RandomlyCOllision r = c.GetComponent<RandomlyCOllision> ();
		// Both cars reverse at -500, but only the touch by the player's car switches off the rival
		// picker.
		Levels.Touch (c.gameObject, d.player);
		Levels.Touch (other.gameObject, Tagged ("PFrontCollider"));
		Assert.All (new[] { c.flCollider, c.frCollider, c.blCollider, other.brCollider }, w => Assert.Equal (-500, w.motorTorque));
		Assert.False (r.enabled);
		Assert.True (other.GetComponent<RandomlyCOllision> ().enabled);
		Engine.Step (Frame);
		Assert.Null (c.target);
		// The touch frame and the one above are already run; 38 more fall short and the 39th ends
		// reversing exactly 4 seconds after the touch.
		TakesExactly (4 - Frame, () => c.moveFront || other.moveFront);
		Assert.True (c.moveFront && other.moveFront && r.enabled);
		Assert.NotNull (c.target);
		Engine.Step (Frame);
		Assert.Equal (500, c.flCollider.motorTorque);
	}

	[Fact]
	public void ChaserReversesASecondForCarsAndOneAndAHalfForSidesKeepingItsTarget () {
		CarControllerMine1 c = Derby ().chaser;
		Transform target = c.target;
		Levels.Touch (c.gameObject, Tagged ("enemy"));
		Assert.Equal (-500, c.blCollider.motorTorque);
		Assert.Same (target, c.target);
		// A car hit reverses for 1 second and a side hit for 1.5: 9 or 14 frames fall short and
		// the next one ends it.
		TakesExactly (1, () => c.moveFront);
		Levels.Touch (c.gameObject, Tagged ("carSideColliders"));
		TakesExactly (1.5f, () => c.moveFront);
	}

	[Fact]
	public void DownArrowBrakesTheRearByTheAxisAndEscapeReloads () {
		Levels.Derby d = Derby ();
		CarControllerMine c = d.enemies [0].playercar;
		// Down arrow with the axis at -0.5 brakes the rear wheels of both kinds of car at 150;
		// releasing the key, or a positive axis, gives 0.
		Input.SetKey (KeyCode.DownArrow, true);
		Input.SetAxis ("Vertical", -0.5f);
		Engine.Step (Frame);
		WheelCollider[] rear = { c.blCollider, c.brCollider, d.chaser.blCollider, d.chaser.brCollider };
		Assert.All (rear, w => Assert.Equal (150, w.brakeTorque));
		Input.SetKey (KeyCode.DownArrow, false);
		Engine.Step (Frame);
		Assert.All (rear, w => Assert.Equal (0, w.brakeTorque));
		UnityEngine.Object.Destroy (d.chaser.gameObject);
		Input.SetKey (KeyCode.DownArrow, true);
		Input.SetAxis ("Vertical", 0.5f);
		Engine.Step (Frame);
		Assert.Equal (0, c.blCollider.brakeTorque);
		// Escape reloads level 1; the destroyed car then tests as false by Unity's object-to-bool
		// check.
		Input.SetKey (KeyCode.Escape, true);
		Engine.Step (Frame);
		Assert.False (c);
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void RivalRollsOnEveryHitButOnceAPlayerContactAndSkipsTheWrecked () {
		Levels.Derby d = Derby ();
		RandomlyCOllision r = d.enemies [0].GetComponent<RandomlyCOllision> ();
		Transform before = r.selectTarget.target;
		// Roll 6 lies outside one to five, so picking again keeps the old target.
		Rolls (r, 6);
		r.enabled = false;
		r.enabled = true;
		Assert.Same (before, r.selectTarget.target);
		// While the player stays in contact only the first touch rolls, so rolls 0 then 2 leave
		// Randm at 0.
		Rolls (r, 0);
		Levels.Touch (r.gameObject, d.player);
		Rolls (r, 2);
		Levels.Touch (r.gameObject, d.player);
		Assert.Equal (0, r.Randm);
		// Parting ends the contact, so the next touch rolls again and takes 2.
		Levels.Touch (r.gameObject, d.player, false);
		Levels.Touch (r.gameObject, d.player);
		Assert.Equal (2, r.Randm);
		foreach (string tag in new[] { "enemy", "PFCollider", "EFrontCOllider" }) {
			// a = b++ moves the roll up one each pass: from a 2, b 3 the three tags roll 3, 4 and
			// 5, so each tag triggers a roll.
			r.a = r.b++;
			Levels.Touch (r.gameObject, Tagged (tag));
			Assert.Equal (r.a, r.Randm);
		}
		// A target tagged destroyed is replaced by the player's transform on the next roll.
		r.TargetCars [1].gameObject.tag = "destroyed";
		Levels.Touch (r.gameObject, Tagged ("enemy"));
		Assert.Same (d.player.transform, r.TargetCars [1]);
	}

	[Theory]
	[InlineData (1, true)]
	[InlineData (2, true)]
	[InlineData (3, false)]
	public void InADerbyATargetOnTheThirdRivalRollsAgain (int level, bool rolls) {
		CarControllerMine c = Derby (level).enemies [0].playercar;
		RandomlyCOllision r = c.GetComponent<RandomlyCOllision> ();
		// With roll 2 a target on TargetCars[0] is kept for 0.3 seconds, but a target on
		// TargetCars[2] is rerolled to TargetCars[1] within a frame in levels 1 and 2; level 3
		// keeps it.
		Rolls (r, 2);
		c.target = r.TargetCars [0];
		Run (0.3f);
		Assert.Same (r.TargetCars [0], c.target);
		c.target = r.TargetCars [2];
		Engine.Step (Frame);
		Assert.Same (r.TargetCars [rolls ? 1 : 2], c.target);
	}

	[Fact]
	public void ChaserRollOutsideOneToFiveKeepsItsTargetAndEndsTheCycle () {
		Levels.Derby d = Derby (1, x => Rolls (x.chaser.GetComponent<RandomlyCOllision1> (), 2));
		RandomlyCOllision1 r = d.chaser.GetComponent<RandomlyCOllision1> ();
		// Roll 0 at the 4-second repick keeps TargetCars[1]; the next 8 seconds at roll 3 would
		// span two more repicks, yet the target stays, so picking has stopped.
		Rolls (r, 0);
		Run (4);
		Rolls (r, 3);
		Run (8);
		Assert.Same (r.TargetCars [1], d.chaser.target);
	}

	[Fact]
	public void AnOpponentFinishingTakesTheNextPlaceAndStops () {
		Levels.Race r = Race ();
		CarControllerMine c = r.cars [1].GetComponent<CarControllerMine> ();
		r.finish.position = 1;
		r.Pass (1, r.lapLine);
		Assert.Equal (0, r.laps [1].ClearLaps);
		r.Pass (1, r.halfway);
		r.Pass (1, r.lapLine);
		Assert.True (c.enabled);
		// The second counted crossing finishes: the car takes place 1 + 1 = 2 and its controller
		// is disabled, while Success and the player's place and lap texts stay untouched.
		r.Pass (1, r.lapLine);
		Assert.Equal (2, r.finish.position);
		Assert.False (c.enabled);
		Assert.Equal (0, PlayerPrefs.GetInt ("Success"));
		Assert.Equal ("", r.placeText.text + r.lapText.text);
	}

	[Theory]
	[InlineData (4, 1, 3, 1, "Failed Dialog")]
	[InlineData (1, 1, 0, 1, "Success Dialog")]
	[InlineData (1, 1, 3, 0, "")]
	public void RaceResultJudgesThePlaceOnlyOnceFinished (int place, int must, int atLeast, int success, string dialog) {
		Levels.Race r = Race ();
		// Place 4 with at least 3 fails, place 1 with must 1 succeeds, and with Success 0 no
		// dialog opens; the opened dialog shows the place, otherwise the text stays empty.
		r.finish.position = place;
		r.dialogues.mustGetPosition = must;
		r.dialogues.getAtleastPosition = atLeast;
		PlayerPrefs.SetInt ("Success", success);
		Engine.Step (Frame);
		Assert.Equal (dialog, r.ui.dia_success.activeSelf ? "Success Dialog" : r.ui.dia_failed.activeSelf ? "Failed Dialog" : "");
		Assert.Equal (dialog == "" ? "" : place.ToString (), (dialog == "Failed Dialog" ? r.dialogues.ShowpositionFailed : r.dialogues.ShowpositionSucces).text);
	}

	[Fact]
	public void AFinishedLevelIgnoresAnotherResultAndUnlockedLevelsOnlyRise () {
		// The first success adds the level score of 10 to totalScore (100 to 110), freezes time
		// and sets unlockedLevels to 3; later results change nothing, and a stored 7 is kept.
		Levels.Derby d = Derby (5);
		PlayerPrefs.SetInt ("totalScore", 100);
		d.ui.SetScore ();
		d.ui.Dia_Success ();
		Assert.True (d.ui.dia_success.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (110, PlayerPrefs.GetInt ("totalScore"));
		Assert.Equal (3, PlayerPrefs.GetInt ("unlockedLevels"));
		d.ui.Dia_Success ();
		d.ui.Dia_Failed ();
		Assert.Equal (110, PlayerPrefs.GetInt ("totalScore"));
		Assert.False (d.ui.dia_failed.activeSelf);
		PlayerPrefs.SetInt ("unlockedLevels", 7);
		d.ui.Dia_Success ();
		Assert.Equal (7, PlayerPrefs.GetInt ("unlockedLevels"));
	}

	[Fact]
	public void PauseFreezesAndHidesTheHudResumeUndoesItAndPauseAdsAlternate () {
		UIScript ui = Derby ().ui;
		// Pause alternates Chartboost and AdMob interstitial, restart Unity Ads and AdMob
		// interstitial, read from console output captured by Printed.
		Assert.Contains ("Chartboost", Printed (ui.Btn_Paused));
		Assert.True (ui.dia_pause.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.False (ui.btn_pause.activeSelf);
		ui.Btn_Resume ();
		Assert.False (ui.dia_pause.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Assert.True (ui.btn_pause.activeSelf);
		Assert.Contains ("AdMob interstitial", Printed (ui.Btn_Paused));
	}

	[Fact]
	public void RestartReloadsWithAlternatingAdsAndTheButtonsLoadTheirLevels () {
		Levels.Derby d = Derby (2);
		Assert.Contains ("Unity Ads", Printed (d.ui.Btn_Restart));
		Assert.Equal (2, Application.loadedLevel);
		Assert.False (d.player);
		Assert.Contains ("AdMob interstitial", Printed (d.ui.Btn_Restart));
		// Btn_Next and btn_NextLevel load the level after the current one (2 to 3, 0 to 1);
		// BtnLevels and Btn_MainMenu load 0.
		d.ui.Btn_Next ();
		Assert.Equal (3, Application.loadedLevel);
		d.ui.BtnLevels ();
		Assert.Equal (0, Application.loadedLevel);
		d.ui.btn_NextLevel ();
		Assert.Equal (1, Application.loadedLevel);
		d.ui.Btn_MainMenu ();
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void OtherCarHitsCostThisCarTwoAndPartingCostsThePlayerOne () {
		Levels.Derby d = Derby ();
		enemyHandling e = d.enemies [0];
		// A hit by another car's front object and a touch by another car each cost this car 2 (10
		// to 8 to 6) and leave the player's bar at 20.
		Levels.Touch (e.gameObject, Tagged ("EFrontCOllider"));
		Levels.Touch (e.gameObject, d.enemies [1].gameObject);
		Assert.Equal (6, e.enemyBar.value);
		Assert.Equal (20, e.playerBar.value);
		// A spark for each car hit: this one twice, the other car once.
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("spark").Length);
		Levels.Touch (e.gameObject, d.player, false);
		Assert.Equal (19, e.playerBar.value);
		Assert.Equal (1500, d.player.GetComponent<Rigidbody> ().velocity.y);
	}

	[Fact]
	public void AnEmptyBarWrecksTheCarASecondLaterAndDropsItsTires () {
		enemyHandling e = Derby ().enemies [0];
		// Next frame the empty bar hides and the audio object shows; exactly a second later the
		// car is tagged destroyed, its pointer hidden, smoke shown, wheels stopped and each tire
		// given a Rigidbody.
		e.enemyBar.value = 0;
		Engine.Step (Frame);
		Assert.False (e.enemyBar.gameObject.activeSelf);
		Assert.True (e.audioSource.activeSelf);
		TakesExactly (1, () => e.tag == "destroyed");
		Assert.False (e.mapPointer.activeSelf);
		Assert.True (e.engineSmoke.activeSelf);
		Assert.Equal (0, e.playercar.wheelSpeed);
		Assert.All (e.tire, t => Assert.NotNull (t.GetComponent<Rigidbody> ()));
		Assert.DoesNotContain ("Exception", Printed (() => Run (2)));
		Assert.All (e.tire, t => Assert.False (t));
	}

	[Fact]
	public void WithNoEnemyLeftThePlayerWins10SecondsLater () {
		Levels.Derby d = Derby ();
		foreach (enemyHandling e in d.enemies) e.tag = "destroyed";
		Engine.Step (Frame);
		Assert.True (d.handling.endingCamera.activeSelf);
		TakesExactly (10, () => d.ui.dia_success.activeSelf);
	}

	[Fact]
	public void AtZeroHealthThePlayersCarBreaksAndTheLevelFails () {
		Levels.Derby d = Derby ();
		// Zero health shows the ending camera, smoke exactly 1 second later with tire 3 made a
		// 1700-mass body with a BoxCollider, and the failed dialog exactly 5 seconds after that.
		d.handling.playerSlider.value = 0;
		Engine.Step (Frame);
		Assert.True (d.handling.endingCamera.activeSelf);
		TakesExactly (1, () => d.handling.smoke.activeSelf);
		Assert.Equal (1700, d.handling.tires [3].GetComponent<Rigidbody> ().mass);
		Assert.NotNull (d.handling.tires [3].GetComponent<BoxCollider> ());
		Assert.DoesNotContain ("Exception", Printed (() => TakesExactly (5, () => d.ui.dia_failed.activeSelf)));
	}

	[Fact]
	public void RammingDamagesOnlyInDerbyLevels () {
		Levels.Derby d = Derby (3);
		Levels.Touch (d.player, d.enemies [0].gameObject);
		Assert.Equal (10, d.enemies [0].enemyBar.value);
	}

	[Fact]
	public void StandingsOrderByLapsThenWaypointsThenDistancePastIt () {
		Levels.Race r = Race ();
		LapManager[] cars = r.standings.opponentCars;
		// Car 3 leads on laps, car 0 beats cars 1 and 2 on waypoints, and car 2, 3 units past
		// waypoint 0, beats car 1 at 1 unit: places 2, 4, 3, 1 in car order.
		r.Pass (0, r.waypoints [3]);
		r.Pass (1, r.waypoints [0]);
		r.Pass (2, r.waypoints [0]);
		r.Pass (3, r.halfway);
		r.Pass (3, r.lapLine);
		r.cars [1].transform.position = r.waypoints [0].transform.position + new Vector3 (1, 0, 0);
		r.cars [2].transform.position = r.waypoints [0].transform.position + new Vector3 (3, 0, 0);
		Assert.Equal (new[] { 2, 4, 3, 1 }, Array.ConvertAll (cars, c => c.CompareDistanceToOthers (cars)));
		// Car 0 crossing the lap line before halfway and moving car 3 leave every place unchanged.
		r.Pass (0, r.lapLine);
		r.cars [3].transform.position = r.lapLine.transform.position + new Vector3 (0, 0, 5);
		Assert.Equal (new[] { 2, 4, 3, 1 }, Array.ConvertAll (cars, c => c.CompareDistanceToOthers (cars)));
	}
}
