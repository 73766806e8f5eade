/*
 * Checks each main job of the game: driving and target picks, race waypoints, laps, places and
 * standings, ramming damage, the level screen, screen fitting and a spinning pickup. Each test
 * builds a level through the GameTest helpers, steps it in 0.1-second frames and asserts on what
 * the game writes: torques, targets, bars, UI text, PlayerPrefs and the loaded level.
 */
using UnityEngine;
using Xunit;

/// <summary>One short test for each job of the game.</summary>
public class JobTests : GameTest {
	[Fact]
	public void OpponentDrivesAndTurnsTowardItsTarget () {
		CarControllerMine c = Derby ().enemies [0].playercar;
		Vector3 right = new Vector3 (1, 0, 0);
		c.target = new GameObject ("Mark").transform;
		c.target.position = c.transform.position + right * 10;
		Engine.Step (Frame);
		Assert.All (new[] { c.flCollider, c.frCollider, c.blCollider, c.brCollider }, w => Assert.Equal (500, w.motorTorque));
		// Angle is the unsigned arccos of the normalized dot product, so this checks a 0.25-radian
		// turn in one frame without fixing its direction.
		Assert.Equal (0.25, Angle (c.transform.forward, Vector3.forward), 4);
		// spunTire is where a front tire would point after only a 15° roll about its axle; the
		// steered tire must sit 0.1 radians nearer the target direction than that.
		Vector3 spunTire = c.transform.rotation * Quaternion.Euler (15, 0, 0) * Vector3.forward;
		Assert.Equal (Angle (spunTire, right) - 0.1, Angle (c.leftrightTires [0].transform.forward, right), 4);
		Assert.Equal (15 * System.Math.PI / 180, Angle (c.tires [3].transform.localRotation * Vector3.forward, Vector3.forward), 4);
	}

	[Fact]
	public void EachRollFromOneToFivePicksItsRival () {
		RandomlyCOllision r = Derby ().enemies [0].GetComponent<RandomlyCOllision> ();
		for (int roll = 1; roll <= 5; roll++) {
			// Rolls pins the roll; switching the component off and on makes it pick again, so roll
			// n selects TargetCars[n - 1], e.g. roll 3 picks TargetCars[2].
			Rolls (r, roll);
			r.enabled = false;
			r.enabled = true;
			Assert.Same (r.TargetCars [roll - 1], r.selectTarget.target);
		}
	}

	[Fact]
	public void ChaserSteersAtItsRivalAndPicksAgainEvery4Seconds () {
		// Roll 2 set before Start makes the chaser's first pick TargetCars[1].
		Levels.Derby d = Derby (1, x => Rolls (x.chaser.GetComponent<RandomlyCOllision1> (), 2));
		RandomlyCOllision1 r = d.chaser.GetComponent<RandomlyCOllision1> ();
		Assert.Same (r.TargetCars [1], d.chaser.target);
		double before = Angle (d.chaser.transform.forward, d.chaser.target.position - d.chaser.transform.position);
		Rolls (r, 3);
		Engine.Step (Frame);
		Assert.Equal (before - 0.25, Angle (d.chaser.transform.forward, d.chaser.target.position - d.chaser.transform.position), 4);
		// The roll changed above only counts at the repick: these 39 frames, plus the one in Derby
		// and the one above, make 4.1 seconds, past the 4-second mark.
		Run (3.9f);
		Assert.Same (r.TargetCars [2], d.chaser.target);
	}

	[Theory]
	[InlineData (4)]
	[InlineData (6)]
	public void EachWaypointPointsAtTheNextAndTheLastAtTheFirst (int waypoints) {
		Levels.Race r = Race (waypoints);
		for (int i = 0; i < waypoints; i++) {
			// Car 1 is sent to waypoint (i + 1) % waypoints, so with 4 the last one, index 3,
			// wraps to index 0.
			r.Pass (1, r.waypoints [i]);
			Assert.Same (r.waypoints [(i + 1) % waypoints].transform, r.cars [1].GetComponent<CarControllerMine> ().target);
		}
	}

	[Fact]
	public void ThePlayersLastLapTakesThePlaceAndSucceeds () {
		PlayerPrefs.SetInt ("Success", 1);
		Levels.Race r = Race ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Success"));
		// After the halfway mark the first crossing counts lap 1 with no place yet; the second
		// ends the race with place finish.position + 1 = 1 and sets Success.
		r.Pass (0, r.halfway);
		Assert.True (r.lapLine.activeSelf);
		r.Pass (0, r.lapLine);
		Assert.Equal ("1", r.lapText.text);
		Assert.Equal (0, r.finish.position);
		r.Pass (0, r.lapLine);
		Assert.Equal ("2", r.lapText.text);
		Assert.Equal ("1", r.placeText.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("Success"));
	}

	[Fact]
	public void AGoodPlaceOpensTheSuccessDialog () {
		Levels.Race r = Race ();
		r.finish.position = 3;
		PlayerPrefs.SetInt ("Success", 1);
		Engine.Step (Frame);
		Assert.True (r.ui.dia_success.activeSelf);
		Assert.Equal ("3", r.dialogues.ShowpositionSucces.text);
	}

	[Fact]
	public void CounterCountsThePlayerAndAfterItsSecondLapAnyCar () {
		Levels.Race r = Race ();
		r.Pass (0, r.halfway);
		// Car 1's crossing before the player's laps leaves the text empty; after the player's two
		// crossings its next crossing shows 3.
		r.Pass (1, r.lapLine);
		Assert.Equal ("", r.counter.playerPosition.text);
		r.Pass (0, r.lapLine);
		r.Pass (0, r.lapLine);
		r.Pass (1, r.lapLine);
		Assert.Equal ("3", r.counter.playerPosition.text);
	}

	[Fact]
	public void StandingsListEachPlaceAndName () {
		Levels.Race r = Race ();
		r.Pass (0, r.waypoints [0]);
		r.Pass (0, r.waypoints [1]);
		r.Pass (1, r.waypoints [0]);
		// Car 2 has a lap, the player two waypoints, car 1 one and car 3 none, so the places are
		// 2, 3, 1 and 4; the string must match exactly, spaces included.
		r.Pass (2, r.halfway);
		r.Pass (2, r.lapLine);
		Engine.Step (Frame);
		Assert.Equal (" 2 Is Player \n :3 Is Opponent 1 \n :1 Is Opponent 2\n :4 Is Opponent 3", r.standings.Positions.text);
	}

	[Fact]
	public void ThePlayersFrontHitDamagesBothThrowsThemUpAndSparks () {
		Levels.Derby d = Derby ();
		enemyHandling e = d.enemies [0];
		// A touch by the player's front object costs the player 1 (20 to 19) and this car 2 (10 to
		// 8), throws them up at 4000 and 1500, and leaves a spark at their midpoint that is gone a
		// second later.
		Levels.Touch (e.gameObject, d.front);
		Assert.Equal (19, e.playerBar.value);
		Assert.Equal (8, e.enemyBar.value);
		Assert.Equal (4000, d.front.GetComponent<Rigidbody> ().velocity.y);
		Assert.Equal (1500, e.GetComponent<Rigidbody> ().velocity.y);
		Vector3 contact = (e.transform.position + d.front.transform.position) / 2;
		Assert.Equal (0, Vector3.Distance (contact, GameObject.FindGameObjectWithTag ("spark").transform.position), 4);
		Run (1);
		Assert.Null (GameObject.FindGameObjectWithTag ("spark"));
	}

	[Fact]
	public void PlayerDrivesTheSavedVehicleRamsForFourAndShowsHealth () {
		PlayerPrefs.SetInt ("Vehicle", 2);
		Levels.Derby d = Derby ();
		// Vehicle counts from 1, so a saved 2 shows Cars[1]; ramming then costs the enemy 4, from
		// 10 to 6.
		Assert.True (d.handling.Cars [1].activeSelf);
		Levels.Touch (d.player, d.enemies [0].gameObject);
		Assert.Equal (6, d.enemies [0].enemyBar.value);
		d.handling.playerSlider.value = 17;
		Engine.Step (Frame);
		Assert.Equal ("17", d.handling.sliderValue.text);
	}

	[Fact]
	public void LevelScreenWaitsForOkAndCountsAPickup () {
		PlayerPrefs.SetInt ("SelectedTruck", 1);
		// Built without the Derby helper so the state before OK shows: the first frame prints the
		// banner ad and holds time at 0.
		Application.LoadLevel (1);
		Levels.Derby d = Levels.BuildDerby ();
		Assert.Contains ("AdMob banner shown", Printed (() => Engine.Step (Frame)));
		Assert.Equal (0, Time.timeScale);
		Assert.True (d.ui.objective.activeSelf);
		Assert.True (d.ui.activeVehicle [1].activeSelf);
		d.ui.BtnOk ();
		Assert.Equal (1, Time.timeScale);
		Assert.False (d.ui.objective.activeSelf);
		d.ui.SetScore ();
		Engine.Step (Frame);
		Assert.Equal ("10", d.ui.ScoreText.text);
		Assert.Equal ("1", d.ui.timeText.text);
	}

	[Fact]
	public void NextButtonLoadsTheNextLevel () {
		Race ().next.btn_NextLevel ();
		Assert.Equal (4, Application.loadedLevel);
	}

	[Fact]
	public void ScreenFitStretchesTheSpriteAndPlacesLayoutPoints () {
		Levels.Derby d = Derby (1, x => x.hud.transform.localPosition = new Vector3 (100, 5, 0));
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
		// At the constructor's 1280 by 720, x scale is 0.6 × 1280 / 720 ≈ 1.0667, and the x
		// position 100 set before Start becomes 60 × 1280 / 720 ≈ 106.67.
		Assert.Equal (0.6 * 1280 / 720, d.hud.transform.localScale.x, 4);
		Assert.Equal (60.0 * 1280 / 720, d.hud.transform.localPosition.x, 3);
		Assert.Equal (640, Utils.getX (400), 3);
		Assert.Equal (360, Utils.getY (240), 3);
	}

	[Fact]
	public void SpinningObjectTurnsSpeedDegreesASecond () {
		Transform pickup = Derby ().pickup.transform;
		Vector3 before = pickup.forward;
		Run (1);
		// π/2 after one second is a 90° turn, and forward staying level means it turns about the
		// vertical axis.
		Assert.Equal (System.Math.PI / 2, Angle (before, pickup.forward), 4);
		Assert.Equal (0, pickup.forward.y, 4);
	}
}
