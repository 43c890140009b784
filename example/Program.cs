// Plays Unity's part for the splash scene: builds the scene's objects, sends Awake and Start, then
// runs one frame for each line of standard input ("click X Y" in window coordinates, y down,
// "key NAME" with a KeyCode name, or an empty line), and OnApplicationQuit at the end.
using System;
using System.Diagnostics;
using System.Globalization;
using UnityEngine;

SplashScene scene = new SplashScene();
Stopwatch clock = Stopwatch.StartNew();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
	scene.Frame((float)clock.Elapsed.TotalSeconds, line);
scene.splashObject.SendMessage("OnApplicationQuit");

public class SplashScene
{
	public GameObject splashObject = new GameObject("Splash");
	public XTLocalize localize;
	public XTSplash splash;
	private Vector2 mouse;

	public SplashScene()
	{
		// The localizer is added first, so that it sets the button's text before the splash lays out.
		this.localize = this.splashObject.AddComponent<XTLocalize>();
		this.splash = this.splashObject.AddComponent<XTSplash>();
		this.localize.targetComponent = this.splash;
		this.localize.targetField = "playButtonText";
		this.localize.english = "Play";
		this.localize.spanish = "Jugar";
		this.localize.french = "Jouer";
		this.localize.german = "Spielen";
		this.localize.italian = "Gioca";

		// The banner's art is missing: a blank texture of its size stands in.
		this.splash.banner = new Texture2D(980, 200);
		this.splash.minResWidth = 800;
		this.splash.minResHeight = 600;
		this.splash.window = new GUIStyle();
		this.splash.box = new GUIStyle();
		this.splash.title = new GUIStyle();
		this.splash.option = new GUIStyle();
		this.splash.scrollbar = new GUIStyle { fixedWidth = 12f };
		this.splash.toggle = new GUIStyle();
		this.splash.toggleLabel = new GUIStyle();
		this.splash.button = new GUIStyle();

		Time.time = 0f;
		this.splashObject.SendMessage("Awake");
		this.splashObject.SendMessage("Start");
	}

	// A frame: Update, then OnGUI for the click if there is one, then OnGUI to repaint.
	public void Frame(float time, string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Time.time = time;
		Input.keyDown = null;
		if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
			Input.keyDown = key;
		this.splashObject.SendMessage("Update");

		if (words.Length == 3 && words[0] == "click")
		{
			this.mouse = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
			Event.current = new Event { isMouse = true, mousePosition = this.mouse };
			this.splashObject.SendMessage("OnGUI");
		}
		Event.current = new Event { mousePosition = this.mouse };
		this.splashObject.SendMessage("OnGUI");
	}
}
