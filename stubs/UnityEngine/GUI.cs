// A stand-in for Unity's GUI, GUIStyle and GUISkin: only the members that src/ calls. Nothing is
// rendered: on a repaint each control prints one line (what it is, its text, ticked or not, its
// rect in window coordinates and the alpha); on a click, the control under it answers.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class GUIStyle
	{
		public static GUIStyle none = new GUIStyle();
		public float fixedWidth;

		// A plain fixed-width metric: 8 pixels a character, 24 a line.
		public Vector2 CalcSize(GUIContent content)
		{
			return new Vector2(content.text.Length * 8f, 24f);
		}
	}

	public class GUISkin
	{
		public GUIStyle verticalScrollbar = new GUIStyle();
		public GUIStyle verticalScrollbarThumb = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = new Color { a = 1f };
		private static Rect? scrollView;
		private static Vector2 offset;

		public static void Label(Rect position, string text)
		{
			GUI.Control("Label", position, text, "");
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			GUI.Control("Label", position, text, "");
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			GUI.Control("Box", position, text, "");
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			GUI.Control("DrawTexture", position, image.width + " x " + image.height, "");
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return GUI.Control("Toggle", position, text, value ? " ticked" : "") ? !value : value;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return GUI.Control("Button", position, text, "");
		}

		// A click moves the value to where it falls; the value stays within topValue..bottomValue-size.
		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			Event e = Event.current;
			if (e.isMouse && GUI.Contains(position, e.mousePosition))
				value = topValue + (e.mousePosition.y - position.y) / position.height * (bottomValue - topValue);
			value = Math.Max(topValue, Math.Min(value, bottomValue - size));
			GUI.Control("VerticalScrollbar", position, value.ToString("0.#", CultureInfo.InvariantCulture), "");
			return value;
		}

		// A point p of viewRect stands in the window at position.xy + p - viewRect.xy - scrollPosition.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			GUI.Control("BeginScrollView", position, scrollPosition.ToString(), "");
			GUI.scrollView = position;
			GUI.offset = new Vector2(position.x - viewRect.x - scrollPosition.x, position.y - viewRect.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			GUI.scrollView = null;
			GUI.Control("EndScrollView", new Rect(), "", "");
		}

		// Prints the control on a repaint, unless the open scroll view clips it away; on a click,
		// tells whether the click falls on it.
		private static bool Control(string kind, Rect position, string text, string state)
		{
			Rect? view = GUI.scrollView;
			if (view.HasValue)
			{
				position.x += GUI.offset.x;
				position.y += GUI.offset.y;
			}
			Event e = Event.current;
			if (e.isMouse)
				return GUI.Contains(position, e.mousePosition) && (!view.HasValue || GUI.Contains(view.Value, e.mousePosition));
			if (!view.HasValue || (position.y < view.Value.y + view.Value.height && view.Value.y < position.y + position.height))
				Console.WriteLine(kind + " \"" + text + "\"" + state + " " + position + " alpha " + GUI.color.a.ToString("0.##", CultureInfo.InvariantCulture));
			return false;
		}

		private static bool Contains(Rect rect, Vector2 point)
		{
			return point.x >= rect.x && point.x < rect.xMax && point.y >= rect.y && point.y < rect.y + rect.height;
		}
	}
}
