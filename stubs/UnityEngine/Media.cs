// Stand-in for the Unity engine: sound (a device stand-in that prints each sound that starts), animation clips
// with events, camera, light and the plain render components.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
		public bool isReadyToPlay = true;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing, paused;
		float startedAt, pausedAt;

		// A clip of no known length (a stream) plays until it is stopped.
		public bool isPlaying { get { return playing && clip != null && (loop || clip.length <= 0 || Time.time - startedAt < clip.length); } }

		internal static void Sound(string source, AudioClip clip) {
			if (clip != null) { Console.WriteLine("[sound] " + source + ": " + clip.name + (AudioListener.volume == 0 ? " (muted)" : "")); }
		}
		public void Play() {
			if (clip == null) { return; }
			startedAt = paused ? Time.time - (pausedAt - startedAt) : Time.time;
			playing = true;
			paused = false;
			Sound(name, clip);
		}
		public void Pause() {
			if (!isPlaying) { return; }
			paused = true;
			pausedAt = Time.time;
			playing = false;
		}
		public void Stop() { playing = paused = false; }
		public void PlayOneShot(AudioClip clip) { Sound(name, clip); }
		/// <summary>
		/// Only prints the clip here and ignores position. Unity creates a temporary "One shot
		/// audio" game object at that point, which plays the clip and then destroys itself.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Sound("One shot audio", clip); }
		/// <summary>
		/// The volume argument is ignored as well in this stub.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Sound("One shot audio", clip); }
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationEvent {
		public float time;
		public string functionName;
		public string stringParameter;
	}

	public class AnimationClip : Object {
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent e) {
			events.Add(e);
			events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	public class AnimationState {
		public float speed = 1;
		public float time;
		public AnimationClip clip;
		internal float fired;
	}

	public sealed class Animation : Behaviour {
		public WrapMode wrapMode;
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal AnimationState playing;

		internal override Object CloneRaw() {
			Animation a = (Animation)base.CloneRaw();
			a.states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> s in states) { a.states[s.Key] = new AnimationState { clip = s.Value.clip, speed = s.Value.speed }; }
			a.playing = null;
			return a;
		}

		public void AddClip(AnimationClip clip, string newName) {
			states[newName] = new AnimationState { clip = clip };
			if (this.clip == null) { this.clip = clip; }
		}
		public AnimationState this[string name] {
			get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
		}
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) {
			AnimationState s = this[animation];
			if (s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			playing = s;
			s.time = 0;
			s.fired = -1;
			return true;
		}
		public void Stop() { playing = null; }

		// The playing clip moves on and sends its events to this object.
		internal void Advance(float deltaTime) {
			AnimationState s = playing;
			if (s == null || !enabled) { return; }
			s.time += deltaTime * s.speed;
			foreach (AnimationEvent e in s.clip.events.ToArray()) {
				if (e.time > s.fired && e.time <= s.time && playing == s) {
					gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.RequireReceiver);
				}
			}
			s.fired = s.time;
			if (s.time >= s.clip.length && playing == s) {
				if (wrapMode == WrapMode.Loop) { s.time -= s.clip.length; s.fired = -1; }
				else { playing = null; }
			}
		}
	}

	public enum LightShadows { None, Hard }
	public sealed class Light : Behaviour {
		public LightShadows shadows;
	}

	public sealed class Camera : Behaviour {
		public float fieldOfView = 60;
		public static Camera main {
			get {
				foreach (Camera c in Host.Live<Camera>()) { if (c.tag == "MainCamera" && c.enabled) { return c; } }
				return null;
			}
		}
		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position) {
			float x = (position.x / Screen.width * 2 - 1) * TanHalf * Aspect;
			float y = (position.y / Screen.height * 2 - 1) * TanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(v.z) < 1e-6f) { return new Vector3(0, 0, 0); }
			return new Vector3((v.x / (v.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * TanHalf) + 1) / 2 * Screen.height, v.z);
		}
	}

	public sealed class TextMesh : Component {
		public string text;
	}
	public sealed class MeshRenderer : Component { }
	public sealed class MeshFilter : Component { }
	public sealed class ParticleEmitter : Component {
		public bool emit;
	}
}
