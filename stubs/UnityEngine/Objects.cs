// Engine stand-in: UnityEngine's Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, the script attributes
// and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { internal Engine.Routine routine; }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class Object
	{
		internal bool destroyed;
		internal readonly int id = ++count;
		static int count;
		string objName;
		public virtual string name { get => objName; set => objName = value; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !this;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		/// <summary>
		/// Destruction takes effect at once in this stub: the component is removed and flagged
		/// before the call returns. Unity delays it until after the current frame's Update loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			if (o is GameObject g) Engine.DestroyObject(g);
			else if (o is Transform) Debug.Log("Can't destroy Transform component of " + o.name);
			else if (o is Component c) { if (c is Behaviour b) Engine.Call(b, "OnDestroy"); c.destroyed = true; c.gameObject.comps.Remove(c); }
			else o.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object o)
		{
			if (o is GameObject g) g.keep = true;
			else if (o is Component c) c.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool activeSelf = true, keep;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Engine.objects.Add(this);
		}

		internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		/// <summary>
		/// This stub only sets the flag. Unity's SetActive also sends OnEnable or OnDisable to the
		/// behaviours whose active state changes.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			comps.Add(c);
			if (c is Behaviour b) Engine.Call(b, "Awake");
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type t) => comps.FirstOrDefault(c => t.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponentInChildren(Type t)
		{
			if (activeInHierarchy && GetComponent(t) is Component c) return c;
			foreach (var ch in transform.children)
				if (ch.gameObject.GetComponentInChildren(t) is Component cc) return cc;
			return null;
		}

		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();

		public void SendMessage(string method) { foreach (var b in comps.OfType<Behaviour>().ToList()) Engine.Call(b, method); }
		public void SendMessage(string method, object arg) { foreach (var b in comps.OfType<Behaviour>().ToList()) Engine.Call(b, method, arg, true); }

		public static GameObject Find(string name)
		{
			// The leading slash is trimmed, so "/Name" matches an active object at any depth in
			// this stub. In Unity a leading slash limits the search to objects with no parent.
			var parts = name.TrimStart('/').Split('/');
			foreach (var g in Engine.objects)
				if (g.name == parts[0] && g.activeInHierarchy && (parts.Length == 1 || g.transform.parentT == null))
				{
					if (parts.Length == 1) return g;
					var t = g.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public Animation animation => gameObject.animation;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Camera camera => gameObject.camera;
		public AudioSource audio => gameObject.audio;
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponentInChildren(Type t) => gameObject.GetComponentInChildren(t);
		public void SendMessage(string method) => gameObject.SendMessage(method);
		public void SendMessage(string method, object arg) => gameObject.SendMessage(method, arg);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool startCalled;
		internal int guiDepth;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
			set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 point) { var d = point - position; if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d, Vector3.up); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
