// A stand-in for Unity's Application, Debug, Screen, QualitySettings, PlayerPrefs, Input, Time and Event:
// only the members that src/ calls, and what the host sets (the frame's key, event and time, the
// monitor's modes, the prefs file) or reads (whether Quit was called).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate;
		public static bool quitRequested;

		// Taken from the machine's locale: es_ES.UTF-8 gives Spanish.
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch ((Environment.GetEnvironmentVariable("LANG") ?? "").Split('_', '.')[0])
				{
				case "en": return SystemLanguage.English;
				case "es": return SystemLanguage.Spanish;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "it": return SystemLanguage.Italian;
				default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void Quit()
		{
			Application.quitRequested = true;
		}
	}

	// A release player, not a development build.
	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}
	}

	// A plain monitor whose desktop runs at 1920 x 1080.
	public static class Screen
	{
		public static Resolution[] resolutions = new int[,] { { 640, 480 }, { 720, 480 }, { 720, 576 }, { 800, 600 }, { 1024, 768 }, { 1152, 864 }, { 1280, 720 }, { 1280, 768 }, { 1280, 800 }, { 1280, 960 }, { 1280, 1024 }, { 1360, 768 }, { 1366, 768 }, { 1440, 900 }, { 1600, 900 }, { 1680, 1050 }, { 1920, 1080 } }
			.Cast<int>().Chunk(2).Select(mode => new Resolution { width = mode[0], height = mode[1] }).ToArray();
		public static Resolution currentResolution = Screen.resolutions[Screen.resolutions.Length - 1];
		internal static int height = Screen.currentResolution.height;

		public static bool fullScreen
		{
			set { Console.WriteLine("Screen.fullScreen " + value); }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.height = height;
			Console.WriteLine("Screen.SetResolution " + width + " x " + height + (fullscreen ? " fullscreen" : " windowed"));
		}
	}

	public static class QualitySettings
	{
		public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		private static int level = 3;

		public static int GetQualityLevel()
		{
			return QualitySettings.level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			QualitySettings.level = index;
			Console.WriteLine("QualitySettings.SetQualityLevel " + index + " (" + QualitySettings.names[index] + ")");
		}
	}

	// Ints kept in a plain text file, one "key<TAB>value" a line.
	public static class PlayerPrefs
	{
		private static string file = "PlayerPrefs.txt";
		private static Dictionary<string, int> values;

		public static string path
		{
			get { return PlayerPrefs.file; }
			set
			{
				PlayerPrefs.file = value;
				PlayerPrefs.values = null;
			}
		}

		private static Dictionary<string, int> Values
		{
			get
			{
				if (PlayerPrefs.values == null)
					PlayerPrefs.values = File.Exists(PlayerPrefs.file) ? File.ReadAllLines(PlayerPrefs.file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
				return PlayerPrefs.values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(PlayerPrefs.file, PlayerPrefs.Values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public static class Input
	{
		// The key that the host feeds in this frame, if any.
		public static KeyCode? keyDown;

		// The mouse in screen coordinates, y up.
		public static Vector2 mousePosition
		{
			get { return new Vector2(Event.current.mousePosition.x, Screen.height - Event.current.mousePosition.y); }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Input.keyDown == key;
		}
	}

	public static class Time
	{
		public static float time;
	}

	// The event that OnGUI handles: a mouse click, or else a repaint; mousePosition has y down.
	public class Event
	{
		public static Event current = new Event();
		public bool isMouse;
		public Vector2 mousePosition;
	}
}
