// Stands in for Unity's Resources: prefabs and assets read from Resources/<path>.xml beside the
// binaries (format in DESIGN.md), each read once into an asset that is in no scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Load reads a file only once per path, builds it while Engine's asset-loading flag is set,
	/// restores the flag afterwards even on failure, and caches the root object, so every later
	/// load of that path returns the same object. Build first creates all objects and components
	/// and records each component's element, and only then sets members. A reference to any object
	/// in the tree, or to another resource by path, therefore resolves wherever it sits in the
	/// file.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
		public static string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type type)
		{
			GameObject go;
			if (!cache.TryGetValue(path, out go))
			{
				string file = Path.Combine(root, path + ".xml");
				if (!File.Exists(file)) return null;
				bool was = Engine.loadingAsset;
				Engine.loadingAsset = true;
				try { go = Build(XElement.Load(file)); }
				finally { Engine.loadingAsset = was; }
				cache[path] = go;
			}
			return type == typeof(GameObject) || type == typeof(Object) ? (Object)go : go.GetComponent(type);
		}

		/// <summary>
		/// This frees nothing and returns an operation that is already done; Unity unloads assets
		/// that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		/// <summary>Builds a GameObject tree from XML: one GameObject element, or a Scene element
		/// whose children are the scene's root objects (the host's scene builders use this).</summary>
		public static GameObject Build(XElement element)
		{
			var fields = new List<KeyValuePair<Component, XElement>>();
			var roots = element.Name.LocalName == "Scene"
				? element.Elements("GameObject").Select(e => Create(e, null, fields)).ToList()
				: new List<GameObject> { Create(element, null, fields) };
			foreach (var pair in fields)
				foreach (XAttribute a in pair.Value.Attributes())
					SetMember(pair.Key, a.Name.LocalName, a.Value, roots);
			return roots.FirstOrDefault();
		}

		static GameObject Create(XElement e, Transform parent, List<KeyValuePair<Component, XElement>> fields)
		{
			GameObject go = new GameObject((string)e.Attribute("name") ?? "GameObject");
			go.tag = (string)e.Attribute("tag") ?? "Untagged";
			go.layer = (int?)e.Attribute("layer") ?? 0;
			go.activeSelfFlag = (bool?)e.Attribute("active") ?? true;
			// A child's position, rotation and scale are local, as in a prefab; one without them sits at its parent's origin.
			if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; go.transform.localRotation = Quaternion.identity; go.transform.localScale = Vector3.one; }
			if (e.Attribute("position") != null) go.transform.localPosition = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("position"), null);
			if (e.Attribute("rotation") != null) go.transform.localEulerAngles = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("rotation"), null);
			if (e.Attribute("scale") != null) go.transform.localScale = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("scale"), null);
			foreach (XElement c in e.Elements())
			{
				if (c.Name.LocalName == "GameObject") continue;
				Type type = FindType(c.Name.LocalName);
				if (type == null) throw new Exception("Resources: no component type " + c.Name.LocalName);
				Component comp = go.GetComponent(type);
				if (comp == null || type == typeof(Transform) || !(comp.GetType() == type)) comp = go.AddComponent(type);
				fields.Add(new KeyValuePair<Component, XElement>(comp, c));
			}
			foreach (XElement c in e.Elements("GameObject")) Create(c, go.transform, fields);
			return go;
		}

		internal static Type FindType(string name)
		{
			foreach (string script in new[] { "Assembly-CSharp", "Assembly-CSharp-firstpass" })
				try { Assembly.Load(script); } catch (IOException) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>Sets a public field or property from its text form.</summary>
		public static void SetMember(object target, string member, string text, List<GameObject> roots)
		{
			FieldInfo f = target.GetType().GetField(member);
			PropertyInfo p = f == null ? target.GetType().GetProperty(member) : null;
			if (f == null && p == null) throw new Exception("Resources: " + target.GetType().Name + " has no member " + member);
			Type type = f != null ? f.FieldType : p.PropertyType;
			object value = Parse(type, text, roots);
			if (f != null) f.SetValue(target, value); else p.SetValue(target, value, null);
		}

		static object Parse(Type type, string text, List<GameObject> roots)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string)) return text.Replace("\\n", "\n");
			if (type == typeof(int)) return int.Parse(text, inv);
			if (type == typeof(float)) return float.Parse(text, inv);
			if (type == typeof(bool)) return bool.Parse(text);
			if (type.IsEnum) return Enum.Parse(type, text);
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
			{
				float[] v = text.Split(',').Select(s => float.Parse(s, inv)).ToArray();
				if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
				if (type == typeof(Color)) return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
				return new Vector3(v[0], v[1], v[2]);
			}
			if (type.IsArray)
			{
				string[] parts = text.Length == 0 ? new string[0] : text.Split(',');
				Array a = Array.CreateInstance(type.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) a.SetValue(Parse(type.GetElementType(), parts[i].Trim(), roots), i);
				return a;
			}
			if (type == typeof(AudioClip)) return AudioClip.Placeholder(text);
			if (type == typeof(AnimationClip)) return AnimationClip.Placeholder(text);
			if (type == typeof(Mesh)) return Mesh.Named(text);
			if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Lookup(roots, text);
				if (go == null) throw new Exception("Resources: nothing at " + text);
				return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o = (Object)Activator.CreateInstance(type);
				o.name = text;
				return o;
			}
			throw new Exception("Resources: cannot read a " + type.Name);
		}

		static GameObject Lookup(List<GameObject> roots, string path)
		{
			if (path == ".") return roots[0];
			foreach (GameObject root in roots)
			{
				if (path == root.name) return root;
				Transform t = path.StartsWith(root.name + "/") ? root.transform.Find(path.Substring(root.name.Length + 1)) : null;
				if (t == null && roots.Count == 1) t = root.transform.Find(path);
				if (t != null) return t.gameObject;
			}
			return Load(path) as GameObject;
		}
	}
}
