// Stand-in for the Unity engine: the player loop, levels, coroutines, time, input, screen, application, debug,
// and the small host API that example/ and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, waitFixed;
		internal float wakeTime;
		internal int lastFrame;

		internal bool Ready { get { return !done && !waitFixed && Time.time >= wakeTime && lastFrame < World.frame; } }

		internal void Step() {
			lastFrame = World.frame;
			waitFixed = false;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { World.Report(e); more = false; }
			if (!more) { done = true; return; }
			object y = routine.Current;
			if (y is WaitForSeconds) { wakeTime = Time.time + ((WaitForSeconds)y).seconds; }
			else if (y is WaitForFixedUpdate) { waitFixed = true; }
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen {
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 600;
		public static bool showCursor = true;
	}

	public static class Input {
		internal static HashSet<string> down = new HashSet<string>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Any name counts here, including names that no input axis defines. Unity rejects an
		/// undefined button name with an error.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
	}

	public static class Application {
		/// <summary>
		/// In this stub this is a plain writable field, set by Levels.Start. In Unity, absoluteURL
		/// is read-only and gives the player's own URL.
		/// </summary>
		public static string absoluteURL = "";
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { World.pendingLevel = name; }
		/// <summary>
		/// Any registered level counts as fully streamed, with a progress of 1, while any other
		/// level gives 0. Unity's web player reports the actual download progress.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return World.FindLevel(levelName) != null; }
		public static float GetStreamProgressForLevel(string levelName) { return World.FindLevel(levelName) != null ? 1 : 0; }
		/// <summary>
		/// This stub only prints the script, whereas Unity's web player runs it as JavaScript in
		/// the hosting page.
		/// </summary>
		public static void ExternalEval(string script) { Console.WriteLine("[page] " + script); }
	}

	public static class Debug {
		/// <summary>
		/// Messages go to standard output with a plain prefix and no stack trace or context object,
		/// unlike Unity's console log.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// One control drawn by OnGUI, as the host sees it.
	public class GuiControl {
		public string Kind, Text, Style, Texture;
		public Rect Rect;
		public float Angle;
		public override string ToString() {
			return Kind + " " + Rect + (Text != null ? " \"" + Text.Replace("\n", "\\n") + "\"" : "") + (Style != null ? " style=" + Style : "")
				+ (Texture != null ? " texture=" + Texture : "") + (Angle != 0 ? " angle=" + Angle.ToString("0") : "");
		}
	}

	// The host's side: levels, frames and the player's input.
	public static class Host {
		public static float FrameTime = 0.02f;
		public static List<GuiControl> Controls { get { return GUI.recorded; } }

		public static void Reset() {
			foreach (GameObject go in World.objects.ToArray()) { World.Remove(go); }
			World.destroys.Clear();
			World.levels.Clear();
			World.pendingLevel = null;
			World.pendingEvents.Clear();
			World.building = 0;
			World.fixedTime = 0;
			Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
			FrameTime = 0.02f;
			Input.down.Clear();
			Input.mousePosition = Vector3.zero;
			GUI.recorded = new List<GuiControl>();
			GUI.skin = null;
			GUIUtility.hotControl = 0;
			AudioListener.volume = 1;
			Screen.showCursor = true;
			Application.loadedLevelName = null;
			SetScreen(800, 600);
		}
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void RegisterLevel(string name, Action build) { World.levels[name] = build; }
		public static void LoadLevel(string name) { World.Load(name); }

		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) { Frame(); }
		}
		// A key press; Backspace also reaches the focused text field.
		public static void Press(string button) {
			World.pendingButtons.Add(button);
			if (button == "Backspace") { Type("\b"); }
		}
		public static void Click(float x, float y) { Drag(x, y, x, y); }
		public static void Drag(float x1, float y1, float x2, float y2) {
			World.pendingButtons.Add("Fire1");
			Input.mousePosition = new Vector3(x1, Screen.height - y1, 0);
			World.pendingEvents.Add(new Event { type = EventType.mouseDown, mousePosition = new Vector2(x1, y1) });
			World.pendingEvents.Add(new Event { type = EventType.mouseUp, mousePosition = new Vector2(x2, y2) });
		}
		public static void Type(string text) {
			foreach (char c in text) { World.pendingEvents.Add(new Event { type = EventType.keyDown, character = c.ToString() }); }
		}

		// The clip that an animation is playing, or null.
		public static string Playing(Animation a) { return a.playing != null ? a.playing.clip.name : null; }

		public static List<T> Live<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (GameObject go in World.objects.ToArray()) {
				if (go.live) { list.AddRange(go.GetComponents<T>()); }
			}
			return list;
		}

		public static void Frame() {
			World.frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.down = World.pendingButtons;
			World.pendingButtons = new HashSet<string>();
			World.Starts();
			// As many fixed steps as the frame's game time holds, with their own deltaTime.
			World.fixedTime += Time.deltaTime;
			Time.deltaTime = World.FixedStep;
			while (World.fixedTime >= World.FixedStep - 1e-5f) {
				World.fixedTime -= World.FixedStep;
				World.Call("FixedUpdate");
				Physics.Step(World.FixedStep);
				World.Coroutines(true);
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			World.Call("Update");
			World.Coroutines(false);
			foreach (Animation a in Live<Animation>()) { a.Advance(Time.deltaTime); }
			World.Starts();
			List<Event> events = new List<Event>(World.pendingEvents);
			World.pendingEvents.Clear();
			events.Add(new Event { type = EventType.repaint, mousePosition = events.Count > 0 ? events[events.Count - 1].mousePosition : new Vector2(-1, -1) });
			foreach (Event e in events) { GUI.Pass(e); }
			World.Destroys();
			if (World.pendingLevel != null) {
				string level = World.pendingLevel;
				World.pendingLevel = null;
				World.Load(level);
			}
		}
	}

	internal static class World {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly List<Event> pendingEvents = new List<Event>();
		internal static HashSet<string> pendingButtons = new HashSet<string>();
		internal static string pendingLevel;
		internal const float FixedStep = 0.02f;
		internal static float fixedTime;
		internal static int building, frame;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static string FindLevel(string name) {
			foreach (string level in levels.Keys) { if (string.Equals(level, name, StringComparison.OrdinalIgnoreCase)) { return level; } }
			return null;
		}

		internal static void Load(string name) {
			string level = FindLevel(name);
			if (level == null) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keep) { Remove(go); }
			}
			Application.loadedLevelName = level;
			Time.timeSinceLevelLoad = 0;
			building++;
			try { levels[level](); }
			finally { building--; }
			AwakeAll();
		}

		static void AwakeAll() {
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) { Added(c); }
			}
		}

		// Awake as soon as a behaviour is alive on an active object, unless a level is being built.
		internal static void Added(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || building > 0 || !c.gameObject.live || c.destroyed) { return; }
			mb.awoken = true;
			Invoke(mb, "Awake", null);
		}

		internal static void ActiveChanged(GameObject go) {
			if (building > 0 || go.destroyed) { return; }
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree) {
				bool live = g.live;
				foreach (Component c in g.components.ToArray()) {
					if (live) { Added(c); }
					else if (c is MonoBehaviour) { ((MonoBehaviour)c).StopAllCoroutines(); }
				}
			}
		}
		static void Collect(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform t in go.transform.children) { Collect(t.gameObject, list); }
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject root;
			try {
				root = CloneTree(src, null, map);
				root.name = src.name + "(Clone)";
				root.transform.position = position ?? src.transform.position;
				root.transform.rotation = rotation ?? src.transform.rotation;
				foreach (Object o in map.Values) {
					if (o is Component && !(o is Transform)) { Remap(o, map); }
				}
			}
			finally { building--; }
			List<GameObject> tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) { Added(c); }
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) { continue; }
				Component copy = (Component)c.CloneRaw();
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) { CloneTree(child.gameObject, go.transform, map); }
			return go;
		}

		// Points the clone's references to objects of the original hierarchy at their clones.
		static void Remap(Object o, Dictionary<Object, Object> map) {
			for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(o);
					Object mapped;
					if (v is Object && map.TryGetValue((Object)v, out mapped)) { f.SetValue(o, mapped); }
					else if (v is Object[]) {
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) {
							Object e = (Object)a.GetValue(i);
							if (e is Object && map.TryGetValue(e, out mapped)) { a.SetValue(mapped, i); }
						}
						f.SetValue(o, a);
					}
				}
			}
		}

		internal static void Remove(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) { Remove(child.gameObject); }
			foreach (Component c in go.components) {
				if (c is MonoBehaviour) { ((MonoBehaviour)c).StopAllCoroutines(); }
				c.destroyed = true;
			}
			go.destroyed = true;
			if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); }
			objects.Remove(go);
		}

		internal static void Destroys() {
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (d.Value > Time.time) { continue; }
				destroys.Remove(d);
				if (d.Key.destroyed) { continue; }
				if (d.Key is GameObject) { Remove((GameObject)d.Key); continue; }
				Component c = (Component)d.Key;
				if (c is MonoBehaviour) { ((MonoBehaviour)c).StopAllCoroutines(); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = Host.Live<MonoBehaviour>();
			list.RemoveAll(b => !b.enabled);
			return list;
		}

		internal static void Starts() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started && !b.destroyed && b.gameObject.live) {
					b.started = true;
					Invoke(b, "Start", null);
				}
			}
		}

		internal static void Call(string message) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && b.enabled && !b.destroyed && b.gameObject.live) { Invoke(b, message, null); }
			}
		}

		internal static void Coroutines(bool afterFixed) {
			foreach (MonoBehaviour b in Host.Live<MonoBehaviour>()) {
				foreach (Coroutine c in b.coroutines.ToArray()) {
					if (afterFixed && c.waitFixed) { c.waitFixed = false; }
					else if (afterFixed || !c.Ready || !b.gameObject.live) { continue; }
					c.Step();
				}
				b.coroutines.RemoveAll(c => c.done);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
					}
				}
				methods[key] = m;
			}
			return m;
		}

		// Calls a message on a behaviour; a method that returns IEnumerator starts as a coroutine.
		internal static bool Invoke(MonoBehaviour b, string name, object value) {
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) { return false; }
			try {
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
				if (r is IEnumerator) { b.StartCoroutine((IEnumerator)r); }
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return true;
		}

		internal static void Report(Exception e) {
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
	}
}
