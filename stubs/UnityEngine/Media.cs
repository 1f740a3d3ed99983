// Stands in for Unity's rendering, audio and animation, plainly: cameras and renderer
// visibility, lights and render settings, meshes and materials, particle systems, audio sources
// that print what they play (playOnAwake ones when enabled), and legacy animation with named clips. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
		public static Camera current { get; internal set; }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
			float x = (position.x / Screen.width * 2 - 1) * t * aspect, y = (position.y / Screen.height * 2 - 1) * t;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		internal bool Sees(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
			return p.z > nearClipPlane && p.z < farClipPlane && Math.Abs(p.x) <= p.z * t * aspect && Math.Abs(p.y) <= p.z * t;
		}
	}

	public class Renderer : Behaviour
	{
		internal static readonly HashSet<Renderer> visible = new HashSet<Renderer>();
		public Material material;
		public bool isVisible { get { return visible.Contains(this); } }

		/// <summary>Works out what the main camera sees and sends the visibility messages.</summary>
		internal static void Render()
		{
			Camera cam = Camera.main;
			Camera.current = cam;
			foreach (Renderer r in Engine.objects.Where(g => g.live).SelectMany(g => g.components.OfType<Renderer>()).ToArray())
			{
				bool sees = cam != null && r.enabled && cam.Sees(r.transform.position);
				if (sees && visible.Add(r)) r.gameObject.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
				else if (!sees && visible.Remove(r)) r.gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				if (sees && !r.destroyed) r.gameObject.SendMessage("OnWillRenderObject", SendMessageOptions.DontRequireReceiver);
			}
			visible.RemoveWhere(r => !r || !r.gameObject.live);
			Camera.current = null;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
	}

	public class Material : Object { }

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])points.Clone(); } set { points = (Vector3[])value.Clone(); } }
		/// <summary>A blank mesh by name, but for Unity's built-in Quad: the four corners of a unit square facing -z.</summary>
		internal static Mesh Named(string name)
		{
			Mesh m = new Mesh { name = name };
			if (name == "Quad") m.points = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
			return m;
		}
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = new Color(1, 1, 1);
		public LightShadows shadows;
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Material skybox;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	/// <summary>A particle system counts as alive for its duration after it is enabled or played.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float startedAt = float.NaN;
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = float.NegativeInfinity; }
		public bool IsAlive(bool withChildren)
		{
			if (float.IsNaN(startedAt)) startedAt = Time.time;
			if (Time.time - startedAt < duration) return true;
			return withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		/// <summary>A blank clip: a name and a length ("name" or "name:seconds").</summary>
		public static AudioClip Placeholder(string text)
		{
			string[] p = text.Split(':');
			return new AudioClip { name = p[0], length = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1f };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true, mute;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Console.WriteLine("[audio] " + (clip == null ? "(no clip)" : clip.name)); }
		public void PlayOneShot(AudioClip c) { Console.WriteLine("[audio] " + c.name); }
		public void Stop() { isPlaying = false; }
		/// <summary>Plays its clip when it goes live or is enabled with playOnAwake, and stops when disabled, as Unity does.</summary>
		internal void Enabled(bool on) { if (!on) Stop(); else if (playOnAwake && clip != null && enabled && gameObject.live && !isPlaying) Play(); }
	}

	public class AudioListener : Behaviour { }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length { get; private set; }
		public WrapMode wrapMode;
		public static AnimationClip Placeholder(string text)
		{
			string[] p = text.Split(':');
			return new AnimationClip { name = p[0], length = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1f };
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float length { get { return clip.length; } }
	}

	/// <summary>Legacy animation: named clips in order, a default clip, and what is playing.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		string playing;
		float endsAt;

		/// <summary>Plays the default clip when the object becomes live, as Unity does.</summary>
		internal void AutoPlay() { if (playAutomatically && enabled && !isPlaying) Play(); }

		public IEnumerator GetEnumerator() { return clips.Select(c => new AnimationState { name = c.name, clip = c }).GetEnumerator(); }
		public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c.name == name); }
		public AnimationState this[string name] { get { AnimationClip c = GetClip(name); return c == null ? null : new AnimationState { name = name, clip = c }; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationClip c = GetClip(name);
			if (c == null) return false;
			playing = name;
			endsAt = Time.time + c.length;
			return true;
		}
		public void Stop() { playing = null; }
		public bool isPlaying { get { return playing != null && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.ClampForever || Time.time < endsAt); } }
		public bool IsPlaying(string name) { return isPlaying && playing == name; }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}
}
