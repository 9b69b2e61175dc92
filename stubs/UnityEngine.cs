// Stand-in for the game's engine (UnityEngine): only what the mod calls, plain.
namespace UnityEngine
{
	/// <summary>
	/// Prints x,y,width,height joined by commas with at most one decimal, unlike Unity's Rect,
	/// which prints "(x:…, y:…, width:…, height:…)".
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get => x; set { width += x - value; x = value; } }
		public float yMin { get => y; set { height += y - value; y = value; } }
		public float xMax { get => x + width; set => width = value - x; }
		public float yMax { get => y + height; set => height = value - y; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < xMax && p.y >= y && p.y < yMax;
		public override string ToString() => $"{x:0.#},{y:0.#},{width:0.#},{height:0.#}";
	}

	/// <summary>
	/// Holds only a name, and ToString gives that name, unlike Unity's Color, which holds red,
	/// green, blue and alpha floats.
	/// </summary>
	public record struct Color(string name)
	{
		public static Color black => new Color("black");
		public static Color grey => new Color("grey");
		public static Color white => new Color("white");
		public override string ToString() => name;
	}

	public static class GUI
	{
		public static Color contentColor = Color.white;
	}

	public class Texture2D
	{
		public string name;
	}

	public enum TextAnchor { UpperLeft, MiddleLeft }
}
