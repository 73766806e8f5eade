using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a run would: the menu's saved choices, time running, no key held, a fixed
/// seed, and a level built by the example's Levels as the start builds it.
/// </summary>
public abstract class GameTest {
	protected const float Frame = 0.1f;

	protected GameTest () {
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("Vehicle", 1);
		PlayerPrefs.SetInt ("SelectedTruck", 0);
		Time.timeScale = 1;
		Input.SetKey (KeyCode.Escape, false);
		Input.SetKey (KeyCode.DownArrow, false);
		UnityEngine.Random.InitState (1);
		Screen.SetResolution (1280, 720, true);
		Screen.orientation = ScreenOrientation.Portrait;
	}

	/// <summary>
	/// A derby arena built in the given level, its first frame run (after what the test sets before
	/// Start) and OK pressed.
	/// </summary>
	protected static Levels.Derby Derby (int level = 1, Action<Levels.Derby> beforeStart = null) {
		Application.LoadLevel (level);
		Levels.Derby d = Levels.BuildDerby ();
		beforeStart?.Invoke (d);
		Engine.Step (Frame);
		d.ui.BtnOk ();
		return d;
	}

	protected static Levels.Race Race (int waypoints = 4) {
		Application.LoadLevel (3);
		Levels.Race r = Levels.BuildRace (waypoints);
		Engine.Step (Frame);
		r.ui.BtnOk ();
		return r;
	}

	/// <summary>Makes RandomlyCOllision or RandomlyCOllision1 roll this number from now on.</summary>
	protected static void Rolls (dynamic rival, int roll) {
		rival.a = roll;
		rival.b = roll + 1;
	}

	/// <summary>Not done just before the given time, done at it.</summary>
	protected static void TakesExactly (float seconds, Func<bool> done) {
		Run (seconds - Frame);
		Assert.False (done ());
		Engine.Step (Frame);
		Assert.True (done ());
	}

	protected static void Run (float seconds) {
		for (int i = 0; i < Math.Round (seconds / Frame); i++) Engine.Step (Frame);
	}

	protected static string Printed (Action action) {
		TextWriter before = Console.Out;
		StringWriter s = new StringWriter ();
		Console.SetOut (s);
		try {
			action ();
		} finally {
			Console.SetOut (before);
		}
		return s.ToString ();
	}

	protected static double Angle (Vector3 a, Vector3 b) {
		return Math.Acos (Mathf.Clamp (Vector3.Dot (a.normalized, b.normalized), -1, 1));
	}
}
