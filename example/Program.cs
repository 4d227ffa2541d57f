// The start: builds the page's URL, loads a level and plays the commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Makes number parsing and the "0.00" formatting below give the same text on any machine locale,
// including for the --frame value.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
string level = "Menu";
List<string> pairs = new List<string>();
// Takes --level NAME and --frame SECONDS, and keeps every other argument that contains '=' as a
// page parameter. A flag given without a value after it is ignored, because it also fails the '='
// test.
for (int i = 0; i < args.Length; i++) {
	if (args[i] == "--level" && i + 1 < args.Length) { level = args[++i]; }
	else if (args[i] == "--frame" && i + 1 < args.Length) { Host.FrameTime = float.Parse(args[++i]); }
	else if (args[i].Contains('=')) { pairs.Add(args[i]); }
}
// With no parameters given, the page query is "lang=es&promo=true"; otherwise the collected pairs
// are joined with '&' in the order given.
if (pairs.Count == 0) { pairs.AddRange(new[] { "lang=es", "promo=true" }); }
Levels.Start(level, string.Join("&", pairs));
Host.Frame();

float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
// The command's first count words after its name are there and are numbers.
bool Numbers(string[] w, int count) { return w.Length > count && w.Skip(1).Take(count).All(s => float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _)); }
string line;
while ((line = Console.ReadLine()) != null) {
	// Splitting on single spaces and dropping the empty entries lets commands have any number of
	// spaces between their words.
	string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (w.Length == 0) { continue; }
	if (w[0] == "quit") { break; }
	Console.WriteLine("> " + line.Trim());
	switch (w[0]) {
		// Each guard checks the word count and the number format first. A command that fails its
		// guard falls through to the default branch, which prints the help line. Every input
		// command is followed by one frame so the game handles the input before the next line is
		// read.
		case "wait" when Numbers(w, 1): Host.Run(F(w[1])); break;
		case "click" when Numbers(w, 2): Host.Click(F(w[1]), F(w[2])); Host.Frame(); break;
		case "drag" when Numbers(w, 4): Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); Host.Frame(); break;
		case "key" when w.Length > 1: Host.Press(w[1]); Host.Frame(); break;
		// Substring(5) drops the leading "type " from the trimmed line, so the rest is typed with
		// its inner spaces kept.
		case "type" when w.Length > 1: Host.Type(line.Trim().Substring(5)); Host.Frame(); break;
		case "look": Look(); break;
		default: Console.WriteLine("commands: wait S, click X Y, drag X1 Y1 X2 Y2, key NAME, type TEXT, look, quit"); break;
	}
}

// Prints a snapshot of the live scene: textures, GUI controls, clickable colliders, cursor,
// playing animations, clocks, sounds, effects, lights and clone counts.
static void Look() {
	Console.WriteLine("level " + Application.loadedLevelName);
	foreach (GUITexture g in Host.Live<GUITexture>()) {
		Console.WriteLine("  texture " + g.name + ": " + (g.texture != null ? g.texture.name : "-") + " a=" + g.color.a.ToString("0.00"));
	}
	foreach (GuiControl c in Host.Controls) { Console.WriteLine("  " + c); }
	Camera cam = Camera.main;
	foreach (Collider c in Host.Live<Collider>()) {
		// Skips every collider when there is no main camera, and skips colliders on layer 2,
		// Unity's Ignore Raycast layer.
		if (cam == null || c.gameObject.layer == 2) { continue; }
		Vector3 p = Levels.ScreenPoint(c);
		// Only points in front of the camera (z > 0) that fall inside the screen are printed;
		// their rounded x and y can be passed straight to "click".
		if (p.z <= 0 || p.x < 0 || p.x >= Screen.width || p.y < 0 || p.y >= Screen.height) { continue; }
		Console.WriteLine("  collider " + Named(c) + " tag=" + c.tag + " click " + Math.Round(p.x) + " " + Math.Round(p.y));
	}
	Console.WriteLine("  cursor " + (Screen.showCursor ? "shown" : "hidden"));
	foreach (Animation a in Host.Live<Animation>()) {
		string clip = Host.Playing(a);
		if (clip != null) { Console.WriteLine("  animation " + Named(a) + ": " + clip); }
	}
	foreach (enemyTimerScript t in Host.Live<enemyTimerScript>()) {
		// The layer shown is the one at its initial local position; the index is -1 when no layer
		// is there.
		int layer = Array.FindIndex(t.clockLayers, l => l.transform.localPosition == t.initPosition);
		Console.WriteLine("  clock " + Named(t) + ": layer " + layer);
	}
	foreach (AudioSource s in Host.Live<AudioSource>()) {
		if (s.isPlaying) { Console.WriteLine("  playing " + s.name + ": " + s.clip.name + " volume " + s.volume.ToString("0.00")); }
	}
	foreach (MonoBehaviour e in Host.Live<MonoBehaviour>().FindAll(b => b is SSAOEffect || b is ColorCorrectionEffect)) {
		Console.WriteLine("  effect " + e.GetType().Name + " " + (e.enabled ? "on" : "off"));
	}
	foreach (Light l in Host.Live<Light>()) { Console.WriteLine("  light " + l.name + ": shadows " + l.shadows); }
	// A sorted dictionary prints the clone names alphabetically, each with its count, e.g.
	// "ragdoll(Clone) x2".
	SortedDictionary<string, int> clones = new SortedDictionary<string, int>();
	foreach (Transform t in Host.Live<Transform>()) {
		if (t.name.EndsWith("(Clone)")) { clones[t.name] = clones.GetValueOrDefault(t.name) + 1; }
	}
	if (clones.Count > 0) { Console.WriteLine("  clones " + string.Join(", ", clones.Select(c => c.Key + " x" + c.Value))); }
}

// An object's name with its parent's, as "walker/head".
static string Named(Component c) {
	Transform parent = c.transform.parent;
	return (parent != null ? parent.name + "/" : "") + c.name;
}
