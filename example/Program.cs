// The start: plays the engine's part for a derby arena (level 1) or a race (levels 3 and 4). Levels
// builds the objects; this runs the frames with Engine.Step, hands on what physics would send and
// prints, once a second of play, what the screen would show. Every game rule stays in src/.
using System;
using System.Linq;
using UnityEngine;

static class Program {
	const float Frame = 0.1f;

	static int Main (string[] args) {
		UnityEngine.Random.InitState (1);
		Screen.SetResolution (1280, 720, true);
		// The choices the menu would have saved.
		PlayerPrefs.SetInt ("Vehicle", 1);
		PlayerPrefs.SetInt ("SelectedTruck", 0);
		if (args.Length == 1 && args [0] == "derby") {
			Application.LoadLevel (1);
			PlayDerby (Levels.BuildDerby ());
		} else if (args.Length == 1 && args [0] == "race") {
			Application.LoadLevel (3);
			PlayRace (Levels.BuildRace (4));
			if (Application.loadedLevel == 4) PlayRace (Levels.BuildRace (6));
		} else {
			Console.WriteLine ("usage: dotnet run --project example -- derby|race");
			return 1;
		}
		return 0;
	}

	static void PlayDerby (Levels.Derby d) {
		Engine.Step (Frame);
		Console.WriteLine ("level " + Application.loadedLevel + ": objective shown " + d.ui.objective.activeSelf + ", time scale " + Time.timeScale
			+ ", vehicle " + d.handling.Cars.First (c => c.activeSelf).name);
		Console.WriteLine ("screen " + Screen.width + "x" + Screen.height + " " + Screen.orientation + ": HUD scale x " + d.hud.transform.localScale.x.ToString ("F3")
			+ "; the layout's point (760, 40) lands at (" + Utils.getX (760) + ", " + Utils.getY (40) + ")");
		d.ui.BtnOk ();
		GameObject rammed = null;
		for (int f = 1; !Over (d.ui) && f < 600; f++) {
			Engine.Step (Frame);
			if (f == 10) {
				// The player drives through the coin.
				d.ui.SetScore ();
				UnityEngine.Object.Destroy (d.pickup);
			}
			// From 2 s on, every 2 s the player rams the first opponent still standing and parts from it 0.5 s later.
			if (f % 20 == 0 && (rammed = GameObject.FindGameObjectWithTag ("enemy"))) {
				d.player.transform.position = rammed.transform.position + new Vector3 (0, 0, -3);
				Ram (d, rammed, true);
			}
			if (f % 20 == 5 && rammed) Ram (d, rammed, false);
			if (f % 10 == 0) {
				Console.WriteLine (f / 10 + "s score " + d.ui.ScoreText.text + " coins " + d.ui.timeText.text + " health " + d.handling.sliderValue.text + " | "
					+ string.Join (" | ", d.enemies.Select (e => e.gameObject.name + " bar " + e.enemyBar.value + " " + e.tag + " -> " + Name (e.playercar.target)))
					+ " | Chaser -> " + Name (d.chaser.target));
			}
		}
		End (d.ui);
		d.ui.Btn_Next ();
		Console.WriteLine ("Next: loaded level " + Application.loadedLevel);
	}

	/// <summary>The player's front collider and body meet the opponent, or part from it.</summary>
	static void Ram (Levels.Derby d, GameObject enemy, bool enter) {
		Levels.Touch (enemy, d.front, enter);
		Levels.Touch (enemy, d.player, enter);
	}

	static void PlayRace (Levels.Race r) {
		Engine.Step (Frame);
		r.ui.BtnOk ();
		Console.WriteLine ("level " + Application.loadedLevel + ": " + r.waypoints.Length + " waypoints, " + r.finish.totalLap + " laps");
		// The race order: frames each car takes from one checkpoint to the next, the player first.
		int[] every = { 10, 8, 12, 13 };
		int half = r.waypoints.Length / 2;
		GameObject[] course = r.waypoints.Take (half).Append (r.halfway).Concat (r.waypoints.Skip (half)).Append (r.lapLine).ToArray ();
		int[] passed = new int[4], last = new int[4];
		Vector3[] from = r.cars.Select (c => c.transform.position).ToArray ();
		for (int f = 1; !Over (r.ui) && f < 600; f++) {
			Engine.Step (Frame);
			for (int i = 0; i < 4; i++) {
				if (r.laps [i].ClearLaps >= r.finish.totalLap) continue;
				GameObject next = course [passed [i] % course.Length];
				if (f - last [i] == every [i]) {
					r.Pass (i, next);
					from [i] = next.transform.position;
					last [i] = f;
					passed [i]++;
				} else {
					r.cars [i].transform.position = from [i] + (next.transform.position - from [i]) * ((f - last [i]) / (float)every [i]);
				}
			}
			if (f % 10 == 0) {
				Console.WriteLine (f / 10 + "s laps " + r.lapText.text + " counter " + r.counter.playerPosition.text + " | standings" + r.standings.Positions.text.Replace ("\n", "")
					+ " | " + string.Join (" | ", r.cars.Skip (1).Select (c => c.name + " " + c.tag + " -> " + Name (c.GetComponent<CarControllerMine> ().target))));
			}
		}
		End (r.ui);
		Console.WriteLine ("place shown " + r.placeText.text + ", in the dialog " + r.dialogues.ShowpositionSucces.text + r.dialogues.ShowpositionFailed.text);
		r.next.btn_NextLevel ();
		Console.WriteLine ("Next: loaded level " + Application.loadedLevel);
	}

	static bool Over (UIScript ui) {
		return ui.dia_success.activeSelf || ui.dia_failed.activeSelf;
	}

	/// <summary>One more frame lets the dialog's texts catch up, then prints what it shows.</summary>
	static void End (UIScript ui) {
		Engine.Step (Frame);
		bool won = ui.dia_success.activeSelf;
		Console.WriteLine ((won ? "success" : Over (ui) ? "failed" : "no") + " dialog open: total score " + (won ? ui.TotalScorSucces : ui.TotalScorFailed).text
			+ "; totalScore " + PlayerPrefs.GetInt ("totalScore") + ", unlockedLevels " + PlayerPrefs.GetInt ("unlockedLevels"));
	}

	static string Name (Transform t) {
		return t ? t.gameObject.name : "none";
	}
}
