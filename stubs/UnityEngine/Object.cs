// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject). Scenes and prefabs do not exist here: what they would have held
// is made blank on demand (see DESIGN.md, "The engine stand-in").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Models Unity's scene objects in memory. A GameObject owns a list of components with its
	/// RectTransform first, and a destroyed flag makes an object compare equal to null. Lifecycle
	/// events, destruction, coroutines and scene searches are passed to Host. Lookups that find
	/// nothing often make a blank object or component instead of returning null.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public int GetInstanceID() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child's root is marked as well, whereas Unity keeps only root objects and logs a
			// warning when given a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return Host.FindObjects(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return Host.FindObjects(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Host.FindObjects(typeof(T)).Cast<T>().ToArray(); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Cloner.Clone(original, parent, worldPositionStays); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			var o = Cloner.Clone(original, parent, false);
			var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		RectTransform transformValue;
		public string tag = "Untagged";
		public int layer;
		public HideFlags hideFlags;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, null, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, Transform parent, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transformValue = new RectTransform();
			transformValue.gameObject = this;
			components.Add(transformValue);
			if (parent != null) transformValue.SetParent(parent, false);
			else if (!asset) Host.roots.Add(transformValue);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { for (var t = transformValue; t != null; t = (RectTransform)t.parent) if (!t.gameObject.activeSelfValue) return false; return true; }
		}
		internal bool InScene { get { return !destroyed && !transformValue.root.gameObject.isAsset; } }
		internal bool Live { get { return InScene && activeInHierarchy; } }
		public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = Live;
			activeSelfValue = value;
			bool now = Live;
			if (!was && now) Host.Activate(transformValue);
			else if (was && !now) Host.Deactivate(transformValue);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) return transformValue;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && !req.IsAbstract && Find(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Filler.Fill(c);
			if (Live) Host.Awaken(c);
			return c;
		}

		internal Component Find(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		internal static bool Creatable(Type type)
		{
			return !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type) && !type.ContainsGenericParameters;
		}

		/// <summary>Returns the component, adding a blank one when the object lacks it (for concrete types).</summary>
		public Component GetComponent(Type type)
		{
			// Unity's GetComponent returns null for a missing component; here a concrete type is
			// added, filled by Filler and, on a live object, awakened through Host.
			var c = Find(type);
			if (c == null && Creatable(type)) c = AddComponent(type);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		}
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (var t in transformValue.SelfAndDescendants())
			{
				if (!includeInactive && t.gameObject != this && !t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.Find(typeof(T));
				if (c != null) return (T)(object)c;
			}
			// Falling back to GetComponent adds a concrete T to this object when nothing in the
			// hierarchy has one, whereas Unity returns null. GetComponentInParent below does the
			// same.
			return GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (var t in transformValue.SelfAndDescendants())
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				list.AddRange(t.gameObject.GetComponents<T>());
			}
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.parent)
			{
				var c = t.gameObject.Find(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return GetComponent<T>();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// options is ignored, whereas Unity reports an error under RequireReceiver when no
		/// component has the method.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) Host.CallByName(mb, methodName, value);
		}
		public void BroadcastMessage(string methodName, object value = null)
		{
			foreach (var t in transformValue.SelfAndDescendants().ToList()) t.gameObject.SendMessage(methodName, value);
		}

		/// <summary>Finds an active object by name or path; an inactive one when no active one has it; else makes a blank one.</summary>
		public static GameObject Find(string name)
		{
			var path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			GameObject hit = null;
			if (slash >= 0)
			{
				var root = Host.roots.FirstOrDefault(r => r.name == first && !r.destroyed);
				hit = (root ?? new GameObject(first).transform).Find(path.Substring(slash + 1)).gameObject;
				return hit;
			}
			var all = Host.SceneObjects().Where(g => g.name == name).ToList();
			hit = all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
			// Unity's GameObject.Find never returns an inactive object and gives null when nothing
			// matches; this stub falls back to an inactive match and then creates a new root
			// object.
			return hit ?? new GameObject(name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag yields an empty array here, whereas Unity throws a UnityException
			// for a tag that is not defined.
			return Host.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
		/// <summary>
		/// The type argument is ignored and the object has only its transform, whereas Unity's
		/// CreatePrimitive adds a mesh filter, a renderer and a collider for the chosen shape.
		/// </summary>
		public static GameObject CreatePrimitive(int type) { return new GameObject("Primitive"); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public bool CompareTag(string t) { return go.CompareTag(t); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null) { go.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && go != null && go.Live)
				{
					if (value) Host.Enable(mb); else Host.Disable(mb);
				}
			}
		}
		public bool isActiveAndEnabled { get { return enabledValue && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var r = Host.CallByName(this, methodName, value) as IEnumerator;
			return r == null ? null : Host.StartCoroutine(this, r, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, c => c.Root == routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, c => c.MethodName == methodName); }
		public void StopAllCoroutines() { Host.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Host.StartCoroutine(this, Host.Delayed(this, methodName, time, -1), "Invoke:" + methodName); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.StartCoroutine(this, Host.Delayed(this, methodName, time, repeatRate), "Invoke:" + methodName); }
		public void CancelInvoke() { Host.StopCoroutines(this, c => c.MethodName != null && c.MethodName.StartsWith("Invoke:")); }
		public void CancelInvoke(string methodName) { Host.StopCoroutines(this, c => c.MethodName == "Invoke:" + methodName); }
		public bool IsInvoking(string methodName) { return Host.HasCoroutine(this, "Invoke:" + methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// The instance is named after its type, whereas Unity's CreateInstance leaves the name
		/// empty.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = type.Name; Filler.FillAsset(o); Host.CallByName(o, "OnEnable", null); return o; }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
		public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// These attribute stubs discard their constructor arguments, whereas Unity's keep them in
	/// public fields such as header and tooltip.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
}
