// The start: does the engine's part. Builds the scene in code, then runs its frames with touches
// and prints what the scripts do.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>The scene: the truck, the touch buttons, and a zombie prefab handed to a generator.</summary>
	public static touchscreen Build ()
	{
		new GameObject ("Monster Truck").AddComponent<AxisCarController> ();
		var buttons = new GameObject ("Touch Buttons").AddComponent<touchscreen> ();
		// Every public Texture2D field of touchscreen whose name contains "btn" gets a new texture
		// named after that field, so the names printed from GUI.drawn, and checked by the tests,
		// show which button images were drawn.
		foreach (var field in typeof (touchscreen).GetFields ().Where (f => f.Name.Contains ("btn") && f.FieldType == typeof (Texture2D))) {
			field.SetValue (buttons, new Texture2D { name = field.Name });
		}
		// Passing false keeps this prefab out of Engine.objects, so it never updates itself; only
		// the copies made by Object.Instantiate join the scene.
		var zombie = new GameObject ("Zombie", false);
		zombie.AddComponent<ZombieControls> ();
		zombie.AddComponent<Animation> ();
		zombie.AddComponent<Collider> ();
		var generator = new GameObject ("Zombie Generator").AddComponent<ZombieGenerator> ();
		generator.zombie = zombie;
		generator.Position = new[] { new Vector3 (20, 0, 20), new Vector3 (-20, 0, 20), new Vector3 (0, 0, -20) }.Select (point => new Transform { position = point }).ToArray ();
		return buttons;
	}

	static void Main ()
	{
		var buttons = Build ();
		Run ("no touch", 3);
		// Two fingers are held at once, each at the centre of one button.
		Input.touches = new[] { At (buttons.RacebtnRect), At (buttons.RightbtnRect) };
		Run ("Race and Right held", 2);
		Input.touches = new[] { At (buttons.BrakebtnRect) };
		Run ("Brake held", 1);
		Input.touches = new Touch[0];
		// First throws if no object in the scene has a ZombieControls yet.
		Engine.objects.Select (o => o.GetComponent<ZombieControls> ()).First (z => z != null).Alive = false;
		Run ("a zombie's Alive cleared", 1.5f);
	}

	/// <summary>
	/// The centre of the rectangle, for example Rect(10, 20, 100, 50) gives (60, 45).
	/// </summary>
	public static Touch At (Rect button) => new Touch { position = new Vector2 (button.x + button.width / 2, button.y + button.height / 2) };

	static void Run (string step, float seconds)
	{
		// At 0.02 s a frame, 3 seconds is 150 frames; Engine.time keeps counting across calls to
		// Run.
		for (int frame = 1; frame <= seconds / Engine.deltaTime; frame++) {
			Engine.Frame ();
			// Every 25 frames, which is half a second.
			if (frame % 25 == 0) {
				var zombies = Engine.objects.Where (o => o.GetComponent<ZombieControls> () != null).ToList ();
				Console.WriteLine ($"[{Engine.time:F2}s {step}] truck at {GameObject.Find ("Monster Truck").transform.position}; zombies: {zombies.Count (z => z.tag == "zombie")} zombie, {zombies.Count (z => z.tag == "ZombieDifferent")} ZombieDifferent, first plays {zombies.FirstOrDefault ()?.GetComponent<Animation> ().playing}");
				Console.WriteLine ($"  SteerInput {AxisCarController.SteerInput}, Race {AxisCarController.Race}, Brake {AxisCarController.Brake}; drawn: {string.Join (", ", GUI.drawn.Select (t => t.name))}; Score {GUIManager.Score}, HighScore {GUIManager.HighScore}");
			}
		}
	}
}
