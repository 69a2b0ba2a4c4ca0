// The console example: it plays the engine's part (scene, frame loop, input, physics) on the
// stand-in of stubs/, so that the real scripts of src/ run here.
using Array = System.Array;
using Console = System.Console;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game from a console: it builds a scene of a camera, a cup and five dice, turns each
/// typed command into a touch, a shake, a GUI click or a wait, and prints a text screen. The
/// constructor reads settings and player names from the arguments into Game, adds the components
/// with hooks that record each played clip, then settles. Run sets one input, runs one Frame so the
/// scripts see it, resets the acceleration, and then runs frames until no coroutine waits. Screen
/// also records the button rectangles that a later click N addresses, so a click refers to the
/// screen printed last.
/// </summary>
public class Example
{
	private const string usage = "commands: tap cup | tap N (die 1-5) | click N (button) | shake | wait S (seconds)";
	/// <summary>
	/// One frame is 1/60 second of Time.time, so wait 1 runs about 60 frames.
	/// </summary>
	private const float step = 1.0f / 60.0f;
	public Becher cup;
	public Dice0[] dices = new Dice0[5];
	/// <summary>
	/// Clip and sound names played since the last Screen; Screen prints this list and then empties
	/// it.
	/// </summary>
	private List<string> played = new List<string>();
	/// <summary>
	/// Objects that were already sent Start, so each object gets Start once, in the first frame
	/// that finds it in the scene.
	/// </summary>
	private HashSet<GameObject> started = new HashSet<GameObject>();
	/// <summary>
	/// Button rectangles from the last Screen in draw order; click N takes entry N-1.
	/// </summary>
	private List<Rect> buttons = new List<Rect>();
	/// <summary>
	/// Set by each Frame: true while any coroutine still waits, which keeps Settle running frames.
	/// </summary>
	private bool waiting;
	
	public static void Main(string[] args)
	{
		Example example = new Example(args);
		Console.WriteLine(example.Screen());
		// Each input line is echoed before its screen; the loop ends when ReadLine returns null at
		// the end of input.
		for(string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			Console.WriteLine("> " + line);
			Console.WriteLine(example.Run(line.Trim()));
		}
	}
	
	public Example(string[] args)
	{
		Game.classicMode = args.Contains("--classic");
		Game.lockAllowed = !args.Contains("--no-lock");
		Game.hideAllowed = !args.Contains("--no-hide");
		Game.cameraZoom = !args.Contains("--no-zoom");
		Game.rollOnShake = !args.Contains("--no-shake");
		// The word after --seed is parsed as the seed, so runs with the same seed give the same
		// throws.
		int seed = Array.IndexOf(args, "--seed");
		if(seed >= 0) Random.InitState(int.Parse(args[seed + 1]));
		// Every word that is neither a flag nor the seed's value is a player name; for example,
		// {"--seed", "1", "Ann"} gives just Ann.
		Game.playerNames = args.Where((word, i) => !word.StartsWith("--") && (i == 0 || args[i - 1] != "--seed")).ToList();
		if(Game.playerNames.Count == 0) Game.playerNames.Add("Player 1");
		
		// Drops the objects and coroutines of an earlier Example in the same process, so
		// FindObjectsOfType finds only this scene.
		Object.ClearScene();
		GameObject cameraObject = new GameObject("Main Camera");
		// WorldToScreenPoint subtracts this position, so the cup at (400, 800) is tapped at screen
		// point (400, 800).
		cameraObject.transform.position = new Vector3(0, 0, -50);
		cameraObject.AddComponent<Camera>();
		Animation zoom = cameraObject.AddComponent<Animation>();
		zoom.AddClip("CamZoomIn");
		// A clip counts as backwards when its state's speed was set negative before Play.
		zoom.onPlay = clip => played.Add(clip + (zoom[clip].speed < 0 ? " (backwards)" : string.Empty));
		cameraObject.AddComponent<PlayerThrowsOverlay>();
		
		GameObject cupObject = new GameObject("Becher");
		cupObject.transform.position = new Vector3(400, 800, 0);
		cupObject.AddComponent<Collider>().size = new Vector3(200, 200, 60);
		cupObject.AddComponent<AudioSource>().onPlayOneShot = clip => played.Add(clip.name);
		Animation throwing = cupObject.AddComponent<Animation>();
		throwing.AddClip("throwNew2");
		// Throw runs inside Play, so the dice are already turned when the caller's next line runs.
		throwing.onPlay = clip => { played.Add(clip); Throw(); };
		cup = cupObject.AddComponent<Becher>();
		cup.audioTakeDices = new AudioClip { name = "takeDices" };
		cup.audioRollDices1 = new AudioClip { name = "rollDices1" };
		cup.audioRollDices2 = new AudioClip { name = "rollDices2" };
		
		for(int i = 0; i < dices.Length; i++)
		{
			GameObject diceObject = new GameObject("Dice" + (i + 1));
			// Dice sit at x 100, 250, ..., 700; they are 150 apart with 100-wide boxes, so a tap
			// on one die never hits another.
			diceObject.transform.position = new Vector3(100 + 150 * i, 300, 0);
			diceObject.AddComponent<Collider>().size = new Vector3(100, 100, 60);
			diceObject.AddComponent<Rigidbody>();
			// Screen and Game find the die's body by the child name Wuerfel to read and set its
			// colour and visibility.
			GameObject cube = new GameObject("Wuerfel");
			cube.AddComponent<Renderer>();
			cube.transform.parent = diceObject.transform;
			dices[i] = diceObject.AddComponent<Dice0>();
		}
		// Runs the first frames, so Start and any start-up coroutine finish before the first
		// screen.
		Settle();
	}
	
	// Turns a die so that the face lies up: the axis that gives the face (see Dice0.DiceFace)
	// points up, the other two lie flat.
	public static void Turn(Dice0 dice, int face)
	{
		Vector3[] axes = {new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(-1, 0, 0), new Vector3(0, -1, 0), new Vector3(0, 0, -1)};
		// Row face-1 picks the axes for right, up and forward; for example, face 2 gives right +y,
		// up -x and forward +z, so the right axis points up.
		int[,] turns = {{0, 1, 2}, {1, 3, 2}, {0, 5, 1}, {0, 2, 4}, {4, 0, 2}, {0, 4, 5}};
		dice.transform.right = axes[turns[face - 1, 0]];
		dice.transform.up = axes[turns[face - 1, 1]];
		dice.transform.forward = axes[turns[face - 1, 2]];
	}
	
	// The clip "throwNew2": the physics roll every die that is free to turn, and the clip's events
	// play a roll sound and, at its end, zoom in and give the cup back its touch.
	private void Throw()
	{
		foreach(Dice0 dice in dices)
		{
			// A die with frozen rotation keeps its face; any other die gets 1 + (int)(value * 6),
			// so 0.5 gives 4.
			if(!dice.rigidbody.freezeRotation) Turn(dice, 1 + (int)(Random.value * 6));
		}
		cup.PlayRandomRollSound();
		// The coroutine is registered on the cup, so Settle keeps running frames through its wait.
		cup.StartCoroutine(ClipEnd());
	}
	
	private IEnumerator ClipEnd()
	{
		yield return new WaitForSeconds(1.0f);
		cup.StartCoroutine(cup.ZoomIn());
		cup.EnableTouch();
	}
	
	/// <summary>
	/// One engine frame: it advances time, sends Start to new objects and then Update to all of
	/// them, resumes coroutines and redraws the GUI, then drops the touches and the click so each
	/// is seen in one frame only.
	/// </summary>
	public void Frame()
	{
		Time.time += step;
		// The list is taken once, so an object created during this frame gets Start in the next
		// frame.
		GameObject[] objects = Object.FindObjectsOfType<GameObject>();
		foreach(GameObject gameObject in objects)
		{
			if(started.Add(gameObject)) gameObject.SendMessage("Start");
		}
		foreach(GameObject gameObject in objects) gameObject.SendMessage("Update");
		waiting = MonoBehaviour.ResumeCoroutines();
		// Only this frame's OnGUI calls stay in drawn, and Screen reads them.
		GUI.drawn.Clear();
		foreach(GameObject gameObject in objects) gameObject.SendMessage("OnGUI");
		Input.touches = new Touch[0];
		GUI.click = null;
	}
	
	// Runs frames until nothing that was set going is still waiting.
	private void Settle()
	{
		// The do-while runs at least one frame even when nothing waits.
		do Frame(); while(waiting);
	}
	
	private void Tap(Component target)
	{
		// The target's centre, which lies inside its collider box.
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Input.touches = new Touch[] {new Touch {phase = TouchPhase.Began, position = new Vector2(point.x, point.y)}};
	}
	
	// Carries out one typed command and gives the screen after it, or the usage.
	public string Run(string command)
	{
		// The appended space makes words[1] exist even for one-word commands: "shake " splits into
		// "shake" and "".
		string[] words = (command + " ").Split(' ');
		int n;
		float seconds;
		bool number = int.TryParse(words[1], out n);
		if(command == "tap cup") Tap(cup);
		else if(words[0] == "tap" && number && n >= 1 && n <= dices.Length) Tap(dices[n - 1]);
		else if(words[0] == "click" && number && n >= 1 && n <= buttons.Count)
		{
			Rect button = buttons[n - 1];
			// Clicks the rectangle's middle; in the next Frame's OnGUI, the first button drawn
			// that contains this point returns true.
			GUI.click = new Vector2(button.x + button.width / 2, button.y + button.height / 2);
		}
		else if(command == "shake") Input.acceleration = new Vector3(3, 0, -1);
		else if(words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			// Runs whole frames until Time.time reaches the end, so wait 0.5 runs about 30 frames.
			for(float end = Time.time + seconds; Time.time < end;) Frame();
		}
		else return usage;
		Frame();
		// The acceleration returns to rest after that frame, so a shake lasts exactly one frame.
		Input.acceleration = new Vector3(0, 0, -1);
		Settle();
		return Screen();
	}
	
	public string Screen()
	{
		StringBuilder text = new StringBuilder("dice: " + string.Join(", ", dices.Select(dice =>
		{
			Renderer cube = dice.transform.Find("Wuerfel").renderer;
			// Each die is shown as its face, with " red" when its body's colour equals red and "
			// hidden" when its renderer is off, for example "4 red".
			return dice.DiceFace() + (cube.material.color.Equals(Color.red) ? " red" : string.Empty) + (cube.enabled ? string.Empty : " hidden");
		})));
		text.Append("\ncamera: " + (Game.cameraZoomedIn ? "zoomed in" : "zoomed out"));
		text.Append("\nplayed: " + string.Join(", ", played));
		played.Clear();
		// Only buttons are numbered; labels are printed and boxes are skipped, so "button 2" is
		// the second button drawn whatever lies between.
		buttons.Clear();
		foreach(var drawn in GUI.drawn)
		{
			if(drawn.kind == "label") text.Append("\nlabel: " + drawn.text);
			if(drawn.kind != "button") continue;
			buttons.Add(drawn.position);
			text.Append("\nbutton " + buttons.Count + ": " + drawn.text);
		}
		return text.ToString();
	}
}
