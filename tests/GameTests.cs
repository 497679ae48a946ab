/*
 * Each test gets a new scene from the constructor: the engine is emptied, saved prefs go to a new
 * temporary file, the shared statics are zeroed, and the example's scene is built. Each test then
 * steps frames itself and checks the static inputs, tags, animations, positions and drawn
 * textures. The helpers count the scripted zombies, press button centres and wait for the next
 * spawn.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the scripts of src/ in the stand-in's frame loop, in the scene the example builds. The tests
/// share static state, so they stay in this one class and run one at a time.
/// </summary>
public class GameTests
{
	readonly touchscreen buttons;
	readonly Transform truck;
	readonly ZombieGenerator generator;

	public GameTests ()
	{
		Engine.Reset ();
		// Each test gets an empty prefs file of its own, so saved high scores do not carry over
		// between tests.
		PlayerPrefs.path = Path.GetTempFileName ();
		GUIManager.Score = 0;
		GUIManager.GameISStopped = false;
		AxisCarController.Race = AxisCarController.Brake = 0;
		buttons = Program.Build ();
		truck = GameObject.Find ("Monster Truck").transform;
		generator = GameObject.Find ("Zombie Generator").GetComponent<ZombieGenerator> ();
		// One frame runs so that every behaviour's Start has been called before a test begins.
		Engine.Frame ();
	}

	/// <summary>
	/// Only objects with a ZombieControls count, so tagged filler objects and the prefab, which is
	/// not in the scene, are left out.
	/// </summary>
	static List<GameObject> Zombies () => Engine.objects.Where (o => o.GetComponent<ZombieControls> () != null).ToList ();

	static void Frames (int count)
	{
		for (int i = 0; i < count; i++) {
			Engine.Frame ();
		}
	}

	/// <summary>
	/// With no arguments, all touches are lifted.
	/// </summary>
	static void Touch (params Rect[] buttons) => Input.touches = buttons.Select (Program.At).ToArray ();

	(int frame, Vector3 at) NextSpawn ()
	{
		var before = Zombies ();
		// The wait is bounded at 100 frames (2 s); if nothing spawns, (0, default) is returned and
		// the caller's asserts fail.
		for (int i = 0; i < 100; i++) {
			Engine.Frame ();
			var added = Zombies ().Except (before).FirstOrDefault ();
			if (added != null) {
				return (Engine.frameCount, added.transform.position);
			}
		}
		return (0, default);
	}

	[Fact]
	public void ZombiesSpawnAtThePointsInTurnAndTheCapOfFiftyStillAdvancesThePoint ()
	{
		var points = generator.Position.Select (p => p.position).ToArray ();
		var spawns = Enumerable.Range (0, 4).Select (i => NextSpawn ()).ToList ();
		Assert.Equal (new[] { points[0], points[1], points[2], points[0] }, spawns.Select (s => s.at));
		// A gap of 0.5 to 0.55 s is 25 to 27 frames between spawns.
		Assert.All (spawns.Zip (spawns.Skip (1)), pair => Assert.InRange ((pair.Second.frame - pair.First.frame) * Engine.deltaTime, 0.5f, 0.55f));

		// 46 tagged fillers plus the 4 zombies make 50 tagged objects.
		for (int i = 0; i < 46; i++) {
			new GameObject ("Filler") { tag = i % 2 == 0 ? "zombie" : "ZombieDifferent" };
		}
		Frames (30);
		Assert.Equal (4, Zombies ().Count);
		Engine.objects.RemoveAll (o => o.name == "Filler");
		// After the spawns at points 0, 1, 2 and 0, points[1] would be next; expecting points[2]
		// shows that the turn blocked by the cap still used up a point.
		Assert.Equal (points[2], NextSpawn ().at);
	}

	[Fact]
	public void ZombiesTagThemselvesWalkAtTheTruckAndAttackWithinSixUnits ()
	{
		// One hundred clones make the random split of tags checkable within 30 to 70.
		var zombies = Enumerable.Range (0, 100).Select (i => Object.Instantiate (generator.zombie, new Vector3 (30, 0, 40), Quaternion.identity)).ToList ();
		Engine.Frame ();
		Assert.InRange (zombies.Count (z => z.tag == "zombie"), 30, 70);
		Assert.Equal (100, zombies.Count (z => z.tag == "zombie" || z.tag == "ZombieDifferent"));
		Assert.All (zombies, z => {
			Assert.Equal (z.tag == "zombie" ? "walk1" : "walk2", z.GetComponent<Animation> ().playing);
			// The truck is still at the origin, 50 units from (30, 0, 40), so after one frame each
			// zombie has stepped 0.1 toward it.
			Assert.Equal (49.9f, Vector3.Distance (z.transform.position, truck.position), 3);
		});

		var reached = zombies[0].transform.position;
		// The truck is put 5 units from the spot all the zombies share.
		truck.position = new Vector3 (reached.x, 0, reached.z + 5);
		Engine.Frame ();
		Assert.All (zombies, z => {
			Assert.Equal (z.tag == "zombie" ? "attack1" : "attack2", z.GetComponent<Animation> ().playing);
			Assert.Equal (reached, z.transform.position);
		});
	}

	[Fact]
	public void ADeadZombieScoresOnceASecondLaterAndTheSavedHighScoreIsRaisedOnlyWhenBeaten ()
	{
		// When the saved value is 0, a score of 1 beats it and is saved; a saved 10 is not beaten.
		// HighScore is zeroed so that the expected value must come from the saved one.
		foreach (var (saved, highScore) in new[] { (0, 1), (10, 10) }) {
			PlayerPrefs.SetInt ("HighScore", saved);
			GUIManager.HighScore = 0;
			int score = GUIManager.Score;
			var zombie = Object.Instantiate (generator.zombie, new Vector3 (30, 0, 40), Quaternion.identity);
			Engine.Frame ();
			zombie.GetComponent<ZombieControls> ().Alive = false;
			Engine.Frame ();
			Assert.Equal ("die", zombie.GetComponent<Animation> ().playing);
			Assert.False (zombie.GetComponent<Collider> ().enabled);

			// 48 frames after death nothing has changed, and by 50 frames (1 s) the score has
			// risen and the zombie is gone.
			Frames (48);
			Assert.Equal (score, GUIManager.Score);
			Assert.Contains (zombie, Engine.objects);
			Frames (2);
			Assert.Equal (score + 1, GUIManager.Score);
			Assert.Equal (highScore, GUIManager.HighScore);
			Assert.Equal (highScore, PlayerPrefs.GetInt ("HighScore"));
			Assert.DoesNotContain (zombie, Engine.objects);
		}
	}

	[Fact]
	public void TouchesSteerAndTwoTouchesKeepBothButtonsHeld ()
	{
		Touch (buttons.LeftbtnRect);
		Engine.Frame ();
		Assert.True (touchscreen.isLeft);
		Assert.Equal (-0.5f, AxisCarController.SteerInput);

		// The two touches are tried in both orders.
		foreach (var pair in new[] { new[] { buttons.RacebtnRect, buttons.RightbtnRect }, new[] { buttons.RightbtnRect, buttons.RacebtnRect } }) {
			Touch ();
			Engine.Frame ();
			Assert.False (touchscreen.isLeft || touchscreen.isRight || touchscreen.isRace || touchscreen.isBrake);
			Assert.Equal (0, AxisCarController.SteerInput);
			Touch (pair);
			Engine.Frame ();
			Assert.True (touchscreen.isRace && touchscreen.isRight);
			Assert.Equal (0.5f, AxisCarController.SteerInput);
		}

		// Race tapped and lifted while Right stays down; a second finger off the buttons does not bring Race back.
		Touch (buttons.RightbtnRect);
		Engine.Frame ();
		// The extra finger is at the screen centre, off every button.
		Touch (new Rect (390, 230, 20, 20), buttons.RightbtnRect);
		Engine.Frame ();
		Assert.True (touchscreen.isRight && !touchscreen.isRace);

		// Points on the drawn buttons (GUI y 0.85 of the screen from the top): Brake's left part, Race's left edge, Right's right part.
		foreach (var (x, race, brake, right) in new[] { (0.72f, false, true, false), (0.855f, true, false, false), (0.32f, false, false, true) }) {
			Input.touches = new[] { new Touch { position = new Vector2 (Screen.width * x, Screen.height * 0.15f) } };
			Engine.Frame ();
			Assert.Equal ((race, brake, right), (touchscreen.isRace, touchscreen.isBrake, touchscreen.isRight));
		}
	}

	[Fact]
	public void HeldButtonsDrawActiveAndSetRaceAndBrakeUnlessTheGameIsStopped ()
	{
		Touch (buttons.RacebtnRect, buttons.RightbtnRect);
		Engine.Frame ();
		// Buttons are drawn in the order Race, Brake, Left, Right, with the Active texture for
		// each one held.
		Assert.Equal (new[] { "RacebtnActive", "Brakebtn", "Leftbtn", "RightbtnActive" }, GUI.drawn.Select (t => t.name));
		Assert.Equal ((1f, 0f), (AxisCarController.Race, AxisCarController.Brake));

		Touch ();
		Engine.Frame ();
		Touch (buttons.BrakebtnRect, buttons.LeftbtnRect);
		Engine.Frame ();
		Assert.Equal (new[] { "Racebtn", "BrakebtnActive", "LeftbtnActive", "Rightbtn" }, GUI.drawn.Select (t => t.name));
		Assert.Equal ((0f, 1f), (AxisCarController.Race, AxisCarController.Brake));

		// While stopped, nothing is drawn and Race and Brake keep their last values.
		GUIManager.GameISStopped = true;
		Touch (buttons.RacebtnRect);
		Engine.Frame ();
		Assert.Empty (GUI.drawn);
		Assert.Equal ((0f, 1f), (AxisCarController.Race, AxisCarController.Brake));
	}

	[Fact]
	public void TheTruckDrivesAndTurnsWhileRaceIsHeldAndStandsWhenBrakeIsHeld ()
	{
		Touch (buttons.RacebtnRect, buttons.RightbtnRect);
		Frames (11);
		// 20° is ten turns of 0.5 × 4 = 2°, so one of the eleven frames does not turn.
		Assert.Equal (20f, truck.eulerAngles.y, 3);
		Assert.True (truck.position.x > 0 && truck.position.z > 1.5f);

		Touch (buttons.BrakebtnRect);
		Engine.Frame ();
		Assert.Equal ((0f, 1f), (AxisCarController.Race, AxisCarController.Brake));
		var stopped = truck.position;
		// Brake is 1, so the truck's Update neither turns nor moves it.
		Frames (10);
		Assert.Equal (stopped, truck.position);
	}
}
