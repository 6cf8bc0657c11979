// Stand-in for the Unity engine (UnityEngine): the object model, lifecycle, messages, invokes and
// coroutines that the game's scripts use, driven frame by frame by the host through Engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Gone(Object o) => (object)o == null || o.destroyed;
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);

		public static void Destroy(Object obj)
		{
			// Unity destroys at the end of the frame and accepts components too; here a GameObject
			// dies at once and any other object is ignored.
			if (obj is GameObject go && !go.destroyed) go.Kill();
		}
		public static Object Instantiate(Object original) => Engine.Clone(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		internal bool live;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, true) {}
		internal GameObject(string name, bool live)
		{
			this.name = name;
			this.live = live;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}
		public GameObject gameObject => this;
		public bool active => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.active);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (var t in transform.Tree()) t.gameObject.activeSelf = state;
			Refresh();
		}
		// Gives Awake/OnEnable or OnDisable to the behaviours whose object changed its active state.
		internal void Refresh()
		{
			foreach (var t in transform.Tree())
			{
				var g = t.gameObject;
				if (g.active == g.live) continue;
				g.live = !g.live;
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) b.Sync();
			}
		}
		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Attach(c);
			(c as MonoBehaviour)?.Sync();
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= b.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal void Kill()
		{
			transform.Detach();
			var tree = transform.Tree();
			foreach (var t in tree)
			{
				t.gameObject.live = false;
				foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) b.Sync();
			}
			foreach (var t in tree)
			{
				foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken)) b.Call("OnDestroy");
				foreach (var c in t.gameObject.components) c.destroyed = true;
				t.gameObject.destroyed = true;
				Engine.objects.Remove(t.gameObject);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;
		public bool enabled
		{
			get => enabledSelf;
			set { enabledSelf = value; (this as MonoBehaviour)?.Sync(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, on;

		internal void Sync()
		{
			bool want = enabledSelf && gameObject.live && !destroyed;
			// Awake here also waits for enabled to be true, while Unity calls Awake on a disabled
			// script once its object is active.
			if (want && !awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (want == on) return;
			on = want;
			if (want) Call("OnEnable");
			else
			{
				// Unity stops coroutines when the object goes inactive but not when a script is
				// merely disabled; here both stop them, while invokes keep running.
				Engine.routines.RemoveAll(r => r.owner == this);
				Call("OnDisable");
			}
		}

		// Calls a lifecycle or message method found by name on the class or a base class.
		internal bool Call(string method, object arg = null)
		{
			var m = Engine.Find(GetType(), method);
			if (m == null) return false;
			try
			{
				if (m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine) StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				// An exception in a script leaves Step and reaches the host with its own stack
				// trace; Unity logs it and goes on with the frame.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, body = routine };
			Engine.routines.Add(c);
			Engine.Resume(c);
			return c;
		}
		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal int frame;
		internal float until;
	}

	/// <summary>
	/// The host's side of the engine: one call of Step is one frame.
	/// </summary>
	public static class Engine
	{
		internal class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
		static int frame;

		public static void Step(float seconds)
		{
			frame++;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var op in loads) op.progress = System.Math.Min(1, op.progress + 0.1f);
			loads.RemoveAll(op => op.isDone);
			foreach (var b in objects.Where(g => g.live).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
			{
				if (b.on && !b.started)
				{
					b.started = true;
					b.Call("Start");
				}
				if (b.on) b.Call("Update");
			}
			foreach (var i in invokes.ToList())
			{
				if (!invokes.Contains(i) || i.due > Time.time) continue;
				if (i.rate < 0 || i.owner.destroyed) invokes.Remove(i);
				else i.due += i.rate;
				if (!i.owner.destroyed) i.owner.Call(i.method);
			}
			foreach (var c in routines.ToList())
			{
				if (!routines.Contains(c) || c.frame == frame || Time.time < c.until) continue;
				if (c.body.Current is AsyncOperation op && !op.isDone) continue;
				Resume(c);
			}
		}

		public static void Clear()
		{
			foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(g);
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			loads.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
		}

		internal static void Resume(Coroutine c)
		{
			if (!c.body.MoveNext())
			{
				routines.Remove(c);
				return;
			}
			c.frame = frame;
			c.until = c.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static MethodInfo Find(System.Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		// Clones the whole hierarchy of a GameObject (or of a component's GameObject).
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(source.transform, null, map);
			// Only public instance fields are copied, of any type; Unity copies the serialized
			// fields instead, which take in private ones marked SerializeField and leave out those
			// marked NonSerialized.
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			copy.name = source.name + "(Clone)";
			if (position != null)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			copy.Refresh();
			return (Object)map[original];
		}

		static GameObject Copy(Transform t, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(t.name, false) { tag = t.tag, activeSelf = t.gameObject.activeSelf };
			g.transform.localPosition = t.localPosition;
			g.transform.localRotation = t.localRotation;
			g.transform.localScale = t.localScale;
			g.transform.Attach(parent);
			map[t.gameObject] = g;
			map[t] = g.transform;
			foreach (var c in t.gameObject.components.Where(c => !(c is Transform)))
			{
				var n = (Component)System.Activator.CreateInstance(c.GetType());
				if (c is Behaviour b) ((Behaviour)n).enabledSelf = b.enabledSelf;
				g.Attach(n);
				map[c] = n;
			}
			foreach (var child in t.children) Copy(child, g.transform, map);
			return g;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is System.Array a)
			{
				var copy = (System.Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			// An array is cloned with its elements remapped, but a list or a Serializable class
			// instance such as a Menu is shared with the original, where Unity gives the copy its
			// own.
			return value != null && map.TryGetValue(value, out var inside) ? inside : value;
		}
	}
}
