// Stand-in for the iTween tweening library (global class iTween : MonoBehaviour): only the calls and
// hash keys the game uses. Each call adds an iTween component to the target that steps the tween
// by Time.deltaTime each frame and then calls onupdate / oncomplete (delegates, or method names on
// onupdatetarget / oncompletetarget, with oncompleteparams).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutCubic, easeInExpo, easeInOutQuint }
	public enum LoopType { pingPong }

	Hashtable args;
	Action<float> apply;
	Func<float, object> value;
	float delay, time, elapsed;
	EaseType ease;
	bool pingPong, back;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		// With an odd count of arguments the last key is dropped silently, whereas iTween logs an
		// error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>from から to まで数値を変え、onupdate に float で渡す。</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
		Launch(target, args, p => { }, p => from + (to - from) * p);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 start = local ? t.localPosition : t.position;
		Action<Vector3> set = v => { if (local) t.localPosition = v; else t.position = v; };
		if (args.Contains("path"))
		{
			var points = ((Vector3[])args["path"]).ToList();
			if (!args.Contains("movetopath") || (bool)args["movetopath"]) points.Insert(0, start);
			// The points are joined by straight segments, each taking an equal share of the time,
			// whereas iTween moves along a curved spline through them.
			Launch(target, args, p => set(OnPath(points.ToArray(), p)), null);
			return;
		}
		Vector3 end = Axes(args, args.Contains("position") ? (Vector3)args["position"] : start);
		Launch(target, args, p => set(Vector3.Lerp(start, end, p)), null);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		Vector3 start = t.localScale, end = Axes(args, start);
		Launch(target, args, p => t.localScale = Vector3.Lerp(start, end, p), null);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		var t = target.transform;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 start = local ? t.localEulerAngles : t.eulerAngles, end = Axes(args, start);
		Launch(target, args, p =>
		{
			// Each Euler angle is lerped as a plain number, so 350 to 10 turns back through 340
			// degrees, whereas iTween takes the shorter 20-degree way.
			var v = Vector3.Lerp(start, end, p);
			if (local) t.localEulerAngles = v; else t.eulerAngles = v;
		}, null);
	}

	/// <summary>子も含めたスプライトと UI の透明度を "a" まで変える。</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = Convert.ToSingle(args["a"]);
		var sprites = target.GetComponentsInChildren<SpriteRenderer>().Select(s => new { s, a = s.color.a }).ToList();
		var graphics = target.GetComponentsInChildren<Graphic>().Select(g => new { g, a = g.color.a }).ToList();
		Launch(target, args, p =>
		{
			foreach (var x in sprites) x.s.color = WithAlpha(x.s.color, Mathf.Lerp(x.a, alpha, p));
			foreach (var x in graphics) x.g.color = WithAlpha(x.g.color, Mathf.Lerp(x.a, alpha, p));
		}, null);
	}

	/// <summary>"x"/"y"/"z" の幅で揺らし、最後に元の位置へ戻す。</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		var t = target.transform;
		Vector3 origin = t.localPosition, amount = Axes(args, Vector3.zero);
		Launch(target, args, p =>
		{
			if (p >= 1f) { t.localPosition = origin; return; }
			float k = 1f - p;
			t.localPosition = origin + new Vector3(
				UnityEngine.Random.Range(-1f, 1f) * amount.x * k, UnityEngine.Random.Range(-1f, 1f) * amount.y * k, UnityEngine.Random.Range(-1f, 1f) * amount.z * k);
		}, null);
	}

	/// <summary>target の動いている tween をすべて止める。</summary>
	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, Action<float> apply, Func<float, object> value)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.value = value;
		tween.apply = apply;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		// With no easetype this eases linearly, whereas iTween defaults to easeOutExpo.
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		// Any looptype value, even loop or none, turns on ping-pong here; in iTween, loop restarts
		// from the start and none plays once.
		tween.pingPong = args.Contains("looptype");
	}

	void Update()
	{
		// A copy made by Instantiate carries no tween.
		if (args == null) { Destroy(this); return; }
		if (delay > 0f) { delay -= Time.deltaTime; return; }
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float p = Ease(back ? 1f - t : t);
		apply(p);
		if (value != null) Call("onupdate", "onupdatetarget", value(p));
		else if (args.Contains("onupdate")) Call("onupdate", "onupdatetarget", null);
		if (t < 1f) return;
		if (pingPong) { back = !back; elapsed = 0f; return; }
		enabled = false;
		Destroy(this);
		Call("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeInOutQuint: return t < 0.5f ? 16f * Mathf.Pow(t, 5f) : 1f - Mathf.Pow(-2f * t + 2f, 5f) / 2f;
			default: return t;
		}
	}

	/// <summary>delegate ならそのまま、名前なら対象オブジェクトのコンポーネントのメソッドを呼ぶ。</summary>
	void Call(string key, string targetKey, object arg)
	{
		var handler = args[key];
		if (handler is Action<object> action) { action(arg); return; }
		if (!(handler is string name)) return;
		var target = args[targetKey] as GameObject ?? gameObject;
		foreach (var mb in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = null;
			for (var type = mb.GetType(); type != null && m == null; type = type.BaseType)
				m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			if (m == null) continue;
			var ps = m.GetParameters();
			if (ps.Length == 0) m.Invoke(mb, null);
			else m.Invoke(mb, new[] { arg is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(arg, ps[0].ParameterType) : arg });
		}
	}

	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	static Vector3 OnPath(Vector3[] points, float p)
	{
		if (points.Length == 1) return points[0];
		float f = p * (points.Length - 1);
		int i = Mathf.Min(points.Length - 2, Mathf.FloorToInt(f));
		return Vector3.Lerp(points[i], points[i + 1], f - i);
	}

	static Color WithAlpha(Color c, float a) { return new Color(c.r, c.g, c.b, a); }
}
