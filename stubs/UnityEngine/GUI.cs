// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn; each control is recorded for the host,
// and clicks and typed text reach the controls as Unity's events do.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum EventType { mouseDown, mouseUp, keyDown, repaint }
	public enum FocusType { Passive }

	public class Event {
		public EventType type;
		public Vector2 mousePosition;
		internal string character;
		internal bool used;
		public static Event current { get; internal set; }
		/// <summary>
		/// The controlID is ignored in this stub, so every control sees the raw event type. In
		/// Unity a control can instead get EventType.Ignore for mouse events while another control
		/// is hot.
		/// </summary>
		public EventType GetTypeForControl(int controlID) { return type; }
	}

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUISkin : Object { }

	public class GUIContent {
		public string text = "";
		public GUIContent(string text) { this.text = text; }
		public GUIContent(GUIContent src) { text = src.text; }
	}

	public class GUIStyle {
		public string name;
		public GUIStyle(string name) { this.name = name; }
		public static GUIStyle none { get { return new GUIStyle("none"); } }
		public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
		/// <summary>
		/// Gives 20 for any content and width in this stub, while Unity measures the content with
		/// the style's font, padding and wrapping.
		/// </summary>
		public float CalcHeight(GUIContent content, float width) { return 20; }
	}

	public sealed class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public static class GUIUtility {
		public static int hotControl;
		internal static int lastID;
		public static int GetControlID(int hint, FocusType focus) { return ++lastID; }
		/// <summary>
		/// Only adds to the angle stored with each later recorded control and ignores pivotPoint,
		/// while Unity rotates GUI.matrix around the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.angle += angle; }
	}

	public static class GUI {
		public static GUISkin skin;
		internal static List<GuiControl> recorded = new List<GuiControl>();
		internal static float angle;
		static List<GuiControl> drawing;
		static MonoBehaviour owner;
		static int fieldIndex;
		static MonoBehaviour focusOwner;
		static int focusIndex = -1;

		// One OnGUI pass over every live behaviour for one event; the repaint pass is what the host sees.
		internal static void Pass(Event e) {
			Event.current = e;
			drawing = new List<GuiControl>();
			GUIUtility.lastID = 0;
			foreach (MonoBehaviour b in Host.Live<MonoBehaviour>()) {
				if (!b.enabled || !b.started || b.destroyed) { continue; }
				owner = b;
				fieldIndex = 0;
				angle = 0;
				World.Invoke(b, "OnGUI", null);
			}
			if (e.type == EventType.repaint) { recorded = drawing; }
			if (e.type == EventType.mouseUp) { GUIUtility.hotControl = 0; }
			Event.current = null;
		}

		// The press goes to the first control drawn under it (the hot control); on release only that control fires, if the point is still inside it.
		static bool Clicked(Rect r) {
			int id = GUIUtility.GetControlID(0, FocusType.Passive);
			Event e = Event.current;
			if (e.type == EventType.mouseDown && !e.used && r.Contains(e.mousePosition)) {
				GUIUtility.hotControl = id;
				e.used = true;
			}
			return e.type == EventType.mouseUp && GUIUtility.hotControl == id && r.Contains(e.mousePosition);
		}
		static void Record(string kind, Rect r, string text, GUIStyle style, Texture tex) {
			drawing.Add(new GuiControl { Kind = kind, Rect = r, Text = text, Style = style == null ? null : style.name, Texture = tex == null ? null : tex.name, Angle = angle });
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			Record("Button", position, text, style, null);
			return Clicked(position);
		}
		public static void Label(Rect position, string text) { Record("Label", position, text, null, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style, null); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, content.text, style, null); }
		public static void Box(Rect position, string text) { Record("Box", position, text, null, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style, null); }
		public static void Box(Rect position, Texture image) { Record("Box", position, null, null, image); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, null, style, image); }
		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, null, image); }

		public static string TextField(Rect position, string text) { return TextField(position, text, -1); }
		public static string TextField(Rect position, string text, int maxLength) {
			Record("TextField", position, text, null, null);
			int index = fieldIndex++;
			Event e = Event.current;
			Clicked(position);
			if (e.type == EventType.mouseDown && GUIUtility.hotControl == GUIUtility.lastID) {
				focusOwner = owner;
				focusIndex = index;
			}
			else if (e.type == EventType.keyDown && focusOwner == owner && focusIndex == index) {
				text = e.character != "\b" ? text + e.character : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			}
			return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		public static bool Toggle(Rect position, bool value, string text) {
			Record("Toggle", position, (value ? "[x] " : "[ ] ") + text, null, null);
			return Clicked(position) ? !value : value;
		}

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style) {
			string[] texts = new string[contents.Length];
			for (int i = 0; i < texts.Length; i++) { texts[i] = contents[i].text; }
			Record("SelectionGrid", position, string.Join("|", texts), style, null);
			if (!Clicked(position)) { return selected; }
			int rows = (contents.Length + xCount - 1) / xCount;
			Vector2 p = Event.current.mousePosition;
			int picked = (int)((p.y - position.y) / (position.height / rows)) * xCount + (int)((p.x - position.x) / (position.width / xCount));
			return picked < contents.Length ? picked : selected;
		}
	}
}
