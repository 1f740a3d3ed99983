// Stands in for the Unity player's host side: starts the game on a platform, runs frames and
// turns typed commands into taps, joystick moves, keys, drags, clicks and GUI presses, and
// prints what is on screen.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Host
{
	/// <summary>The Player waits 0.02 s a frame, as the Unity player does; tests do not.</summary>
	public static bool realTime;
	/// <summary>
	/// The joystick the host holds down, or null; while set, Frame resends it as On_JoystickMove
	/// every frame.
	/// </summary>
	static MovingJoystick stick;
	/// <summary>
	/// Frames left before a drag is let go; drag sets it to 1, so exactly one Step sees the drag
	/// and the Frame after it clears it.
	/// </summary>
	static int dragFrames;

	public static void Start(RuntimePlatform platform, string scene)
	{
		// Engine.Reset clears the scene list and every object, so it must run before the scenes
		// are registered and loaded.
		Engine.Reset();
		PlayGameServices.ResetForHost();
		HZIncentivizedAd.ResetForHost();
		KTInApp.ResetForHost();
		stick = null;
		Application.platform = platform;
		Scenes.Register();
		// With no scene named, the first registered scene loads, which is FirstScene by the order
		// in Scenes.
		Engine.LoadNow(scene ?? Engine.scenes[0].Key);
	}

	/// <summary>Runs one frame with the host's input for it.</summary>
	public static void Frame()
	{
		// Sent before Step, so scripts handle the move in the same frame as their Update.
		if (stick != null) ToGameController("On_JoystickMove", stick);
		Engine.Step();
		// Cleared after Step, so a key from the key command counts as pressed for one frame only.
		Input.keysDown.Clear();
		if (dragFrames > 0 && --dragFrames == 0) { Input.mouseHeld = false; Input.mouseX = 0; Input.touches.Clear(); }
		if (realTime) Thread.Sleep(20);
	}

	static void ToGameController(string message, object arg)
	{
		GameController gc = GameController.SharedController();
		if (gc) gc.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static GameObject Named(string name)
	{
		return GameObject.Find(name);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command, then one frame passes.</summary>
	public static void Run(string line)
	{
		// Splits only once, so names with spaces survive for tap, where, load, gui and button; a
		// blank line returns without passing a frame.
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		string rest = w.Length > 1 ? w[1] : "";
		string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait":
				// Seconds become 0.02 s frames, one fewer here because Run ends with a Frame: wait
				// 1 gives 50 frames, 49 in this loop and one at the end.
				int frames = (int)Math.Round(Number(rest) / 0.02f);
				for (int i = 0; i < frames - 1; i++) Frame();
				break;
			case "tap":
				GameObject tapped = Named(rest);
				if (tapped) tapped.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				else Console.WriteLine(rest + " not found");
				break;
			case "send":
				GameObject target = Named(args[0]);
				if (!target) { Console.WriteLine(args[0] + " not found"); break; }
				// Public methods only, as an inspector-wired event calls: private purchase results stay out of reach.
				if (!target.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethods().Any(m => m.Name == args[1])))
				{
					Console.WriteLine(args[1] + " is not a public method of " + args[0]);
					break;
				}
				object value = null;
				// Every word after the method name goes back together as one string argument; with
				// none, the message carries null.
				if (args.Length > 2) value = string.Join(" ", args.Skip(2).ToArray());
				target.SendMessage(args[1], value, SendMessageOptions.DontRequireReceiver);
				break;
			case "stick":
				Vector2 axis = new Vector2(Number(args[0]), Number(args[1]));
				// A zero axis lets go: the end and touch-up messages carry the last held stick,
				// and a zero while nothing is held does nothing.
				if (axis.x == 0 && axis.y == 0)
				{
					if (stick == null) break;
					MovingJoystick last = stick;
					stick = null;
					ToGameController("On_JoystickMoveEnd", last);
					ToGameController("On_JoystickTouchUp", last);
				}
				else
				{
					// Only the first non-zero axis sends touch start and move start; later ones
					// just replace the stick that Frame resends.
					bool starting = stick == null;
					stick = new MovingJoystick { joystickAxis = axis, joystickValue = axis };
					if (starting)
					{
						ToGameController("On_JoystickTouchStart", stick);
						ToGameController("On_JoystickMoveStart", stick);
					}
				}
				break;
			case "button":
				ToGameController("On_ButtonDown", rest);
				break;
			case "key":
				Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				break;
			case "drag":
				float dx = Number(rest);
				// Touch platforms get one moved touch with the delta on x; others get a held mouse
				// at a tenth of it, so drag 50 sets mouseX to 5.
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, 0) });
				else { Input.mouseHeld = true; Input.mouseX = dx * 0.1f; }
				dragFrames = 1;
				break;
			case "click":
				Input.mousePosition = new Vector3(Number(args[0]), Number(args[1]), 0);
				Camera cam = Camera.main;
				RaycastHit hit;
				// The first collider hit within 10000 units gets OnMouseDown; without a main
				// camera nothing happens.
				if (cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 10000f))
					hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				break;
			case "gui":
				GUI.press = rest;
				break;
			case "alert":
				KTAlertView.sharedInstance.Answer(int.Parse(rest));
				break;
			case "show":
				Show();
				break;
			case "where":
				// An inactive object of that name is reported only when no active one exists.
				GameObject found = Engine.AllObjects.FirstOrDefault(g => g.name == rest && g.activeInHierarchy) ?? Engine.AllObjects.FirstOrDefault(g => g.name == rest);
				Console.WriteLine(found == null ? rest + " not found" : rest + " at " + found.transform.position + (found.activeInHierarchy ? " active" : " inactive"));
				break;
			case "load":
				Application.LoadLevel(rest);
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
		Frame();
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		// Output is grouped by kind; disabled labels and sprites are skipped, but every slider is
		// printed.
		var live = Engine.AllObjects.Where(g => g.activeInHierarchy).ToList();
		foreach (GameObject g in live)
			foreach (UILabel l in g.GetComponents<UILabel>()) if (l.enabled) Console.WriteLine("label " + Engine.PathOf(g) + ": " + l.text.Replace("\n", "\\n"));
		foreach (GameObject g in live)
			foreach (UISprite s in g.GetComponents<UISprite>()) if (s.enabled) Console.WriteLine("sprite " + Engine.PathOf(g) + ": " + s.spriteName);
		foreach (GameObject g in live)
			foreach (UISlider s in g.GetComponents<UISlider>()) Console.WriteLine("slider " + Engine.PathOf(g) + ": " + s.value.ToString(CultureInfo.InvariantCulture));
		foreach (string d in GUI.drawn) Console.WriteLine("gui " + d.Replace("\n", "\\n"));
	}
}
