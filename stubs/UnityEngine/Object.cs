// Stand-in for the Unity engine: objects, components, scripts and their messages, coroutines and
// the frame loop, small and for real, with only the members that the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		// Objects that Destroy was given, with the time they go.
		static readonly List<(GameObject target, double time)> doomed = new List<(GameObject, double)>();

		public virtual string name { get; set; }

		// A destroyed or missing object tests false and equals null, as in Unity.
		public static implicit operator bool(Object o) {
			return !(o is null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			return a && b ? ReferenceEquals(a, b) : !a && !b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// Copies the prefab's object, its scripts' field values and its children into the scene.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component {
			GameObject copy = Copy(original.gameObject, null);
			copy.transform.position = position;
			copy.WakeUp();
			return (T)copy.components[original.gameObject.components.IndexOf(original)];
		}

		static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			copy.components.Clear();
			foreach(Component c in original.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform = (Transform)copy.components[0];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = null;
			copy.transform.SetParent(parent);
			foreach(Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		public static void Destroy(Object obj, float t = 0) {
			doomed.Add(((GameObject)obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// The given component of every active object in the scene, in the order they were made.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component {
			return GameObject.scene.FindAll(g => g.activeInHierarchy && g.GetComponent<T>()).ConvertAll(g => g.GetComponent<T>()).ToArray();
		}

		// The end of a frame: what is due is destroyed, then a scene asked for is loaded.
		internal static void EndFrame() {
			foreach(var d in doomed.ToArray()) {
				if(d.time <= Time.time + 1e-4) {
					doomed.Remove(d);
					DestroyNow(d.target);
				}
			}
			SceneManager.LoadPending();
		}

		internal static void DestroyNow(GameObject g) {
			g.destroyed = true;
			GameObject.scene.Remove(g);
			g.components.ForEach(c => c.destroyed = true);
			g.transform.SetParent(null);
			foreach(Transform child in g.transform.children.ToArray()) {
				DestroyNow(child.gameObject);
			}
		}
	}

	public class GameObject : Object {
		// The objects of the loaded scene, the kept ones included, in the order they were made.
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		// False for a prefab.
		readonly bool inScene;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; internal set; }

		public GameObject(string name, params Type[] components) : this(name, true, components) {
		}

		GameObject(string name, bool inScene, Type[] types) {
			this.name = name;
			this.inScene = inScene;
			if(inScene) {
				scene.Add(this);
			}
			transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			foreach(Type t in types) {
				if(t != typeof(RectTransform)) {
					AddComponent(t);
				}
			}
		}

		/// <summary>
		/// An object that the host keeps outside every scene: its scripts get no Awake and no Update
		/// until Instantiate copies it into the scene.
		/// </summary>
		public static GameObject Prefab(string name, params Type[] components) {
			return new GameObject(name, false, components);
		}

		public bool activeInHierarchy {
			get { return activeSelf && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			WakeUp();
			return c;
		}

		public T GetComponent<T>() {
			foreach(Component c in components) {
				if(c is T found) {
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		}

		public void SetActive(bool value) {
			activeSelf = value;
			WakeUp();
		}

		// Awake for each script not yet woken, once the object is active in a scene that is not loading.
		internal void WakeUp() {
			if(SceneManager.loading || !activeInHierarchy) {
				return;
			}
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour b && !b.awoken) {
					b.awoken = true;
					b.Call("Awake");
				}
			}
			foreach(Transform child in transform.children.ToArray()) {
				child.gameObject.WakeUp();
			}
		}

		public static GameObject Find(string name) {
			return scene.Find(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// Calls the method, public or not, on every script of the object that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach(Component c in components.ToArray()) {
				(c as MonoBehaviour)?.Call(methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Transform parent { get; internal set; }

		public int childCount {
			get { return children.Count; }
		}

		public Transform root {
			get { return parent == null ? this : parent.root; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void SetParent(Transform p) {
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		public void SetSiblingIndex(int index) {
			parent.children.Remove(this);
			parent.children.Insert(index, this);
		}
	}

	public class RectTransform : Transform {
	}

	public class MonoBehaviour : Behaviour {
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void Call(string method, object arg = null) {
			try {
				MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				ParameterInfo[] p = m?.GetParameters();
				m?.Invoke(this, p.Length == 0 ? null : new object[] { arg == null ? p[0].DefaultValue : arg is IConvertible ? Convert.ChangeType(arg, p[0].ParameterType) : arg });
			} catch(Exception e) {
				Console.WriteLine("exception in " + GetType().Name + "." + method + ": " + (e.InnerException ?? e).Message);
			}
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		double wakeTime;
		int yieldFrame;

		// A coroutine goes on after its wait, from the next frame on, while its object is active.
		internal void Resume() {
			if(!owner || !owner.gameObject.activeInHierarchy) {
				MonoBehaviour.coroutines.Remove(this);
			} else if(Time.frameCount > yieldFrame && Time.time >= wakeTime - 1e-4) {
				Step();
			}
		}

		internal void Step() {
			if(!routine.MoveNext()) {
				MonoBehaviour.coroutines.Remove(this);
				return;
			}
			yieldFrame = Time.frameCount;
			wakeTime = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public static class Time {
		public const float deltaTime = 0.02f;
		public static int frameCount { get; private set; }

		public static double time {
			get { return frameCount * (double)deltaTime; }
		}

		/// <summary>
		/// The host lets the frames of that much time run; with 0 it only ends the frame under way.
		/// </summary>
		public static void Pass(float seconds) {
			for(int n = (int)Math.Round(seconds / deltaTime); n > 0; n--) {
				frameCount++;
				foreach(MonoBehaviour b in Scripts()) {
					if(!b.started) {
						b.started = true;
						b.Call("Start");
					}
				}
				foreach(MonoBehaviour b in Scripts()) {
					if(b.started) {
						b.Call("Update");
					}
				}
				foreach(Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
					body.Step();
				}
				foreach(Coroutine c in MonoBehaviour.coroutines.ToArray()) {
					c.Resume();
				}
				Object.EndFrame();
			}
			Object.EndFrame();
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject g in GameObject.scene.ToArray()) {
				if(g.activeInHierarchy) {
					list.AddRange(g.components.FindAll(c => c is MonoBehaviour b && b.enabled && b.awoken).ConvertAll(c => (MonoBehaviour)c));
				}
			}
			return list;
		}
	}
}
