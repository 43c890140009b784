/*
 * Awake shrinks the window to the splash size and collects the resolutions that are at least
 * minResWidth by minResHeight, along with the quality names. It then loads the last choices from
 * PlayerPrefs and computes every layout rect once, so OnGUI only draws. Play, from the button or
 * the Enter key, applies quality at once and leaves the resolution to the next Update. The object
 * survives the scene load and is reachable through a static instance field. On quit the choices
 * are saved, and the default screen and quality keys are reset to the splash window size.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Launcher dialog drawn with IMGUI. Update steps through SplashState: Dialog until Play, then
/// Enter applies the chosen resolution, and DoHack/FinishHack run only when RetinaHackRequired
/// returns true. Exit then loads the scene nextSceneIndex, once.
/// </summary>
public class XTSplash : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; a second XTSplash's Awake would overwrite it.
	/// </summary>
	public static XTSplash instance;

	// Banner
	public Texture banner;
	

	// Sizing properties
	public int splashWidth = 490;
	public int splashHeight = 544;
	public int margin = 10;
	/// <summary>
	/// Resolutions narrower or shorter than these are left out of the list; 0 keeps all of them.
	/// </summary>
	public int minResWidth;
	public int minResHeight;
		
		
	// Display texts
	public string resolutionText = "Resolution:";
	public string qualityText = "Quality:";
	public string tick = "✔";
	public string playButtonText = "Play";
	public string windowedText = "Windowed";
	public int nextSceneIndex = 1;
	
	// Styles
	public GUIStyle window;
	public GUIStyle box;
	public GUIStyle title;
	public GUIStyle option;
	public GUIStyle scrollbar;
	public GUIStyle toggle;
	public GUIStyle toggleLabel;
	public GUIStyle button;

	/// <summary>
	/// Update advances at most one state per frame; Loaded has no case, so after the scene load the
	/// object sits idle.
	/// </summary>
	enum SplashState { Dialog, Enter, DoHack, FinishHack, Exit, Loaded };

	private static string PREFS_WIDTH = "xtsplash.width";
	private static string PREFS_HEIGHT = "xtsplash.height";
	private static string PREFS_QUALITY = "xtsplash.quality";
	private static string PREFS_WINDOWED = "xtsplash.windowed";
	/// <summary>
	/// Rewritten on quit so the next launch opens windowed, at the splash size and with the quality
	/// read at startup.
	/// </summary>
	private static string PREFS_DEF_WIDTH = "Screenmanager Resolution Width";
	private static string PREFS_DEF_HEIGHT = "Screenmanager Resolution Height";
	private static string PREFS_DEF_FULLSCREEN = "Screenmanager Is Fullscreen mode";
	private static string PREFS_DEF_QUALITY = "UnityGraphicsQuality";
	private int selectedWidth;
	private int selectedHeight;
	private int selectedQuality;
	private bool windowed;
	/// <summary>
	/// Quality level active when prefs were read; it is written back to the default quality key on
	/// quit.
	/// </summary>
	private int defaultQuality;

	/// <summary>
	/// alpha rises from 0 over fadeDuration seconds after Start; for example, 0.5 s after Start
	/// alpha is 0.5.
	/// </summary>
	private float fadeDuration = 1.0f;
	/// <summary>
	/// False only until the first DrawResolution, which scrolls the list to the selected resolution
	/// once.
	/// </summary>
	private bool scrolled;
	private float alpha = 0.0f;
	private float startTime = 0.0f;

	// GUI data
	private Vector2 resScrollPos = Vector2.zero;
	private Vector2 quaScrollPos = Vector2.zero;


	// GUI rects
	private Rect bannerRect = new Rect(0f, 0f, 0f, 0f);
	private Rect quitRect;
	private Rect playRect;
	private Rect resLabelRect;
	private Rect resBoxRect;
	private Rect resScrollRect;
	private Rect resScrollBarRect;
	private Rect resContentRect;
	private Resolution[] resolutions;
	private Rect resOptionRect;
	private Rect quaLabelRect;
	private Rect quaBoxRect;
	private Rect quaScrollRect;
	private Rect quaScrollBarRect;
	private Rect quaContentRect;
	private string[] qualities;
	private Rect quaOptionRect;
	private Texture2D clearTexture;
	private Texture2D hoverTexture;
	private Rect hideToggleRect;
	private Rect hideLabelRect;
	private Rect windowedToggleRect;
	private Rect windowedLabelRect;

	private SplashState state;

	/// <summary>
	/// SetupGUI must run after the resolution and quality arrays are filled, because the content
	/// heights come from their lengths.
	/// </summary>
	private void Awake()
	{
		// Set drawing parameters according to settings
		Application.targetFrameRate = 60;
		// false requests windowed mode, so the dialog opens at splash size.
		Screen.SetResolution(this.splashWidth, this.splashHeight, false);

		// Show dialog
		this.state = SplashState.Dialog;
		
		// Avoid destruction on scene load
		DontDestroyOnLoad(gameObject);
		
		// Set singleton
		XTSplash.instance = this;

		// Check the available resolutions
		this.resolutions = this.GetCompliantResolutions(this.minResWidth, this.minResHeight);

		// The available qualities
		this.qualities = this.GetQualities();

		// Check for existing prefs
		this.ReadPrefs();
		
		// Setup GUI parameters
		this.SetupGUI();
	}


	private Resolution[] GetCompliantResolutions(int minWidth, int minHeight)
	{
		List<Resolution> compliant = new List<Resolution>();

		foreach (Resolution resolution in Screen.resolutions)
		{
			// Both dimensions must reach the minimum, and entries that differ only in refresh rate
			// each pass, so the same size can appear twice.
			if (resolution.width >= minWidth && resolution.height >= minHeight)
				compliant.Add(resolution);
		}

		return compliant.ToArray();
	}

	private string[] GetQualities()
	{
		return QualitySettings.names;
	}

	private void ReadPrefs()
	{
		// On first run this falls back to the current monitor resolution; a saved size missing
		// from the list leaves no row ticked.
		this.selectedWidth = PlayerPrefs.GetInt(XTSplash.PREFS_WIDTH, Screen.currentResolution.width);
		this.selectedHeight = PlayerPrefs.GetInt(XTSplash.PREFS_HEIGHT, Screen.currentResolution.height);
		this.defaultQuality = QualitySettings.GetQualityLevel();
		this.selectedQuality = PlayerPrefs.GetInt(XTSplash.PREFS_QUALITY, defaultQuality);
		// Stored as 1 or 0; any other stored value reads as fullscreen.
		this.windowed = PlayerPrefs.GetInt(XTSplash.PREFS_WINDOWED, 0) == 1;
	}


	private void SetupGUI()
	{
		this.useGUILayout = false;
	
		this.bannerRect = new Rect(0,0,0,0);
		float bWidth = this.splashWidth - this.margin * 2;
		if(this.banner)
		{
			// Keeps the banner's aspect ratio: a 980x200 texture with splashWidth 490 and margin
			// 10 gives bWidth 470 and a height of 470*200/980 ≈ 95.9.
			float bHeight = bWidth * this.banner.height / this.banner.width;
			this.bannerRect.Set(this.margin, this.margin, bWidth, bHeight);
		}
		

		Vector2 buttonSize = this.button.CalcSize(new GUIContent(this.playButtonText));
		// The Play button is twice the text's natural width and is anchored to the bottom-right
		// corner inside the margin.
		this.playRect = new Rect(this.splashWidth - this.margin - buttonSize.x * 2, this.splashHeight - this.margin - buttonSize.y, buttonSize.x * 2, buttonSize.y);

		// Windowed Toggle
		Vector2 labelSize = this.toggleLabel.CalcSize(new GUIContent(this.windowedText));
		// A square as tall as the Play button, at the left edge, one margin above the button row.
		this.windowedToggleRect = new Rect(this.margin, this.playRect.y - this.margin - this.playRect.height, this.playRect.height, this.playRect.height);
		this.windowedLabelRect = new Rect(this.windowedToggleRect.x + this.windowedToggleRect.width + this.margin / 2, this.windowedToggleRect.y, labelSize.x, this.windowedToggleRect.height);
		
		// Resolution label
		Vector2 resLabelSize = this.title.CalcSize(new GUIContent(this.resolutionText));
		// Without a banner the labels start one margin from the top; otherwise they start one
		// margin below the banner.
		float currentY = this.bannerRect.height > 0.0f ? this.margin * 2.0f + this.bannerRect.height : this.margin;
		this.resLabelRect = new Rect(this.margin, currentY, bWidth / 2.0f - this.margin/2, resLabelSize.y);

		// Resolution box
		currentY = this.resLabelRect.y + this.resLabelRect.height + 5.0f;
		// The box height leaves room below for the toggle row and the button row (two button
		// heights plus 2.5 margins), plus one pixel.
		this.resBoxRect = new Rect(this.margin, currentY, bWidth / 2.0f - this.margin/2, this.splashHeight - currentY - this.playRect.height * 2 - (this.margin * 2.5f) - 1 );
		
		// Resolution scroll bar
		float resScrollWidth = this.scrollbar.fixedWidth;
		this.resScrollBarRect = new Rect(this.resBoxRect.xMax - resScrollWidth - 3.0f, this.resBoxRect.y + 3.0f, resScrollWidth, this.resBoxRect.height - 6.0f);
		// Inset 3 px inside the box; the view width excludes the custom scrollbar and an 8 px gap.
		this.resScrollRect = new Rect(this.resBoxRect.x + 3.0f, this.resBoxRect.y + 3.0f, this.resBoxRect.width - resScrollWidth - 8.0f, this.resScrollBarRect.height);
		
		// List of resolutions
		Vector2 opSize = this.option.CalcSize(new GUIContent("X"));
		// Rows are measured with a single character, and the content holds one row per resolution;
		// for example, 12 resolutions with 20 px rows give 240 px.
		this.resContentRect = new Rect(this.resScrollRect.x, this.resScrollRect.y, this.resScrollRect.width - this.resScrollBarRect.width - 2.0f, opSize.y * this.resolutions.Length);
		// When the rows overflow the view, they take the view width so they stay clear of the
		// scrollbar. Otherwise they span the box minus its insets, and the view is widened to
		// match.
		float resOptWidth = (this.resContentRect.height > this.resScrollRect.height) ? this.resScrollRect.width : this.resBoxRect.width - 6.0f;
		this.resOptionRect = new Rect(this.resScrollRect.x, this.resScrollRect.y, resOptWidth, opSize.y);
		this.resScrollRect.width = resOptWidth;

		
		// Quality label
		Vector2 quaLabelSize = this.title.CalcSize(new GUIContent(this.qualityText));
		this.quaLabelRect = new Rect(this.resLabelRect.xMax + this.margin, this.resLabelRect.y, bWidth / 2.0f - this.margin/2, quaLabelSize.y);

		// Quality box
		this.quaBoxRect = new Rect(this.resBoxRect.xMax + this.margin, this.resBoxRect.y, this.resBoxRect.width, this.resBoxRect.height);
		
		// Quality scroll bar
		this.quaScrollBarRect = new Rect(this.quaBoxRect.xMax - resScrollWidth - 3.0f, this.quaBoxRect.y + 3.0f, resScrollWidth, this.quaBoxRect.height - 6.0f);
		this.quaScrollRect = new Rect(this.quaBoxRect.x + 3.0f, this.quaBoxRect.y + 3.0f, this.quaBoxRect.width - resScrollWidth - 8.0f, this.quaScrollBarRect.height);
		
		// List of qualities
		opSize = this.option.CalcSize(new GUIContent(this.qualities[0]));
		this.quaContentRect = new Rect(this.quaScrollRect.x, this.quaScrollRect.y, this.quaScrollRect.width - this.quaScrollBarRect.width - 2.0f, opSize.y * this.qualities.Length);
		float quaOptWidth = (this.quaContentRect.height > this.quaScrollRect.height) ? this.quaScrollRect.width : this.quaBoxRect.width - 6.0f;
		this.quaOptionRect = new Rect(this.quaScrollRect.x, this.quaScrollRect.y, quaOptWidth, opSize.y);
		this.quaScrollRect.width = quaOptWidth;
	}
	
	void Start()
	{
		this.startTime = Time.time;
	}
	
	private void Update()
	{
		switch (this.state)
		{
		case SplashState.Dialog:
	
			// Quitting runs OnApplicationQuit, which saves the current choices.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}
			else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			{
                this.Play();
			}
			
			// The last step can push alpha slightly past 1; after that it stops changing.
			if (this.alpha < 1.0f)
			{
				float dt = Time.time - this.startTime;
				this.alpha = dt / this.fadeDuration;
			}
			
			break;
		
		case SplashState.Enter:
			
			// windowed is negated because SetResolution takes a fullscreen flag.
			this.SetResolution(this.selectedWidth, this.selectedHeight, !this.windowed);
			this.state = RetinaHackRequired() ? SplashState.DoHack : SplashState.Exit;

			break;
			
		case SplashState.DoHack:
			
			//Tricking MacOSX into believing retina resolution is on
			Screen.fullScreen = false;	
			this.state = SplashState.FinishHack;

			break;
			
		case SplashState.FinishHack:
			
			//Than we pop back into our original resolution. Unity will do *the actual video resolution* switch at this moment.
			Screen.fullScreen = true;
			this.state = SplashState.Exit;

			break;
			
		case SplashState.Exit:
			
			SceneManager.LoadScene(this.nextSceneIndex);
			this.state = SplashState.Loaded;

			break;
			
		default:
			
			break;
		}
	}

	private bool RetinaHackRequired()
	{
		return false;
    }

	private void OnGUI()
	{
		// Input.mousePosition counts y from the bottom of the screen and
		// Event.current.mousePosition from the top, so the two labels show different y values.
		if (Debug.isDebugBuild)
		{
			Rect mRect = new Rect(10,10,200,50);
			GUI.Label(mRect, "" + Input.mousePosition);
			mRect = new Rect(10,50,200,50);
			GUI.Label(mRect, "" + Event.current.mousePosition);
		}


		// In a development build the two labels above draw in every state. Everything below only
		// draws while the dialog is open.
		if (this.state != SplashState.Dialog)
			return;
		
		// Hides the built-in vertical scrollbar inside the scroll views so only the custom
		// GUI.VerticalScrollbar shows. Both skin styles are restored at the end of OnGUI.
		GUIStyle vSbar = GUI.skin.verticalScrollbar;
		GUIStyle vSbarThumb = GUI.skin.verticalScrollbarThumb;
		GUI.skin.verticalScrollbar = GUIStyle.none;
		
		// The tint applies to everything drawn after it in this OnGUI, fading the whole dialog in.
		this.SetGUIAlpha(this.alpha);
		
		this.DrawBanner();
		this.DrawResolution();
		this.DrawQuality();
		this.DrawWindowedToggle();
		this.DrawPlayButton();
		
		GUI.skin.verticalScrollbar = vSbar;
		GUI.skin.verticalScrollbarThumb = vSbarThumb;
	}

	private void SetGUIAlpha(float alpha)
	{
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
	}
	
	private void DrawBanner()
	{
		if (this.banner)
			GUI.DrawTexture(this.bannerRect, this.banner);
	}
	
	private void DrawResolution()
	{
		GUI.Label(this.resLabelRect, this.resolutionText, this.title);
		GUI.Box(this.resBoxRect, string.Empty, this.box);
		this.resScrollPos = GUI.BeginScrollView(this.resScrollRect, this.resScrollPos, this.resContentRect, false, false);
		
		Rect current = this.resOptionRect;

		foreach (Resolution resolution in this.resolutions)
		{
			// GUI.Toggle returns true for a row that is ticked or was just clicked, so a click
			// reassigns the selection and an already ticked row keeps it.
			bool isOn = (this.selectedWidth == resolution.width && this.selectedHeight == resolution.height);
			string label = resolution.width + " x " + resolution.height;
			
			if (GUI.Toggle(current, isOn, label, this.option))
			{
				this.selectedWidth = resolution.width;
				this.selectedHeight = resolution.height;
			}
			
			// Only on the first draw, the selected row is scrolled to the top; for example, the
			// fourth row with 20 px rows gives an offset of 60.
			if (!this.scrolled && isOn)
			{
				this.resScrollPos.y = current.y - this.resOptionRect.y;
			}
			
			current.y += current.height;
		}
		
		GUI.EndScrollView();
		// Swapped after the view closes so the external scrollbar below draws with the custom
		// thumb style.
		GUI.skin.verticalScrollbarThumb = this.scrollbar;
		
		if (this.resScrollRect.height < this.resContentRect.height)
		{
			// Drawn only when the rows overflow. Its value is written back into the scroll
			// position so it stays in step with wheel scrolling inside the view.
			this.resScrollPos.y = GUI.VerticalScrollbar(this.resScrollBarRect, this.resScrollPos.y, this.resScrollRect.height, 0.0f, this.resContentRect.height);
		}
		
		this.scrolled = true;
	}
	
	private void DrawQuality()
	{
		GUI.Label(this.quaLabelRect, this.qualityText, this.title);
		GUI.Box(this.quaBoxRect, string.Empty, this.box);
		this.quaScrollPos = GUI.BeginScrollView(this.quaScrollRect, this.quaScrollPos, this.quaContentRect, false, false);
		
		Rect current = this.quaOptionRect;

		for (int i = 0; i < this.qualities.Length; i++)
		{
			string label = this.qualities[i];
			// The row index is the quality level later passed to SetQualityLevel.
			bool isOn = this.selectedQuality == i;
		
			if (GUI.Toggle(current, isOn, label, this.option))
			{
				this.selectedQuality = i;
			}
			
			current.y += current.height;
		}

		GUI.EndScrollView();
		GUI.skin.verticalScrollbarThumb = this.scrollbar;
		
		if (this.quaScrollRect.height < this.quaContentRect.height)
		{
			this.quaScrollPos.y = GUI.VerticalScrollbar(this.quaScrollBarRect, this.quaScrollPos.y, this.quaScrollRect.height, 0.0f, this.quaContentRect.height);
		}
	}
	
	private void DrawWindowedToggle()
	{
		GUI.Box(this.windowedToggleRect, string.Empty, this.box);
		Rect toggleRect = this.windowedToggleRect;
		toggleRect.Set(toggleRect.x + 3.0f, toggleRect.y + 3.0f, toggleRect.width - 6.0f, toggleRect.height - 6.0f);

		// Clicking either the label or the box flips windowed.
		if(GUI.Button(this.windowedLabelRect, this.windowedText, this.toggleLabel))
		{
			this.windowed = !this.windowed;
		}
		
		if (GUI.Button(toggleRect, this.windowed ? this.tick : string.Empty, this.toggle))
		{
			this.windowed = !this.windowed;
		}
	}
	
	private void DrawPlayButton()
	{
		GUI.Box(this.playRect, string.Empty, this.box);
		Rect buttonRect = this.playRect;
		buttonRect.Set(buttonRect.x + 3.0f, buttonRect.y + 3.0f, buttonRect.width - 6.0f, buttonRect.height - 6.0f);
		
		if(GUI.Button(buttonRect, this.playButtonText, this.button))
		{
			this.Play();
		}
	}
	
	private void Play()
	{
		this.state = SplashState.Enter;
		// Quality applies right away; the resolution waits for the Enter state on the next Update.
		this.SetQuality(this.selectedQuality);
	}

	private void SetResolution(int width, int height, bool fullscreen)
	{
		Screen.SetResolution(width, height, fullscreen);
	}
	
	private void SetQuality(int qualityIndex)
	{
		// true also applies expensive settings such as anti-aliasing immediately.
		QualitySettings.SetQualityLevel(qualityIndex, true);
	}
	
	void OnApplicationQuit()
	{
		// Writing 0 here makes the next launch start windowed at the splash size.
		PlayerPrefs.SetInt(PREFS_DEF_FULLSCREEN, 0);
		PlayerPrefs.SetInt(PREFS_DEF_WIDTH, this.splashWidth);
		PlayerPrefs.SetInt(PREFS_DEF_HEIGHT, this.splashHeight);
		PlayerPrefs.SetInt(PREFS_DEF_QUALITY, this.defaultQuality);

		this.SavePrefs();
	}

	private void SavePrefs()
	{
		PlayerPrefs.SetInt(XTSplash.PREFS_WIDTH, this.selectedWidth);
		PlayerPrefs.SetInt(XTSplash.PREFS_HEIGHT, this.selectedHeight);
		PlayerPrefs.SetInt(XTSplash.PREFS_QUALITY, this.selectedQuality);
		PlayerPrefs.SetInt(XTSplash.PREFS_WINDOWED, this.windowed ? 1 : 0);

		// Flushes the prefs to disk now.
		PlayerPrefs.Save();
	}
}
