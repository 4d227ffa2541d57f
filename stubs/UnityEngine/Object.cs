// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours (Unity 3 rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object {
		string _name = "";
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original) {
			return World.Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return World.Clone(original, position, rotation);
		}
		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) {
			if (o == null) { return; }
			if (o is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			World.destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go != null) { go.keep = true; }
		}
		internal virtual Object CloneRaw() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keep;
		public string tag = "Untagged";
		public int layer;
		readonly Transform _transform;

		public GameObject(string name) {
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			World.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		internal bool live { get { return !destroyed && activeSelf && (_transform.parent == null || _transform.parent.gameObject.live); } }

		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value) { return; }
				activeSelf = value;
				World.ActiveChanged(this);
			}
		}
		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in _transform) { child.gameObject.SetActiveRecursively(state); }
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			World.Added(c);
			return c;
		}
		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) { if (c is T && !c.destroyed) { return (T)c; } }
			return null;
		}
		public Component GetComponent(string type) {
			foreach (Component c in components) { if (c.GetType().Name == type && !c.destroyed) { return c; } }
			return null;
		}
		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components) { if (c is T && !c.destroyed) { list.Add((T)c); } }
			return list.ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (live) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour && !c.destroyed) { received |= World.Invoke((MonoBehaviour)c, methodName, value); }
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// Ignores options and messages each object up the parent chain with DontRequireReceiver,
		/// so no missing-receiver error is ever logged, unlike Unity with RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, SendMessageOptions options) {
			for (Transform t = transform; t != null; t = t.parent) { t.gameObject.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver); }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>
		/// A slash-separated path such as parent/child is treated here as a plain name and matches
		/// only an object with exactly that name. Unity follows such a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in World.objects) { if (go.name == name && go.live) { return go; } }
			return null;
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
	}

	public sealed class Transform : Component, IEnumerable {
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}
		internal void SetParent(Transform p) {
			if (_parent != null) { _parent.children.Remove(this); }
			_parent = p;
			if (p != null) { p.children.Add(this); }
			World.ActiveChanged(go);
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 t, Space relativeTo) {
			position += relativeTo == Space.World ? t : TransformDirection(t);
		}
		public void Rotate(float x, float y, float z) { Rotate(x, y, z, Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) {
			if (relativeTo == Space.Self) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
			else { rotation = Quaternion.Euler(x, y, z) * rotation; }
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 point) {
			Vector3 dir = point - position;
			if (dir.magnitude > 1e-5f) { rotation = Quaternion.LookRotation(dir, Vector3.up); }
		}

		/// <summary>
		/// Looks only at direct children by exact name. Unity's Transform.Find also takes a
		/// slash-separated path to a deeper descendant.
		/// </summary>
		public Transform Find(string name) {
			foreach (Transform c in children) { if (c.name == name && !c.destroyed) { return c; } }
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }
		public int GetChildCount() { return children.Count; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override Object CloneRaw() {
			MonoBehaviour c = (MonoBehaviour)base.CloneRaw();
			c.awoken = c.started = false;
			c.coroutines = new List<Coroutine>();
			return c;
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = World.FindMethod(GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }), methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName) {
			if (!gameObject.live) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, methodName = methodName };
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in coroutines) { if (c.methodName == methodName) { c.done = true; } }
			coroutines.RemoveAll(c => c.done);
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines) { c.done = true; }
			coroutines.Clear();
		}
	}
}
