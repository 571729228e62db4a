// Stand-in for the Unity player loop: lifecycle messages, coroutines, deferred destruction and
// scene loads, stepped one frame at a time on a virtual clock (Time.deltaTime per frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Runs frames. The Player and the tests drive it; the game's code never calls it.</summary>
	public static class Host
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<int, Action>> laterQueue = new List<KeyValuePair<int, Action>>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static int frame;

		/// <summary>Destroys every object, coroutine and asset and resets the clock.</summary>
		public static void Reset()
		{
			foreach (var r in roots.ToList()) DestroyNow(r.gameObject);
			roots.Clear(); coroutines.Clear(); destroyQueue.Clear(); laterQueue.Clear(); behaviours.Clear();
			Resources.Clear();
			SceneManagement.SceneManager.Reset();
			Time.Reset();
			frame = 0;
		}

		/// <summary>Runs one frame: scene load, Start, Update, coroutines, clip events, LateUpdate, end of frame, destruction.</summary>
		public static void Frame()
		{
			frame++;
			Time.Advance();
			SceneManagement.SceneManager.ProcessPending();
			RunStarts();
			foreach (var mb in Running()) Call(mb, "Update");
			StepCoroutines(false);
			foreach (var a in laterQueue.Where(p => p.Key <= frame).ToList()) { laterQueue.Remove(a); Guard(a.Value); }
			foreach (var mb in Running()) Call(mb, "LateUpdate");
			StepCoroutines(true);
			foreach (var d in destroyQueue.Where(p => p.Value <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
		}
		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void Seconds(float seconds) { Frames(Mathf.CeilToInt(seconds / Time.deltaTime)); }
		/// <summary>Runs frames until the condition holds; false when it did not within maxFrames.</summary>
		public static bool Until(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
			return condition();
		}
		/// <summary>The player is closing: every behaviour gets OnApplicationQuit.</summary>
		public static void Quit()
		{
			foreach (var mb in behaviours.ToList()) if (!mb.destroyed) Call(mb, "OnApplicationQuit");
		}
		internal static void Later(int frames, Action a) { laterQueue.Add(new KeyValuePair<int, Action>(frame + frames, a)); }

		static IEnumerable<MonoBehaviour> Running()
		{
			return behaviours.Where(b => b.started && b.onEnabled && !b.destroyed).ToList();
		}
		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = behaviours.Where(b => !b.started && b.onEnabled && !b.destroyed).ToList();
				if (pending.Count == 0) return;
				foreach (var mb in pending)
				{
					if (mb.started || !mb.onEnabled || mb.destroyed) continue;
					mb.started = true;
					var r = CallResult(mb, "Start");
					if (r is IEnumerator e) StartCoroutine(mb, e, null);
				}
			}
		}

		static bool building;
		/// <summary>Builds a scene: objects made in build get no lifecycle messages until it returns;
		/// then each root is switched on in order, so every object exists before the first Awake.</summary>
		public static void Build(Action build)
		{
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (var r in roots.ToList()) if (r.gameObject.Live) Activate(r);
		}

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || building) return;
			mb.awoken = true;
			behaviours.Add(mb);
			Call(mb, "Awake");
			if (mb.enabledValue && mb.go.Live && !mb.destroyed) Enable(mb);
		}
		internal static void Enable(MonoBehaviour mb)
		{
			if (building) return;
			if (!mb.awoken) { Awaken(mb); return; }
			if (mb.onEnabled) return;
			mb.onEnabled = true;
			Call(mb, "OnEnable");
		}
		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Call(mb, "OnDisable");
		}
		internal static void Activate(Transform t)
		{
			if (building) return;
			foreach (var x in t.SelfAndDescendants().ToList())
			{
				if (!x.gameObject.Live) continue;
				foreach (var c in x.gameObject.components.ToList())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed || !x.gameObject.Live) continue;
					if (!mb.awoken) Awaken(mb);
					else if (mb.enabledValue) Enable(mb);
				}
			}
		}
		internal static void Deactivate(Transform t)
		{
			foreach (var x in t.SelfAndDescendants().ToList())
				foreach (var c in x.gameObject.components.ToList())
					if (c is MonoBehaviour mb && mb.onEnabled)
					{
						StopCoroutines(mb, co => true);
						Disable(mb);
					}
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			if (!destroyQueue.Any(p => ReferenceEquals(p.Key, obj))) destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var t = go.transform;
				foreach (var c in t.children.ToList()) DestroyNow(c.gameObject);
				foreach (var c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
				if (t.parentValue != null) t.parentValue.children.Remove(t); else roots.Remove(t);
				go.destroyed = true;
				t.destroyed = true;
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, co => true);
					if (mb.onEnabled) Disable(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>Every object of the loaded scenes, depth first in sibling order.</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var r in roots.ToList())
				foreach (var t in r.SelfAndDescendants()) if (!t.destroyed) yield return t.gameObject;
		}
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject)) return SceneObjects().Where(g => g.activeInHierarchy);
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}
		/// <summary>Active objects by name, topmost (last drawn) first: what a tap on that name reaches.</summary>
		public static GameObject FindActive(string name)
		{
			return SceneObjects().Where(g => g.name == name && g.activeInHierarchy).LastOrDefault();
		}
		public static IEnumerable<GameObject> ActiveObjects() { return SceneObjects().Where(g => g.activeInHierarchy); }

		// ---- messages ----
		static readonly Dictionary<(Type, string), Func<object, object, object>> methods = new Dictionary<(Type, string), Func<object, object, object>>();
		static Func<object, object, object> Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var f)) return f;
			MethodInfo m = null;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			if (m != null)
			{
				var self = Expression.Parameter(typeof(object)); var arg = Expression.Parameter(typeof(object));
				var ps = m.GetParameters();
				Expression call = Expression.Call(Expression.Convert(self, m.DeclaringType), m,
					ps.Select(p => (Expression)Expression.Convert(arg, p.ParameterType)));
				call = m.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : (Expression)Expression.Convert(call, typeof(object));
				var compiled = Expression.Lambda<Func<object, object, object>>(call, self, arg).Compile();
				f = ps.Length == 1 && ps[0].ParameterType.IsValueType
					? (o, a) => compiled(o, a ?? Activator.CreateInstance(ps[0].ParameterType))
					: compiled;
			}
			methods[(type, name)] = f;
			return f;
		}
		static void Call(MonoBehaviour mb, string name) { CallResult(mb, name); }
		static object CallResult(MonoBehaviour mb, string name)
		{
			var f = Method(mb.GetType(), name);
			if (f == null) return null;
			try { return f(mb, null); } catch (Exception e) { Debug.LogException(e); return null; }
		}
		internal static object CallByName(object target, string name, object arg)
		{
			var f = Method(target.GetType(), name);
			if (f == null) return null;
			try { return f(target, arg); } catch (Exception e) { Debug.LogException(e); return null; }
		}
		internal static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.Live)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
			co.Stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(c => c.Owner == owner && which(c)).ToList()) { c.Done = true; coroutines.Remove(c); }
		}
		internal static bool HasCoroutine(MonoBehaviour owner, string methodName)
		{
			return coroutines.Any(c => c.Owner == owner && c.MethodName == methodName && !c.Done);
		}
		internal static IEnumerator Delayed(MonoBehaviour mb, string method, float delay, float repeat)
		{
			yield return new WaitForSeconds(delay);
			do
			{
				CallByName(mb, method, null);
				if (repeat < 0) yield break;
				yield return new WaitForSeconds(repeat);
			} while (true);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var w = co.Waiting;
			if (co.LastFrame == frame && !(endOfFrame && w is WaitForEndOfFrame)) return false;
			switch (w)
			{
				case null: return !endOfFrame;
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds s: return !endOfFrame && Time.time >= co.WaitStart + s.seconds - 1e-4f;
				case Coroutine c: return c.Done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction y: return !y.keepWaiting;
				// WaitForFixedUpdate and any other object resume at the next Update like yield
				// null, since no physics step runs.
				default: return !endOfFrame;
			}
		}
		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.Done || co.Owner.destroyed) { coroutines.Remove(co); co.Done = true; continue; }
				if (!Ready(co, endOfFrame)) continue;
				Advance(co);
			}
		}
		/// <summary>Runs a coroutine up to its next wait; nested routines run at once and hand back when they end.</summary>
		static void Advance(Coroutine co)
		{
			co.LastFrame = frame;
			co.Waiting = null;
			while (!co.Done)
			{
				var top = co.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.Stack.Clear(); }
				if (co.Done) return;
				if (!more)
				{
					if (co.Stack.Count > 0) co.Stack.Pop();
					if (co.Stack.Count == 0) { co.Done = true; coroutines.Remove(co); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
				if (y is Coroutine c && c.Done) continue;
				if (y is AsyncOperation op && op.isDone) { co.Waiting = y; co.WaitStart = Time.time; return; }
				co.Waiting = y;
				co.WaitStart = Time.time;
				return;
			}
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Root;
		internal string MethodName;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal float WaitStart;
		internal int LastFrame;
		internal bool Done;
	}
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Jumps from 0.9 to 1 when done, whereas Unity's rises from 0 as loading goes on.
		/// </summary>
		public float progress { get { return done ? 1f : 0.9f; } }
		public bool allowSceneActivation = true;
		/// <summary>
		/// Priority has no effect here.
		/// </summary>
		public int priority;
	}
}
