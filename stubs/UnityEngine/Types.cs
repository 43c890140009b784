// A stand-in for Unity's Vector2, Rect, Resolution, Color, GUIContent, KeyCode and SystemLanguage:
// only the members that src/ calls.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Plain engine value types; here KeyCode's members count 0, 1, 2, while in Unity Return is 13,
	/// Escape 27 and KeypadEnter 271.
	/// </summary>
	public enum KeyCode { Return, Escape, KeypadEnter }

	// Unknown stands for any language that src/ does not name.
	public enum SystemLanguage { English, French, German, Italian, Spanish, Unknown }

	public struct Vector2
	{
		public static Vector2 zero = new Vector2(0f, 0f);
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", this.x, this.y);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMax
		{
			get { return this.x + this.width; }
		}

		public void Set(float x, float y, float width, float height)
		{
			this = new Rect(x, y, width, height);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", this.x, this.y, this.width, this.height);
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public struct Color
	{
		public float a;
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
