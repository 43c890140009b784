using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share Unity's static state, run one after another.
public class SplashTests
{
	private StringWriter output = new StringWriter();

	public SplashTests()
	{
		Console.SetOut(this.output);
		// GetTempFileName creates an empty file, and setting the path drops the cached values, so
		// each test starts with no saved prefs.
		PlayerPrefs.path = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
	}

	// Runs one frame of the example's host and returns what it drew.
	private string Frame(SplashScene scene, string line, float time = 1f)
	{
		this.output.GetStringBuilder().Clear();
		scene.Frame(time, line);
		return this.output.ToString();
	}

	private static string[] Ticked(string frame)
	{
		// Only GUI.Toggle adds " ticked" after the quoted text, so this returns the labels of the
		// ticked rows in drawing order: the resolution first, then the quality.
		return Regex.Matches(frame, "\"([^\"]*)\" ticked").Select(match => match.Groups[1].Value).ToArray();
	}

	[Fact]
	public void AwakeOpensTheDialogWithTheDesktopResolutionAndTheCurrentQualityTicked()
	{
		string quality = QualitySettings.names[QualitySettings.GetQualityLevel()];
		SplashScene scene = new SplashScene();
		Assert.Contains("Screen.SetResolution 490 x 544 windowed\n", this.output.ToString());
		Assert.Equal(60, Application.targetFrameRate);

		string frame = this.Frame(scene, "");
		// The banner keeps its aspect when scaled to a width of 470: 200 × 470 / 980 ≈ 95.9.
		Assert.Contains("DrawTexture \"980 x 200\" (10, 10, 470, 95.9)", frame);
		Assert.Contains("Label \"Resolution:\" (10, 115.9, 230, 24)", frame);
		Assert.Contains("Label \"Quality:\" (250, 115.9, 230, 24)", frame);
		Assert.Equal(new[] { "1920 x 1080", quality }, Ticked(frame));
		Assert.DoesNotContain("720 x 576", frame);
		Assert.Contains("Button \"Windowed\" (39, 476, 64, 24)", frame);
		Assert.Contains("Button \"\" (13, 479, 18, 18)", frame);
		Assert.Contains("Button \"Play\" (419, 513, 58, 18)", frame);
	}

	[Fact]
	public void TheDialogFadesInLinearlyFromStartUnclamped()
	{
		SplashScene scene = new SplashScene();
		// Alpha equals the frame's time, which is seconds since Start at 0: 0.5 gives 0.5, and
		// 1.25 goes past 1 with no clamp.
		Assert.Contains("DrawTexture \"980 x 200\" (10, 10, 470, 95.9) alpha 0.5\n", this.Frame(scene, "", 0.5f));
		Assert.Contains("Button \"Play\" (419, 513, 58, 18) alpha 1.25\n", this.Frame(scene, "", 1.25f));
	}

	[Fact]
	public void ClicksChooseAResolutionAQualityAndWindowed()
	{
		SplashScene scene = new SplashScene();
		this.Frame(scene, "");
		this.Frame(scene, "click 20 190");
		this.Frame(scene, "click 260 180");
		string frame = this.Frame(scene, "click 50 480");
		Assert.Equal(new[] { "1152 x 864", "Low" }, Ticked(frame));
		Assert.Contains("Button \"✔\" (13, 479, 18, 18)", frame);
		Assert.Contains("Button \"\" (13, 479, 18, 18)", this.Frame(scene, "click 20 485"));
	}

	[Theory]
	[InlineData("click 440 520")]
	[InlineData("key Return")]
	[InlineData("key KeypadEnter")]
	public void PlayAppliesTheQualityThenTheResolutionThenLoadsTheNextSceneOnce(string play)
	{
		SplashScene scene = new SplashScene();
		this.Frame(scene, "");
		this.Frame(scene, "click 20 190");
		this.Frame(scene, "click 260 180");
		// The Play frame applies only the quality and draws no buttons. The resolution follows one
		// frame later, and the scene load comes after that.
		string frame = this.Frame(scene, play);
		Assert.Contains("QualitySettings.SetQualityLevel 1 (Low)\n", frame);
		Assert.DoesNotContain("Screen.SetResolution", frame);
		Assert.DoesNotContain("Button", frame);

		frame = this.Frame(scene, "");
		Assert.Contains("Screen.SetResolution 1152 x 864 fullscreen\n", frame);
		frame = this.Frame(scene, "") + this.Frame(scene, "") + this.Frame(scene, "");
		Assert.Single(Regex.Matches(frame, "SceneManager.LoadScene 1\n"));
		Assert.DoesNotContain("Label", frame);

		scene.splashObject.SendMessage("OnApplicationQuit");
		// Assigning the same path empties the cache, so GetInt reads back what OnApplicationQuit
		// saved.
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal(1152, PlayerPrefs.GetInt("xtsplash.width", 0));
	}

	[Fact]
	public void EscapeQuits()
	{
		// quitRequested is static and nothing else resets it, so it is cleared here to keep the
		// assertion meaningful.
		Application.quitRequested = false;
		this.Frame(new SplashScene(), "key Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void QuittingSavesTheChoiceAndTheNextLaunchTicksIt()
	{
		int quality = QualitySettings.GetQualityLevel();
		SplashScene scene = new SplashScene();
		this.Frame(scene, "");
		this.Frame(scene, "click 20 190");
		this.Frame(scene, "click 260 180");
		this.Frame(scene, "click 50 480");
		scene.splashObject.SendMessage("OnApplicationQuit");

		// A second launch reads the file anew.
		PlayerPrefs.path = PlayerPrefs.path;
		string[] keys = { "xtsplash.width", "xtsplash.height", "xtsplash.quality", "xtsplash.windowed", "Screenmanager Resolution Width", "Screenmanager Resolution Height", "Screenmanager Is Fullscreen mode", "UnityGraphicsQuality" };
		Assert.Equal(new[] { 1152, 864, 1, 1, 490, 544, 0, quality }, keys.Select(key => PlayerPrefs.GetInt(key, -1)));
		string frame = this.Frame(new SplashScene(), "");
		Assert.Equal(new[] { "1152 x 864", "Low" }, Ticked(frame));
		Assert.Contains("Button \"✔\"", frame);
	}

	[Fact]
	public void TheButtonIsLocalizedForTheSystemLanguage()
	{
		Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
		SplashScene scene = new SplashScene();
		// "Jugar" widens the button to the left: its right edge stays at 477, the same as for
		// "Play".
		Assert.Contains("Button \"Jugar\" (403, 513, 74, 18)", this.Frame(scene, ""));
		Assert.False(scene.localize.enabled);
	}

	[Fact]
	public void AnOverflowingListHasAScrollbarAndItsTickedRowIsScrolledIntoViewOnce()
	{
		SplashScene scene = new SplashScene();
		string frame = this.Frame(scene, "");
		// The ticked last row scrolls as far as the list goes: 14 rows of 24 in a view of 319.1.
		Assert.Equal("VerticalScrollbar \"16.9\" (225, 147.9, 12, 319.1)", Assert.Single(Regex.Matches(frame, "VerticalScrollbar.*\\)")).Value);

		// A click at the bar's top scrolls back up, and later frames keep the user's scrolling.
		this.Frame(scene, "click 230 148");
		frame = this.Frame(scene, "");
		Assert.Contains("Toggle \"800 x 600\" (13, 147.8, 210, 24)", frame);
		Assert.Contains("VerticalScrollbar \"0.1\"", frame);
	}

	[Fact]
	public void ASavedResolutionOutsideTheListTicksNoRow()
	{
		// These go into the fresh temp-file prefs before Awake reads them; 640 x 480 is not among
		// the drawn rows, so only the quality row comes back ticked.
		PlayerPrefs.SetInt("xtsplash.width", 640);
		PlayerPrefs.SetInt("xtsplash.height", 480);
		string frame = this.Frame(new SplashScene(), "");
		Assert.Equal(new[] { QualitySettings.names[QualitySettings.GetQualityLevel()] }, Ticked(frame));
	}

	[Fact]
	public void LocalizeSetsTheFieldOnlyForAListedLanguageWithATextWhenEnabled()
	{
		XTSplash target = new GameObject("Target").AddComponent<XTSplash>();
		// Each call resets the target's text and builds a new localizer that uses testLanguage
		// because forceTest is set. Awake goes only to the localizer's own object, and the
		// localizer must end disabled every time.
		string Localize(SystemLanguage language, string german, bool enabled, string field = "playButtonText")
		{
			target.playButtonText = "Play";
			XTLocalize localize = new GameObject("Localizer").AddComponent<XTLocalize>();
			localize.targetComponent = target;
			localize.targetField = field;
			localize.forceTest = true;
			localize.testLanguage = language;
			localize.german = german;
			localize.enabled = enabled;
			localize.gameObject.SendMessage("Awake");
			Assert.False(localize.enabled);
			return target.playButtonText;
		}

		Assert.Equal("Spielen", Localize(SystemLanguage.German, "Spielen", true));
		Assert.Equal("Play", Localize(SystemLanguage.German, "", true));
		Assert.Equal("Play", Localize(SystemLanguage.Unknown, "Spielen", true));
		Assert.Equal("Play", Localize(SystemLanguage.German, "Spielen", false));
		// SendMessage invokes with DoNotWrapExceptions, so Awake's exception reaches the test
		// as-is rather than wrapped in a TargetInvocationException.
		Assert.Throws<NullReferenceException>(() => Localize(SystemLanguage.German, "Spielen", true, "missing"));
	}
}
