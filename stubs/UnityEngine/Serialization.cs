// Stand-in for what Unity's scene and prefab serialization would have supplied: blank values for
// the serialized fields that no scene fills (Filler), and Instantiate's deep copy (Cloner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds the fields Unity would serialize and caches them per type; Filler gives null ones on
	/// new components and assets a blank value, and Cloner serves Instantiate by first building
	/// every copied GameObject and component, then copying fields so that references into the
	/// copied hierarchy point at the copies.
	/// </summary>
	internal static class Serialized
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
		internal static readonly Assembly Engine = typeof(Object).Assembly;

		/// <summary>The fields Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized], declared outside the engine.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (cache.TryGetValue(type, out var f)) return f;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t.Assembly != Engine; t = t.BaseType)
				foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!fi.IsInitOnly && !fi.IsNotSerialized && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true))
						&& !typeof(Delegate).IsAssignableFrom(fi.FieldType))
						list.Add(fi);
			return cache[type] = list.ToArray();
		}
		internal static bool PlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
				&& !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
	}

	/// <summary>Gives each null serialized field of an engine type a blank value, as a scene would have held one
/// (and, as Unity's serializer does, an empty List and a new [Serializable] object).</summary>
	internal static class Filler
	{
		static readonly List<Type> filling = new List<Type>();

		internal static void Fill(Component c) { Fill(c, c.transform, c.gameObject.isAsset); }
		internal static void FillAsset(ScriptableObject o) { Fill(o, null, true); }

		static void Fill(object target, Transform owner, bool asset)
		{
			var type = target.GetType();
			if (filling.Count > 6 || filling.Contains(type)) return;
			filling.Add(type);
			try
			{
				foreach (var f in Serialized.Fields(type))
					if (f.GetValue(target) == null)
					{
						var v = Blank(f.FieldType, f.Name, owner, asset);
						if (v != null) f.SetValue(target, v);
					}
			}
			finally { filling.Remove(type); }
		}

		static object Blank(Type t, string name, Transform owner, bool asset)
		{
			// A GameObject, Component or ScriptableObject field left null gets a newly made object
			// here, a child of the owner where there is one, whereas Unity leaves an unassigned
			// reference null.
			if (t == typeof(GameObject)) return Child(name, owner, asset);
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (!GameObject.Creatable(t) || filling.Contains(t)) return null;
				var go = Child(name, owner, asset);
				return t == typeof(Transform) || t == typeof(RectTransform) ? go.transform : go.AddComponent(t);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(t)) return t.IsAbstract || filling.Contains(t) ? null : ScriptableObject.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t)) return t.IsAbstract && t != typeof(Texture) ? null : UnityEngine.Blank.Asset(t, name);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (Serialized.PlainSerializable(t) && !filling.Contains(t))
			{
				var o = Activator.CreateInstance(t, true);
				Fill(o, owner, asset);
				return o;
			}
			return null;
		}
		static GameObject Child(string name, Transform owner, bool asset)
		{
			return owner != null ? new GameObject(name, owner, asset) : new GameObject(name, null, true);
		}
	}

	/// <summary>Instantiate: copies a hierarchy with its components' serialized fields; references inside the copied hierarchy point at the copies.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneObject(go, parent, worldPositionStays);
			if (original is Component c)
			{
				int index = c.gameObject.components.IndexOf(c);
				return CloneObject(c.gameObject, parent, worldPositionStays).components[index];
			}
			var copy = original.ShallowCopy();
			copy.destroyed = false;
			var none = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach (var f in Serialized.Fields(copy.GetType())) if (Copyable(f.FieldType)) f.SetValue(copy, Map(f.GetValue(original), none, 0));
			return copy;
		}

		static GameObject CloneObject(GameObject src, Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var dst = Copy(src, null, map, pairs);
			dst.name = src.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			if (parent != null)
			{
				dst.transform.SetParent(parent, worldPositionStays);
				dst.isAsset = false;
			}
			else
			{
				dst.isAsset = false;
				Host.roots.Add(dst.transform);
				if (dst.Live) Host.Activate(dst.transform);
			}
			return dst;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name, parent, true);
			dst.activeSelfValue = src.activeSelfValue;
			dst.tag = src.tag;
			dst.layer = src.layer;
			var st = (RectTransform)src.transform; var dt = (RectTransform)dst.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			dt.sizeDelta = st.sizeDelta; dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot;
			map[src] = dst; map[st] = dt;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = dst;
				if (c is Behaviour b) ((Behaviour)nc).enabledValue = b.enabledValue;
				dst.components.Add(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (var child in src.transform.children) if (!child.destroyed) Copy(child.gameObject, dt, map, pairs);
			return dst;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				if (t.Assembly != Serialized.Engine) continue;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, Map(f.GetValue(from), map, 0));
			}
			foreach (var f in Serialized.Fields(from.GetType()))
			{
				if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) || !Copyable(f.FieldType)) continue;
				f.SetValue(to, Map(f.GetValue(from), map, 0));
			}
		}

		static bool Copyable(Type t)
		{
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || Serialized.PlainSerializable(t);
		}

		static object Map(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || depth > 8) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var x in list) copy.Add(Map(x, map, depth + 1));
				return copy;
			}
			if (Serialized.PlainSerializable(t))
			{
				var copy = Activator.CreateInstance(t, true);
				foreach (var f in Serialized.Fields(t)) if (Copyable(f.FieldType)) f.SetValue(copy, Map(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}
}
