// Stands in for the Unity player's loop: the live objects, lifecycle calls in Unity's order,
// coroutines, invokes, end-of-frame destruction, cloning and scene loading. The host (Player)
// registers scene builders and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }
		class Pending { public Object obj; public float at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Pending> destroyQueue = new List<Pending>();
		static readonly List<GameObject> toWake = new List<GameObject>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly HashSet<MonoBehaviour> enabledCalled = new HashSet<MonoBehaviour>();
		internal static bool loadingAsset;
		static int building;
		static float fixedAccumulator;
		static string pendingLevel;

		/// <summary>Scene builders by name; the build index is the registration order.</summary>
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Holds back Awake/OnEnable until EndBuild, as Unity does while it deserialises a scene.</summary>
		public static void BeginBuild() { building++; }
		public static void EndBuild()
		{
			if (--building > 0) return;
			while (toWake.Count > 0)
			{
				GameObject go = toWake[0];
				toWake.RemoveAt(0);
				if (go.live) Activated(go);
			}
		}

		/// <summary>Clears every object and all engine state, as a fresh player start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); toWake.Clear(); scenes.Clear();
			enabledCalled.Clear();
			building = 0; fixedAccumulator = 0; pendingLevel = null;
			Time.Reset();
			Application.loadedLevelName = "";
			Input.Reset();
			GUI.Reset();
			Resources.cache.Clear();
			Physics.Reset();
			Renderer.visible.Clear();
			PlayerPrefs.Load();
		}

		// ---- lifecycle ----
		internal static void Walk(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, action);
		}

		internal static void Activated(GameObject go)
		{
			if (building > 0) { toWake.Add(go); return; }
			Walk(go, g => { if (g.live) foreach (Component c in g.components.ToArray()) Wake(c); });
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			Animation anim = c as Animation;
			ParticleSystem ps = c as ParticleSystem;
			AudioSource audio = c as AudioSource;
			// Animations, particle systems and audio sources play when their object becomes live (Unity's play-automatically / play-on-awake).
			if ((anim != null || ps != null || audio != null) && !c.destroyed)
			{
				if (building > 0) toWake.Add(c.gameObject);
				else if (c.gameObject.live) { if (anim != null) anim.AutoPlay(); else if (ps != null) ps.Play(); else audio.Enabled(true); }
			}
			if (mb == null || mb.destroyed) return;
			if (building > 0) { toWake.Add(mb.gameObject); return; }
			if (!mb.gameObject.live) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.live && enabledCalled.Add(mb)) Call(mb, "OnEnable", null);
		}

		internal static void Deactivated(GameObject go)
		{
			Walk(go, g =>
			{
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
					if (enabledCalled.Remove(mb)) Call(mb, "OnDisable", null);
				}
			});
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.enabled) Wake(mb);
			else if (enabledCalled.Remove(mb)) Call(mb, "OnDisable", null);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!byName.TryGetValue(name, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				byName[name] = m;
			}
			return m;
		}

		/// <summary>Calls a script method by name, as Unity's messages do; an exception is printed and swallowed.</summary>
		internal static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				// Unlike Unity's SendMessage, which reports a wrong argument type, an argument of
				// another type is converted here with Convert.ChangeType, so a string "3" reaches
				// an int parameter as 3.
				if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
				object r = m.Invoke(c, ps.Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { Error(e.InnerException); }
			catch (ArgumentException e) { Error(e); }
			return true;
		}

		/// <summary>
		/// Prints only the exception type, message and first stack line, where Unity logs the whole
		/// trace.
		/// </summary>
		internal static void Error(Exception e) { Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim()); }

		static MonoBehaviour[] running = new MonoBehaviour[0];

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in running) if (mb.started && mb.gameObject.live && mb.enabled && !mb.destroyed) Call(mb, message, null);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, methodName = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			try
			{
				while (co.stack.Count > 0)
				{
					IEnumerator top = co.stack.Peek();
					if (!top.MoveNext()) { co.stack.Pop(); continue; }
					object y = top.Current;
					if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
					co.waitingOn = y is WaitForSeconds ? (object)(Time.time + ((WaitForSeconds)y).seconds) : y;
					return;
				}
			}
			catch (Exception e) { Error(e); }
			co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitingOn is float) return Time.time >= (float)co.waitingOn - 0.0001f;
			if (co.waitingOn is Coroutine) return ((Coroutine)co.waitingOn).done;
			// Any other yielded object, whatever its kind, is ready at the next coroutine pass
			// after Update; Unity resumes WaitForEndOfFrame and WaitForFixedUpdate at other points
			// in the frame.
			return true;
		}

		// ---- frames ----
		/// <summary>Runs one frame of 0.02 s game time (scaled by Time.timeScale).</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			running = objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour mb in running)
				if (!mb.started && mb.gameObject.live && mb.enabled) { mb.started = true; Call(mb, "Start", null); }
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 0.0001f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && (co.owner == null || co.owner.destroyed)) co.done = true;
				else if (!co.done && Ready(co)) Resume(co);
			coroutines.RemoveAll(co => co.done);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.at - 0.0001f) continue;
				if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 0.0001f);
				Call(inv.owner, inv.method, null);
			}
			Each("LateUpdate");
			Renderer.Render();
			GUI.BeginFrame();
			Each("OnGUI");
			GUI.EndFrame();
			EndOfFrame();
		}

		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new Pending { obj = obj, at = Time.time + t }); }

		static void EndOfFrame()
		{
			foreach (Pending p in destroyQueue.ToArray())
				if (Time.time >= p.at - 0.0001f) { destroyQueue.Remove(p); DestroyNow(p.obj); }
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (enabledCalled.Remove(mb)) Call(mb, "OnDisable", null);
					if (mb.awoken) Call(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			Walk(go, g =>
			{
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					if (enabledCalled.Remove(mb)) Call(mb, "OnDisable", null);
			});
			Walk(go, g =>
			{
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					if (mb.awoken) Call(mb, "OnDestroy", null);
			});
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			Walk(go, g =>
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			});
		}

		// ---- scenes ----
		internal static void LoadLevel(string name) { pendingLevel = name; }

		/// <summary>Loads a scene now: destroys what is not kept, then runs the scene's builder.</summary>
		public static void LoadNow(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered"); return; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep && !go.destroyed) DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			Console.WriteLine("[scene] " + name);
			BeginBuild();
			try { scenes[index].Value(); }
			finally { EndBuild(); }
		}

		/// <summary>Host hooks: every object in the scene, and an object's hierarchy path.</summary>
		public static IEnumerable<GameObject> AllObjects { get { return objects.ToArray(); } }
		public static string PathOf(GameObject go) { return Path(go); }

		internal static string Path(GameObject go)
		{
			return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
		}

		// ---- cloning ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) return original.ShallowCopy();
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			BeginBuild();
			bool wasAsset = loadingAsset;
			loadingAsset = false;
			try
			{
				GameObject copy = CopyTree(source, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) { copy.transform.localPosition = position.Value; copy.transform.localRotation = rotation.Value; }
				if (copy.live) Activated(copy);
				return map[original];
			}
			finally { loadingAsset = wasAsset; EndBuild(); }
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelfFlag = source.activeSelfFlag;
			Transform t = copy.transform, s = source.transform;
			if (parent != null) parent.children.Add(t);
			typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, parent);
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			map[source] = copy;
			map[s] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children) CopyTree(child.gameObject, t, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineType = type.Assembly == typeof(Engine).Assembly;
					if (!engineType && !f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					if (f.IsNotSerialized && !engineType) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour) ((Behaviour)to).enabledFlagValue = ((Behaviour)from).enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Other objects are shared by reference with the original. Unity deep-copies
			// serializable nested classes and leaves fields of types it does not serialize, such
			// as dictionaries, at the clone's own initial value; here only arrays and generic
			// lists are copied.
			return value;
		}
	}
}
