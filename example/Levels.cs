/*
 * Creates the objects of a derby arena or a race in the scene and fills their scripts' fields by
 * hand, returning holders that give the host handles to what it drives and reads. Obj makes every
 * top-level object inactive and queues those meant to be on. Car, Driver, LevelScreen, Label and
 * Bar build on Obj, and BuildDerby and BuildRace call Wake last, so each script's Awake and
 * OnEnable find its fields set. The static toWake queue is shared by every build and emptied by
 * each Wake. Race.Pass and Touch hand on the trigger and collision messages that physics would
 * send.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a level's objects and wires their fields as the level's scene would. Root objects stay
/// inactive until Wake, so that every field is set before the first Awake and OnEnable, as in a
/// loaded scene.
/// </summary>
public static class Levels {
	/// <summary>
	/// Top-level objects made active by Obj wait here, in creation order, for Wake; objects made
	/// with active false never enter it and stay off.
	/// </summary>
	static List<GameObject> toWake = new List<GameObject> ();

	/// <summary>
	/// A root starts inactive, so AddComponent does not wake its scripts; a child takes its
	/// requested state at once, yet cannot run before its root is switched on.
	/// </summary>
	public static GameObject Obj (string name, GameObject parent = null, string tag = "Untagged", bool active = true) {
		GameObject g = new GameObject (name) { tag = tag };
		if (parent == null) {
			g.SetActive (false);
			if (active) toWake.Add (g);
		} else {
			// Its local position stays zero, so the child sits at its parent's position and moves
			// with it.
			g.transform.parent = parent.transform;
			g.SetActive (active);
		}
		return g;
	}

	/// <summary>
	/// Each root that is switched on sends Awake, then OnEnable, to the scripts of that root and
	/// its active children before the next root is switched on. Clearing the list leaves it empty
	/// for the next build, as when Program builds the race again for level 4.
	/// </summary>
	public static void Wake () {
		foreach (GameObject g in toWake) g.SetActive (true);
		toWake.Clear ();
	}

	static Text Label (string name, GameObject parent) {
		return Obj (name, parent).AddComponent<Text> ();
	}

	/// <summary>
	/// maxValue is set first because the slider clamps value to its range: with max 20, setting
	/// value first would leave it at the default maximum of 1.
	/// </summary>
	static Slider Bar (string name, GameObject parent, float max) {
		Slider s = Obj (name, parent).AddComponent<Slider> ();
		s.maxValue = max;
		s.value = max;
		return s;
	}

	/// <summary>A car's body: rigidbody, collider, four tires and four wheel colliders.</summary>
	public static GameObject Car (string name, string tag, Vector3 at, out GameObject[] tires, out WheelCollider[] wheels) {
		// The body is a root, so nothing on it wakes until Wake; the tires and wheel colliders are
		// children, indexed 0 to 3 in the order that Driver reads them.
		GameObject car = Obj (name, null, tag);
		car.transform.position = at;
		car.AddComponent<Rigidbody> ();
		car.AddComponent<BoxCollider> ();
		tires = new GameObject[4];
		wheels = new WheelCollider[4];
		for (int i = 0; i < 4; i++) {
			tires [i] = Obj (name + " tire " + i, car);
			wheels [i] = Obj (name + " wheel " + i, car).AddComponent<WheelCollider> ();
		}
		return car;
	}

	/// <summary>CarControllerMine or CarControllerMine1, which share their fields.</summary>
	public static T Driver<T> (GameObject car, GameObject[] tires, WheelCollider[] wheels) where T : MonoBehaviour, new() {
		// dynamic assigns the fields by name at run time, so T must have every member below with a
		// fitting type, or the assignment throws.
		T controller = car.AddComponent<T> ();
		dynamic c = controller;
		c.tires = tires;
		c.leftrightTires = new[] { tires [0], tires [1] };
		// Wheels 0 and 1 go to the front left and right, 2 and 3 to the back; the first two tires
		// are also the leftrightTires pair.
		c.flCollider = wheels [0];
		c.frCollider = wheels [1];
		c.blCollider = wheels [2];
		c.brCollider = wheels [3];
		c.wheelSpeed = 500;
		c.wheelBrake = 300;
		return controller;
	}

	/// <summary>The level screen: HUD texts, objective, dialogs and the vehicles it may switch on.</summary>
	public static UIScript LevelScreen (GameObject[] vehicles) {
		// The canvas is a root, so UIScript sleeps until the level's Wake; Program ends play once
		// either dialog below becomes active.
		GameObject canvas = Obj ("Canvas");
		UIScript ui = canvas.AddComponent<UIScript> ();
		ui.timeText = Label ("Coins", canvas);
		ui.ScoreText = Label ("Score", canvas);
		ui.objective = Obj ("Objective", canvas, active: false);
		ui.dia_pause = Obj ("Pause Dialog", canvas, active: false);
		ui.dia_success = Obj ("Success Dialog", canvas, active: false);
		ui.dia_failed = Obj ("Failed Dialog", canvas, active: false);
		// Each dialog has its own total-score label, which shows only when its dialog does.
		ui.TotalScorSucces = Label ("Total Score", ui.dia_success);
		ui.TotalScorFailed = Label ("Total Score", ui.dia_failed);
		ui.loading = Obj ("Loading", canvas, active: false);
		ui.timebar = Obj ("Time Bar", canvas);
		ui.btn_pause = Obj ("Pause Button", canvas);
		ui.hideAll = new[] { ui.timebar, ui.btn_pause };
		ui.activeVehicle = vehicles;
		return ui;
	}

	public class Derby {
		public UIScript ui;
		public GameObject player, front, pickup, hud;
		public playerHandling handling;
		public enemyHandling[] enemies = new enemyHandling[3];
		public CarControllerMine1 chaser;
	}

	/// <summary>
	/// A derby arena: HUD sprite, spinning pickup, level screen, the player's car with its
	/// front collider, three opponents and a chaser.
	/// </summary>
	public static Derby BuildDerby () {
		Derby d = new Derby ();
		d.hud = Obj ("HUD");
		d.hud.AddComponent<Multires> ();
		d.pickup = Obj ("Coin");
		ObjectRotation spin = d.pickup.AddComponent<ObjectRotation> ();
		spin.speed = 90;
		spin.y = true;

		GameObject[] tires;
		WheelCollider[] wheels;
		d.player = Car ("Player", "Player", new Vector3 (0, 0, -20), out tires, out wheels);
		// The front collider is a separate child with its own Rigidbody and collider, tagged
		// PFCollider; Program's Ram touches it and the body together.
		d.front = Obj ("Front Collider", d.player, "PFCollider");
		d.front.AddComponent<Rigidbody> ();
		d.front.AddComponent<BoxCollider> ();
		// The two truck models start hidden and serve both as playerHandling.Cars and as the
		// vehicles the level screen may switch on.
		GameObject[] models = { Obj ("Truck 1", d.player, active: false), Obj ("Truck 2", d.player, active: false) };
		d.ui = LevelScreen (models);
		d.handling = d.player.AddComponent<playerHandling> ();
		d.handling.playerSlider = Bar ("Health Bar", d.ui.gameObject, 20);
		d.handling.sliderValue = Label ("Health", d.ui.gameObject);
		d.handling.Cars = models;
		d.handling.tires = tires;
		d.handling.smoke = Obj ("Smoke", d.player, active: false);
		d.handling.endingCamera = Obj ("Ending Camera", active: false);
		d.handling.UIHandling = d.ui;

		// Prefabs is never queued for Wake, so the spark template under it stays inactive.
		GameObject prefabs = Obj ("Prefabs", active: false);
		GameObject spark = Obj ("Spark", prefabs, "spark");
		Transform[] cars = new Transform[4];
		for (int i = 0; i < 3; i++) {
			// The enemies stand at x = -20, 0 and 20 on z = 20, facing the player's start at z =
			// -20.
			GameObject car = Car ("Enemy " + (i + 1), "enemy", new Vector3 (20 * i - 20, 0, 20), out tires, out wheels);
			enemyHandling e = d.enemies [i] = car.AddComponent<enemyHandling> ();
			e.playercar = Driver<CarControllerMine> (car, tires, wheels);
			e.enemyBar = Bar ("Bar", car, 10);
			// Each enemy holds the player's own health bar, the same slider that playerHandling
			// uses.
			e.playerBar = d.handling.playerSlider;
			e.sparkPrefab = spark;
			e.mapPointer = Obj ("Map Pointer", car);
			e.engineSmoke = Obj ("Smoke", car, active: false);
			e.audioSource = Obj ("Crash Sound", car, active: false);
			e.tire = tires;
			cars [i] = car.transform;
		}
		// The chaser is Untagged, so lookups by the enemy tag, such as Program's choice of whom to
		// ram, pass over it.
		GameObject chaserCar = Car ("Chaser", "Untagged", new Vector3 (0, 0, 40), out tires, out wheels);
		d.chaser = Driver<CarControllerMine1> (chaserCar, tires, wheels);
		cars [3] = chaserCar.transform;

		// Each car rolls over five rivals: the player, who is named twice, and the others.
		for (int i = 0; i < 4; i++) {
			List<Transform> rivals = new List<Transform> { d.player.transform };
			// For Enemy 1 (i = 0) this gives Player, Enemy 2, Enemy 3, Chaser, Player.
			foreach (Transform c in cars) if (c != cars [i]) rivals.Add (c);
			rivals.Add (d.player.transform);
			if (i < 3) {
				RandomlyCOllision r = cars [i].gameObject.AddComponent<RandomlyCOllision> ();
				r.a = 1;
				r.b = 6;
				// This is the controller that Driver added in the loop above.
				r.selectTarget = cars [i].GetComponent<CarControllerMine> ();
				r.TargetCars = rivals.ToArray ();
			} else {
				RandomlyCOllision1 r = chaserCar.AddComponent<RandomlyCOllision1> ();
				r.a = 1;
				r.b = 6;
				r.selectTarget = d.chaser;
				r.TargetCars = rivals.ToArray ();
			}
		}
		// The roots wake in creation order: HUD, Coin, Player, Canvas, the enemies, then the
		// chaser; Ending Camera and Prefabs were made inactive and stay off.
		Wake ();
		return d;
	}

	public class Race {
		public UIScript ui;
		public GameObject player, lapLine, halfway;
		public GameObject[] cars = new GameObject[4], waypoints;
		public LapHandling[] laps = new LapHandling[4];
		public finishLineScript finish;
		public calculatePosition counter;
		public PositionManager standings;
		public showDialogues dialogues;
		public btn_next next;
		public Text lapText, placeText;

		/// <summary>
		/// What physics sends when car i drives into an active trigger: the trigger learns of the car,
		/// and the car and its lap trigger learn of the trigger.
		/// </summary>
		public void Pass (int i, GameObject trigger) {
			// Triggers that are off, such as the lap line before the halfway trigger switches it
			// on, are skipped.
			if (!trigger.activeInHierarchy) return;
			Collider entered = trigger.GetComponent<Collider> ();
			// The car is moved onto the trigger first, so LapManager's distance to its last
			// waypoint reads zero right after the pass.
			cars [i].transform.position = trigger.transform.position;
			// The trigger gets the car body's BoxCollider; the body, with its LapManager, and its
			// lap trigger child, with LapHandling, get the trigger's collider.
			trigger.SendMessage ("OnTriggerEnter", cars [i].GetComponent<Collider> ());
			cars [i].SendMessage ("OnTriggerEnter", entered);
			laps [i].gameObject.SendMessage ("OnTriggerEnter", entered);
		}
	}

	/// <summary>
	/// A race of four cars over a ring of waypoints tagged target1 on: the player and three
	/// opponents that follow the waypoints with RacingLVLHandling (four) or RacingLVLHandling8Targets
	/// (six). A halfway trigger switches on the lap line.
	/// </summary>
	public static Race BuildRace (int waypoints) {
		Race r = new Race ();
		r.waypoints = new GameObject[waypoints];
		Transform[] targets = new Transform[waypoints];
		for (int i = 0; i < waypoints; i++) {
			// The waypoints lie on a circle of radius 50 centred at (0, 0, 50) and split into
			// waypoints + 1 arcs, so none sits at the origin; with 4, waypoint 1 is at 72 degrees,
			// (47.6, 0, 34.5), and the halfway point (0, 0, 100) falls between waypoints 2 and 3.
			float angle = 2 * System.MathF.PI * (i + 1) / (waypoints + 1);
			r.waypoints [i] = Obj ("Waypoint " + (i + 1), null, "target" + (i + 1));
			r.waypoints [i].AddComponent<BoxCollider> ();
			targets [i] = r.waypoints [i].transform;
			targets [i].position = new Vector3 (50 * System.MathF.Sin (angle), 0, 50 - 50 * System.MathF.Cos (angle));
		}
		// The lap line stays at the origin, where the ring starts, and is made inactive; its
		// finishLineScript and calculatePosition run only after the halfway trigger switches it
		// on.
		r.lapLine = Obj ("Lap Line", null, "lap", false);
		r.lapLine.AddComponent<BoxCollider> ();
		r.finish = r.lapLine.AddComponent<finishLineScript> ();
		r.finish.totalLap = 2;
		r.halfway = Obj ("Halfway");
		r.halfway.AddComponent<BoxCollider> ();
		r.halfway.AddComponent<activateLapFinishCollider> ().activting = r.lapLine;
		r.halfway.transform.position = new Vector3 (0, 0, 100);

		GameObject[] models = new GameObject[2];
		LapManager[] managers = new LapManager[4];
		for (int i = 0; i < 4; i++) {
			GameObject[] tires;
			WheelCollider[] wheels;
			bool player = i == 0;
			// The cars start side by side at x = -6, -2, 2 and 6.
			GameObject car = r.cars [i] = Car (player ? "Player" : "Opponent " + i, player ? "Player" : "enemy", new Vector3 (4 * i - 6, 0, 0), out tires, out wheels);
			// Every car, the player's included, gets a LapManager, and all four go to
			// PositionManager below.
			managers [i] = car.AddComponent<LapManager> ();
			GameObject trigger = Obj ("Lap Trigger", car);
			trigger.AddComponent<BoxCollider> ();
			r.laps [i] = trigger.AddComponent<LapHandling> ();
			r.laps [i].pos = r.finish;
			if (player) {
				r.player = car;
				// Only the player's branch fills models, which LevelScreen takes after the loop.
				models [0] = Obj ("Car 1", car, active: false);
				models [1] = Obj ("Car 2", car, active: false);
			} else {
				CarControllerMine c = Driver<CarControllerMine> (car, tires, wheels);
				// The opponents aim at waypoint 1 from the start.
				c.target = targets [0];
				if (waypoints == 4) {
					RacingLVLHandling h = car.AddComponent<RacingLVLHandling> ();
					h.selectingTarget = c;
					h.Targets = targets;
				} else {
					RacingLVLHandling8Targets h = car.AddComponent<RacingLVLHandling8Targets> ();
					h.selectingTarget = c;
					h.Targets = targets;
				}
			}
		}
		r.ui = LevelScreen (models);
		GameObject canvas = r.ui.gameObject;
		// Only the player's lap trigger gets the laps and place labels.
		r.lapText = r.laps [0].clearLapText = Label ("Laps", canvas);
		r.placeText = r.laps [0].position = Label ("Place", canvas);
		r.counter = r.lapLine.AddComponent<calculatePosition> ();
		r.counter.calculatingPosition = r.laps [0];
		r.counter.playerPosition = Label ("Position Counter", canvas);
		r.standings = canvas.AddComponent<PositionManager> ();
		r.standings.Positions = Label ("Standings", canvas);
		r.standings.opponentCars = managers;
		r.dialogues = canvas.AddComponent<showDialogues> ();
		r.dialogues.uiHandling = r.ui;
		r.dialogues.getPosition = r.finish;
		r.dialogues.mustGetPosition = 1;
		r.dialogues.getAtleastPosition = 3;
		r.dialogues.ShowpositionSucces = Label ("Place", r.ui.dia_success);
		r.dialogues.ShowpositionFailed = Label ("Place", r.ui.dia_failed);
		r.next = Obj ("Next Button", r.ui.dia_success).AddComponent<btn_next> ();
		Wake ();
		return r;
	}

	/// <summary>What physics sends when two bodies touch (enter) or part (exit).</summary>
	public static void Touch (GameObject a, GameObject b, bool enter = true) {
		string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
		// Both sides share one contact at the midpoint of the two positions: (0, 0, 20) and (0, 0,
		// 17) give (0, 0, 18.5). Each Collision names the other object, and SendMessage reaches
		// disabled scripts too.
		ContactPoint[] contacts = { new ContactPoint { point = (a.transform.position + b.transform.position) / 2 } };
		a.SendMessage (message, new Collision { gameObject = b, contacts = contacts });
		b.SendMessage (message, new Collision { gameObject = a, contacts = contacts });
	}
}
