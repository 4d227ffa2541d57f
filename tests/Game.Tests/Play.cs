// Test helper: starts the example's levels in a fresh world, as the page would, and plays a player's input.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static StringWriter Output;

	// A fresh world (one page load) on the level, with the page parameters of the query.
	public static void Start(string level, string query = "lang=es&promo=true") {
		Fresh();
		Levels.Start(level, query);
		Host.Frame();
	}

	// A level loaded directly, without the StartUp object that every start makes.
	public static void Bare(string level) {
		Fresh();
		Levels.Register();
		Host.LoadLevel(level);
		Host.Frame();
	}

	static void Fresh() {
		Host.Reset();
		// Clears the static instance field so the next start makes a new one instead of keeping
		// one from an earlier test.
		typeof(PELVAVIOParameters).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Output = new StringWriter();
		Console.SetOut(Output);
	}

	public static string Log { get { return Output.ToString(); } }

	public static GuiControl Control(string text) {
		return Host.Controls.Find(c => c.Text == text);
	}

	// Waits until the control is on screen (plates slide their buttons in), then clicks its middle.
	public static void Click(string text) {
		// A control counts as shown once its top-left corner is at least 10 pixels inside the
		// right and bottom screen edges.
		System.Predicate<GuiControl> shown = c => c.Text == text && c.Rect.x + 10 <= Screen.width && c.Rect.y + 10 <= Screen.height;
		// Always runs at least one frame, and at most 500.
		for (int i = 0; i < 500 && (i == 0 || !Host.Controls.Exists(shown)); i++) { Host.Frame(); }
		Rect r = Host.Controls.Find(shown).Rect;
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frame();
	}

	// Runs frames until the level is loaded and started.
	public static void UntilLevel(string level, float seconds = 10) {
		// Frame budget is seconds / FrameTime, e.g. 10 s at 0.02 s gives 500 frames.
		for (int i = 0; i < seconds / Host.FrameTime && Application.loadedLevelName != level; i++) { Host.Frame(); }
		// One more frame lets the loaded level start.
		Host.Frame();
	}

	// Clicks where the camera sees the collider of an object, named as a path from a live object ("walker/head").
	public static void Shoot(string path) {
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0]).transform;
		for (int i = 1; i < names.Length; i++) { t = t.Find(names[i]); }
		Vector3 p = Levels.ScreenPoint(t.GetComponent<Collider>());
		Host.Click(p.x, p.y);
		Host.Frame();
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
}
