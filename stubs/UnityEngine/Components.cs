// Engine stand-in: UnityEngine's components (Camera, Animation, Renderer, Rigidbody, Collider, AudioSource),
// its assets (Texture, Texture2D, Font, AudioClip, TextAsset, Material) and Resources.Load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = 1 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = Screen.width, h = Screen.height;
			return new Vector3((v.x * f * h / w / v.z + 1) / 2 * w, (v.y * f / v.z + 1) / 2 * h, v.z);
		}
	}

	public class AnimationEvent { public float time; public string functionName; }

	public class AnimationClip : Object
	{
		public float length;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public class Animation : Behaviour
	{
		readonly List<(string name, AnimationClip clip)> clips = new List<(string, AnimationClip)>();
		AnimationClip current;
		float t, length;
		bool playing;
		public bool isPlaying => playing;
		public void AddClip(AnimationClip clip, string name) { clip.name = name; clips.Add((name, clip)); }
		public bool Play() => Begin(clips.Count > 0 ? clips[0].clip : null);
		/// <summary>
		/// A name with no clip still starts a one-second play and returns true, whereas Unity's
		/// Animation.Play returns false and plays nothing.
		/// </summary>
		public bool Play(string name) => Begin(clips.FirstOrDefault(c => c.name == name).clip);
		bool Begin(AnimationClip clip)
		{
			current = clip; t = 0; length = clip?.length ?? 1; playing = true;
			return true;
		}
		public void Stop() => playing = false;
		internal void Tick(float dt)
		{
			if (!playing) return;
			float from = t;
			t = Math.Min(t + dt, length);
			if (current != null)
				foreach (var e in current.events.ToList())
					if (e.time >= from && (e.time < t || (t >= length && e.time <= length))) gameObject.SendMessage(e.functionName);
			if (t >= length) playing = false;
		}
	}

	public class Material : Object { }
	public class Renderer : Component { public Material material; }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
	}

	public class Collider : Component
	{
		/// <summary>
		/// Each collider here is a box of this size centred on its object, whatever its kind. In
		/// Unity only BoxCollider has a size.
		/// </summary>
		public Vector3 size = Vector3.one;
		public bool isTrigger;
	}

	public class Collision { public Collider collider; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Once set, isPlaying never turns false, since no clip here ever ends. The overload with a
		/// delay ignores it, unlike Unity's AudioSource.
		/// </summary>
		public void Play() { isPlaying = clip != null; PlayClipAtPoint(clip, transform.position); }
		public void Play(ulong delay) => Play();
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip != null) Debug.Log("[audio] " + clip.name); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object { public string text { get; internal set; } }

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out var o)) return o;
			string root = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(root + ".png"))
			{
				var b = new byte[24];
				using (var f = File.OpenRead(root + ".png")) f.ReadExactly(b, 0, 24);
				o = new Texture2D { width = Be(b, 16), height = Be(b, 20) };
			}
			else if (File.Exists(root + ".wav")) o = new AudioClip();
			else if (File.Exists(root + ".ttf")) o = new Font();
			else if (File.Exists(root + ".txt")) o = new TextAsset { text = File.ReadAllText(root + ".txt") };
			else return null;
			o.name = path;
			return cache[path] = o;
		}
		static int Be(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

		public static Object Load(string path, Type type)
		{
			var o = Load(path);
			return type.IsInstanceOfType(o) ? o : null;
		}
	}
}
