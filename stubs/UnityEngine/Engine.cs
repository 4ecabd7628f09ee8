// Engine stand-in: what the Unity player itself does (the frame loop, messages, coroutines, plain box physics,
// level loading), and the host's handle on it: UnityEngine.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public class DrawnItem
		{
			public string Kind, Texture, Text;
			public Rect Rect;
			public bool Enabled;
			public override string ToString() => $"{Kind} {Rect} {Texture} {Text}{(Enabled ? "" : " (disabled)")}";
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public float until;
			public int frame;
			public Routine waitFor;
			public bool done;
		}

		public static float FrameTime = 1f / 30f;  // one frame of the host's, in seconds; Reset sets 30 a second again
		public static Action<string> SceneBuilder;
		public static List<DrawnItem> Drawn = new List<DrawnItem>();
		public static List<string> Log = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		static List<Routine> routines = new List<Routine>();
		static List<Action> posted = new List<Action>();
		static Dictionary<string, int> levels = new Dictionary<string, int>();
		static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static float fixedTime;
		static int frame;

		static Engine() => Reset(null);

		public static void Reset(string dataPath)
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); routines.Clear(); posted.Clear(); touching.Clear(); levels.Clear();
			Drawn = new List<DrawnItem>(); Log.Clear();
			Resources.cache.Clear();
			pendingLevel = null; frame = 0; fixedTime = 0; FrameTime = 1f / 30f;
			Time.time = 0; Time.deltaTime = 0; Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
			Input.mouse = Vector3.zero; Input.down = Input.held = false; Input.keyUp = KeyCode.None;
			GUI.ResetState(); GUI.depth = 0; GUI.click = null; GUI.pass = null;
			AudioListener.volume = 1; AudioListener.pause = false;
			// The fixed seed makes every reset replay the same random sequence, unlike Unity,
			// which seeds differently on each run.
			Random.rng = new System.Random(1);
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "trainbrain-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Reload();
		}

		public static void Post(Action a) => posted.Add(a);

		// ---- messages -------------------------------------------------------------------------------------------

		static MethodInfo Find(Type t, string name, bool withArg)
		{
			if (methods.TryGetValue((t, name, withArg), out var m)) return m;
			var all = new List<MethodInfo>();
			for (var k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				all.AddRange(k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1));
			m = all.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? (withArg ? all.FirstOrDefault() : null);
			return methods[(t, name, withArg)] = m;
		}

		internal static bool Has(Behaviour b, string name) => Find(b.GetType(), name, false) != null;

		internal static void Call(Behaviour b, string name, object arg = null, bool withArg = false)
		{
			if (!(b is MonoBehaviour) || b.destroyed) return;
			var m = Find(b.GetType(), name, withArg);
			if (m == null) return;
			try
			{
				var ps = m.GetParameters();
				var r = m.Invoke(b, ps.Length == 0 ? null : new[] { arg });
				// Any message whose method returns an IEnumerator starts a coroutine here, Update
				// included. Unity refuses Update as a coroutine.
				if (r is IEnumerator e && b is MonoBehaviour mb) StartRoutine(mb, e);
			}
			catch (Exception e) { Report(b.GetType().Name + "." + name, e is TargetInvocationException t ? t.InnerException : e); }
		}

		static void Report(string where, Exception e)
		{
			var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Debug.Log($"Exception in {where}: {e.GetType().Name}: {e.Message} {at}");
		}

		static List<Behaviour> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Behaviour>())
			.Where(b => b.enabled && !b.destroyed).ToList();

		static void Each(string message)
		{
			foreach (var b in Live())
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
				if (!b.startCalled) { b.startCalled = true; Call(b, "Start"); }
				Call(b, message);
			}
		}

		// ---- objects ---------------------------------------------------------------------------------------------

		internal static void DestroyObject(GameObject g)
		{
			if (g.destroyed) return;
			foreach (var ch in g.transform.children.ToList()) DestroyObject(ch.gameObject);
			foreach (var b in g.comps.OfType<Behaviour>().ToList()) Call(b, "OnDestroy");
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			g.transform.parentT?.children.Remove(g.transform);
			objects.Remove(g);
		}

		static GameObject Root(GameObject g) { var t = g.transform; while (t.parentT != null) t = t.parentT; return t.gameObject; }

		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (var g in objects.ToList()) if (!g.destroyed && !Root(g).keep) DestroyObject(g);
			Application.loadedLevelName = name;
			// Level numbers follow the order in which levels are first loaded, not a build list as
			// in Unity.
			if (!levels.ContainsKey(name)) levels[name] = levels.Count;
			Application.loadedLevel = levels[name];
			SceneBuilder?.Invoke(name);
		}

		// ---- coroutines ------------------------------------------------------------------------------------------

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner };
			if (e != null) { r.stack.Push(e); Advance(r); }
			else r.done = true;
			if (!r.done) routines.Add(r);
			return new Coroutine { routine = r };
		}

		static void Advance(Routine r)
		{
			r.until = 0; r.waitFor = null; r.frame = frame;
			while (true)
			{
				var top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(r.owner.GetType().Name + "." + RoutineName(top), e); r.done = true; return; }
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { r.done = true; return; }
					continue;
				}
				switch (top.Current)
				{
					case IEnumerator inner: r.stack.Push(inner); continue;
					case WaitForSeconds w: r.until = Time.time + w.seconds; return;
					case Coroutine c when c.routine != null && !c.routine.done: r.waitFor = c.routine; return;
					case Coroutine _: continue;
					default: return; // null, WWW (already done), anything else: next frame
				}
			}
		}

		static string RoutineName(IEnumerator e)
		{
			string n = e.GetType().Name; int a = n.IndexOf('<'), z = n.IndexOf('>');
			return a >= 0 && z > a ? n.Substring(a + 1, z - a - 1) : n;
		}

		static void RunRoutines()
		{
			foreach (var r in routines.ToList())
			{
				if (r.done) continue;
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { r.done = true; continue; }
				if (r.frame >= frame || Time.time < r.until || (r.waitFor != null && !r.waitFor.done)) continue;
				Advance(r);
			}
			routines.RemoveAll(r => r.done);
		}

		// ---- physics ---------------------------------------------------------------------------------------------

		static Rigidbody Body(Collider c)
		{
			for (var t = c.transform; t != null; t = t.parentT) if (t.gameObject.rigidbody is Rigidbody rb) return rb;
			return null;
		}

		static void Notify(Collider c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg);
			var rb = Body(c);
			if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg);
		}

		static void Physics(float dt)
		{
			foreach (var rb in objects.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null).ToList())
			{
				// Bodies only fall and drift, with no mass, drag or collision response. Two solid
				// colliders that meet pass through each other, where Unity's physics would push
				// them apart.
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
				rb.transform.position += rb.velocity * dt;
			}
			var cols = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider>()).ToList();
			var now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Vector3 pa = cols[i].transform.position, pb = cols[j].transform.position;
					Vector3 sa = cols[i].size, sb = cols[j].size;
					// Overlap is tested between axis-aligned boxes of each collider's size at its
					// object's position, ignoring rotation and scale. Unity uses the collider's
					// real shape and transform.
					if (Math.Abs(pa.x - pb.x) * 2 < Math.Abs(sa.x) + Math.Abs(sb.x) && Math.Abs(pa.y - pb.y) * 2 < Math.Abs(sa.y) + Math.Abs(sb.y)
						&& Math.Abs(pa.z - pb.z) * 2 < Math.Abs(sa.z) + Math.Abs(sb.z))
						now[(cols[i].id, cols[j].id)] = (cols[i], cols[j]);
				}
			foreach (var (k, (a, b)) in now)
			{
				if (touching.ContainsKey(k)) continue;
				// A trigger pair gets its events even when neither object has a Rigidbody, whereas
				// Unity sends trigger messages only when one of them has one.
				if (a.isTrigger || b.isTrigger) { Notify(a, "OnTriggerEnter", b); Notify(b, "OnTriggerEnter", a); }
				else if (Body(a) != null || Body(b) != null)
				{
					Notify(a, "OnCollisionEnter", new Collision { collider = b });
					Notify(b, "OnCollisionEnter", new Collision { collider = a });
				}
			}
			foreach (var (k, (a, b)) in touching)
			{
				// Only trigger pairs get an exit message. A solid pair that separates gets no
				// OnCollisionExit, and no pair ever gets a Stay message, unlike in Unity.
				if (now.ContainsKey(k) || !(a.isTrigger || b.isTrigger)) continue;
				if (!a || !b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				Notify(a, "OnTriggerExit", b); Notify(b, "OnTriggerExit", a);
			}
			touching = now;
		}

		// ---- the frame -------------------------------------------------------------------------------------------

		public static void Step()
		{
			frame++;
			// This real time is simulated: each step adds FrameTime, whatever the time scale, and
			// the wall clock plays no part.
			Time.realtimeSinceStartup += FrameTime;
			var todo = posted; posted = new List<Action>();
			foreach (var a in todo)
				try { a(); } catch (Exception e) { Report("Engine.Post", e); }

			// As in Unity, every behaviour new to the scene has its Start before the frame's first FixedUpdate or Update.
			foreach (var b in Live())
				if (!b.startCalled && !b.destroyed && b.gameObject.activeInHierarchy) { b.startCalled = true; Call(b, "Start"); }

			float end = Time.time + FrameTime * Time.timeScale;
			while (fixedTime + Time.fixedDeltaTime <= end + 1e-6f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = fixedTime; Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics(Time.fixedDeltaTime);
			}
			Time.time = end; Time.deltaTime = FrameTime * Time.timeScale;

			Each("Update");
			foreach (var an in objects.Where(g => g.activeInHierarchy).Select(g => g.animation).Where(a => a != null).ToList()) an.Tick(Time.deltaTime);
			RunRoutines();
			Each("LateUpdate");

			var drawn = new List<DrawnItem>();
			GUI.pass = drawn; GUI.clickTaken = false;
			// Lower GUI.depth is in front and sees the click first (each behaviour keeps the depth its OnGUI set).
			foreach (var b in Live().Where(b => Has(b, "OnGUI")).OrderBy(b => b.guiDepth).ToList())
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
				if (!b.startCalled) { b.startCalled = true; Call(b, "Start"); }
				GUI.ResetState(); GUI.depth = b.guiDepth;
				// OnGUI runs once per frame here. Unity calls it several times a frame, once for
				// each GUI event such as layout, repaint and mouse input.
				Call(b, "OnGUI");
				b.guiDepth = GUI.depth;
			}
			GUI.pass = null; GUI.click = null;
			Drawn = drawn;

			Input.down = false; Input.keyUp = KeyCode.None;
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Step();
		}

		// ---- the host's input ------------------------------------------------------------------------------------

		static void Mouse(float x, float y) => Input.mouse = new Vector3(x, Screen.height - y, 0);

		public static void Click(float x, float y)
		{
			Mouse(x, y); Input.down = Input.held = true; GUI.click = new Vector2(x, y);
			Step();
			Input.held = false;
			Step();
		}

		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Mouse(x1, y1); Input.down = Input.held = true;
			Step();
			for (int i = 1; i <= 10; i++) { Mouse(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10); Step(); }
			Input.held = false;
			Step();
		}

		public static void Tap(string objectName)
		{
			var g = GameObject.Find(objectName);
			if (g == null) Debug.Log("Tap: no active GameObject " + objectName);
			else g.SendMessage("OnMouseUp");
			Step();
		}

		public static void Key(KeyCode k) { Input.keyUp = k; Step(); }

		public static void Pause(bool paused)
		{
			foreach (var b in Live()) Call(b, "OnApplicationPause", paused, true);
		}

		public static void SendMessage(string objectName, string method, string arg)
		{
			var g = GameObject.Find(objectName);
			if (g == null) Debug.Log($"SendMessage: no GameObject {objectName} for {method}");
			else g.SendMessage(method, arg);
		}
	}
}
