// Stand-in for the Unity engine's immediate-mode GUI: controls are hit-tested against the scripted pointer and kept for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
		public Font font;
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Layout }

	public class Event
	{
		public EventType type;
		/// <summary>The pointer in GUI space: screen pixels with y down.</summary>
		public Vector2 mousePosition;
		public static Event current { get; internal set; }
	}

	/// <summary>A control drawn in the last frame, its rect in screen pixels with y down.</summary>
	public class DrawnControl
	{
		public bool button;
		public string text;
		public string image;
		public Rect rect;
		public override string ToString()
		{
			string what = string.IsNullOrEmpty(text) ? "" : "\"" + text + "\"";
			if (!string.IsNullOrEmpty(image)) what += (what.Length > 0 ? " " : "") + "[" + image + "]";
			return (button ? "button " : "label  ") + rect + " " + what;
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static int depth;
		static bool s_clickTaken;
		static List<DrawnControl> s_drawing = new List<DrawnControl>();
		/// <summary>The controls the last frame drew, in drawing order.</summary>
		public static List<DrawnControl> LastFrame { get; private set; }

		internal static void Reset()
		{
			s_drawing = new List<DrawnControl>();
			LastFrame = new List<DrawnControl>();
			Event.current = null;
		}

		/// <summary>
		/// Each frame here builds a single event from Input: MouseUp, else MouseDown, else Repaint.
		/// Unity instead runs OnGUI once per event, with Layout passes of its own.
		/// </summary>
		internal static void BeginFrame()
		{
			s_clickTaken = false;
			s_drawing = new List<DrawnControl>();
			Vector3 p = Input.mousePosition;
			Event e = new Event();
			e.mousePosition = new Vector2(p.x, Screen.height - p.y);
			e.type = Input.GetMouseButtonUp(0) ? EventType.MouseUp : Input.GetMouseButtonDown(0) ? EventType.MouseDown : EventType.Repaint;
			Event.current = e;
		}

		internal static void EndFrame()
		{
			LastFrame = s_drawing;
			GUILayout.Reset();
		}

		/// <summary>The rect as it lands on the screen through the current matrix.</summary>
		internal static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		internal static void Record(bool button, Rect r, string text, Texture image)
		{
			s_drawing.Add(new DrawnControl { button = button, rect = ToScreen(r), text = text, image = image == null ? null : image.name });
		}

		/// <summary>True in the frame the button is released inside the rect, for the first such button.</summary>
		internal static bool Clicked(Rect r)
		{
			// Unity returns true only when the press also began on that same button. Here any
			// release inside the rect counts, but only for the first such button in the frame. The
			// pointer is mapped back through GUI.matrix before the test.
			if (s_clickTaken || Event.current == null || Event.current.type != EventType.MouseUp) return false;
			Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(Event.current.mousePosition.x, Event.current.mousePosition.y, 0));
			if (!r.Contains(new Vector2(p.x, p.y))) return false;
			s_clickTaken = true;
			return true;
		}

		public static void Label(Rect r, string text) { Record(false, r, text, null); }
		public static void Label(Rect r, string text, GUIStyle style) { Record(false, r, text, style == null ? null : style.normal.background); }
		public static void Label(Rect r, Texture image) { Record(false, r, null, image); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Record(false, r, null, image); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Record(false, r, content.text, content.image); }

		public static void DrawTexture(Rect r, Texture image) { Record(false, r, null, image); }

		public static bool Button(Rect r, string text) { Record(true, r, text, null); return Clicked(r); }
		public static bool Button(Rect r, string text, GUIStyle style) { Record(true, r, text, style == null ? null : style.normal.background); return Clicked(r); }
		public static bool Button(Rect r, Texture image) { Record(true, r, null, image); return Clicked(r); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { Record(true, r, null, image); return Clicked(r); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { Record(true, r, content.text, content.image); return Clicked(r); }
	}

	public class GUILayoutOption
	{
		internal bool m_width;
		internal float m_value;
	}

	/// <summary>Automatic layout: areas, horizontal rows, scroll views; a control is as big as its Width/Height options, else 100x20.</summary>
	public static class GUILayout
	{
		class Group
		{
			public Rect rect;
			public bool horizontal;
			public float cursor, extent;
		}

		static readonly Stack<Group> s_groups = new Stack<Group>();

		internal static void Reset() { s_groups.Clear(); }

		public static GUILayoutOption Width(float w) { return new GUILayoutOption { m_width = true, m_value = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { m_width = false, m_value = h }; }

		static Group Top
		{
			get
			{
				if (s_groups.Count == 0) s_groups.Push(new Group { rect = new Rect(0, 0, Screen.width, Screen.height) });
				return s_groups.Peek();
			}
		}

		/// <summary>Takes the next place in the current group for a control of the given size.</summary>
		static Rect Place(float w, float h)
		{
			Group g = Top;
			Rect r;
			if (g.horizontal)
			{
				r = new Rect(g.rect.x + g.cursor, g.rect.y, w, h);
				g.cursor += w;
				g.extent = Mathf.Max(g.extent, h);
			}
			else
			{
				r = new Rect(g.rect.x, g.rect.y + g.cursor, w, h);
				g.cursor += h;
				g.extent = Mathf.Max(g.extent, w);
			}
			return r;
		}

		static Rect PlaceControl(GUIStyle style, GUILayoutOption[] options)
		{
			// Unity sizes a control from its content and style. Here the style is ignored, and a
			// control without Width or Height options is 100 by 20. So a label after two default
			// buttons in a vertical group starts 40 below the group's top.
			float w = 100, h = 20;
			foreach (GUILayoutOption o in options)
			{
				if (o.m_width) w = o.m_value; else h = o.m_value;
			}
			return Place(w, h);
		}

		public static void BeginArea(Rect r) { s_groups.Push(new Group { rect = r }); }
		public static void EndArea() { s_groups.Pop(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(true); }
		public static void BeginHorizontal(string style, params GUILayoutOption[] options) { BeginGroup(true); }
		public static void EndHorizontal() { EndGroup(); }

		static void BeginGroup(bool horizontal)
		{
			Group parent = Top;
			Rect r = parent.horizontal
				? new Rect(parent.rect.x + parent.cursor, parent.rect.y, 0, 0)
				: new Rect(parent.rect.x, parent.rect.y + parent.cursor, 0, 0);
			s_groups.Push(new Group { rect = r, horizontal = horizontal });
		}

		static void EndGroup()
		{
			Group g = s_groups.Pop();
			if (g.horizontal) Place(g.cursor, g.extent); else Place(g.extent, g.cursor);
		}

		/// <summary>A scroll view fills the current area; its contents are shifted up by the scroll position.</summary>
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options)
		{
			// Unlike Unity, nothing is clipped and no scroll bars are drawn or hit-tested, and the
			// position returned is always the one passed in. A scroll of (0, 50) just moves the
			// contents 50 up.
			Group parent = Top;
			s_groups.Push(new Group { rect = new Rect(parent.rect.x, parent.rect.y - scroll.y, parent.rect.width, parent.rect.height) });
			return scroll;
		}
		public static void EndScrollView() { s_groups.Pop(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(PlaceControl(null, options), text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(PlaceControl(style, options), text, style); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(PlaceControl(style, options), image, style); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(PlaceControl(null, options), text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(PlaceControl(style, options), text, style); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(PlaceControl(style, options), image, style); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(PlaceControl(style, options), content, style); }
	}
}
