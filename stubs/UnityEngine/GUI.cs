// Engine stand-in: UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, RectOffset, TextAnchor, ScaleMode).
// Each call records what it drew in Engine.Drawn; Button answers the host's click.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// This enum has six values, so LowerCenter is 5 here; Unity's TextAnchor has nine, with
	/// LowerCenter at 7.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, LowerCenter }
	public enum ScaleMode { StretchToFill }

	public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; }
	public class RectOffset { public int right, top; }

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public TextAnchor alignment;
		public int fontSize;
		public Font font;
		public bool wordWrap;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static List<Engine.DrawnItem> pass;  // null outside an OnGUI pass
		internal static Vector2? click;               // the host's click (screen, top left origin) in this frame
		internal static bool clickTaken;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		internal static void ResetState()
		{
			enabled = true; color = Color.white; matrix = Matrix4x4.identity; groups.Clear();
		}

		static Vector2 Offset => groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
		static Rect ToScreen(Rect r)
		{
			var o = Offset;
			var a = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
			var b = matrix.MultiplyPoint(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}
		static Rect Record(string kind, Rect r, Texture tex, string text)
		{
			var s = ToScreen(r);
			pass?.Add(new Engine.DrawnItem { Kind = kind, Rect = s, Texture = tex?.name, Text = text, Enabled = enabled });
			return s;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			var s = Record("button", position, style?.normal.background, text);
			if (pass == null || !enabled || click == null || clickTaken || !s.Contains(click.Value)) return false;
			clickTaken = true;
			return true;
		}
		public static void Box(Rect position, string text, GUIStyle style) => Record("box", position, style?.normal.background, text);
		public static void Box(Rect position, Texture image, GUIStyle style) => Record("box", position, image, null);
		public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, null, text);
		public static void DrawTexture(Rect position, Texture image) => Record("texture", position, image, null);
		/// <summary>
		/// scaleMode and alphaBlend are ignored here, and the texture is recorded at the full rect;
		/// Unity scales or crops by the ScaleMode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => DrawTexture(position, image);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) => DrawTexture(position, image);

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Record("window", clientRect, style?.normal.background, text);
			groups.Push(Offset + new Vector2(clientRect.x, clientRect.y));
			try { func(id); } finally { groups.Pop(); }
			return clientRect;
		}
		public static void BeginGroup(Rect position, GUIStyle style)
		{
			if (style?.normal.background != null) Record("box", position, style.normal.background, null);
			// Only offsets later rects; unlike Unity, nothing drawn inside is clipped to the
			// group's rect.
			groups.Push(Offset + new Vector2(position.x, position.y));
		}
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
	}
}
