// Stand-in for the iTween tweening plugin: each call adds an iTween component that tweens its GameObject on the frame clock.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these eight ease types exist here. The iTween plugin's EaseType also has others, such
	/// as easeInQuad and spring, so code that names one of those will not compile against this
	/// stub.
	/// </summary>
	public enum EaseType
	{
		easeOutQuad, easeInOutQuad,
		easeOutQuint,
		easeOutExpo,
		linear,
		easeOutBounce,
		easeOutBack,
		easeOutElastic,
	}

	public enum LoopType { none, loop, pingPong }

	// What a tween does; tweens of one kind on one object replace each other (value tweens never do).
	enum Kind { MoveTo, MoveBy, MoveAdd, RotateTo, ScaleTo, ScaleFrom, ShakeScale, ValueTo }

	Kind kind;
	Hashtable args;
	bool stopped, begun, reverse;
	float delay, duration, elapsed, lastEased;
	EaseType ease;
	LoopType loop;
	bool isLocal;
	bool hasX, hasY, hasZ;
	Vector3 amount, startValue, endValue;
	float fromValue, toValue;

	// ---- the called functions ----

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveAdd); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleFrom); }
	public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeScale); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }

	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
	}

	// Keys are compared without regard to case ("time" and "Time" are one key).
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: an odd number of arguments (keys and values must pair)");
			// An odd count gives an empty, case-insensitive table here. The plugin's Hash logs its
			// error and returns null instead.
			return table;
		}
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// ---- starting a tween ----

	static void Launch(GameObject target, Hashtable given, Kind kind)
	{
		if (target == null)
		{
			Debug.LogError("iTween." + kind + ": the target GameObject is null");
			return;
		}
		Hashtable args = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in given) args[entry.Key] = entry.Value;

		// A running tween of the same kind with the same arguments makes the new call a no-op
		// (so calling it every frame keeps one tween); with other arguments the old one is stopped.
		if (kind != Kind.ValueTo)
		{
			foreach (iTween other in target.GetComponents<iTween>())
			{
				if (other.stopped || Group(other.kind) != Group(kind)) continue;
				if (other.kind == kind && SameArgs(other.args, args)) return;
				if (other.kind == Kind.ShakeScale && other.begun) other.transform.localScale = other.startValue;
				other.Dispose();
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args);
	}

	static int Group(Kind k)
	{
		switch (k)
		{
			case Kind.MoveTo: case Kind.MoveBy: case Kind.MoveAdd: return 0;
			case Kind.ScaleTo: case Kind.ScaleFrom: return 1;
			case Kind.RotateTo: return 2;
			case Kind.ShakeScale: return 3;
			default: return 4;
		}
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry entry in a)
		{
			if (!b.ContainsKey(entry.Key)) return false;
			if (!Equals(entry.Value, b[entry.Key])) return false;
		}
		return true;
	}

	void Setup(Kind k, Hashtable a)
	{
		kind = k;
		args = a;
		// The duration comes only from "time" here, with a default of 1 second. The plugin's
		// "speed" argument, which it turns into a duration based on the distance to cover, is
		// ignored.
		duration = a.ContainsKey("time") ? Number(a["time"]) : 1f;
		delay = a.ContainsKey("delay") ? Number(a["delay"]) : 0f;
		ease = a.ContainsKey("easetype") ? Parse(a["easetype"], EaseType.easeOutExpo) : EaseType.easeOutExpo;
		loop = a.ContainsKey("looptype") ? Parse(a["looptype"], LoopType.none) : LoopType.none;
		isLocal = a.ContainsKey("islocal") && Convert.ToBoolean(a["islocal"], CultureInfo.InvariantCulture);
		hasX = a.ContainsKey("x");
		hasY = a.ContainsKey("y");
		hasZ = a.ContainsKey("z");
		amount = new Vector3(hasX ? Number(a["x"]) : 0f, hasY ? Number(a["y"]) : 0f, hasZ ? Number(a["z"]) : 0f);
		if (k == Kind.ShakeScale && a.ContainsKey("amount")) amount = (Vector3)a["amount"];
		if (k == Kind.ValueTo)
		{
			// Only numbers are read for "from" and "to" here. The plugin's ValueTo also tweens
			// Vector3, Color and Rect values, which Number cannot convert.
			fromValue = a.ContainsKey("from") ? Number(a["from"]) : 0f;
			toValue = a.ContainsKey("to") ? Number(a["to"]) : 0f;
		}
		if (k == Kind.ScaleFrom)
		{
			// The current scale is where it ends; the given one is applied at once.
			endValue = transform.localScale;
			transform.localScale = Pick(endValue, amount);
		}
	}

	static float Number(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }

	static T Parse<T>(object value, T fallback) where T : struct, Enum
	{
		if (value is T) return (T)value;
		T result;
		if (value != null && Enum.TryParse(value.ToString(), true, out result)) return result;
		Debug.LogWarning("iTween: unknown " + typeof(T).Name + " " + value + ", using " + fallback);
		return fallback;
	}

	// The given axes of 'given' over 'current'.
	Vector3 Pick(Vector3 current, Vector3 given)
	{
		return new Vector3(hasX ? given.x : current.x, hasY ? given.y : current.y, hasZ ? given.z : current.z);
	}

	// ---- running it ----

	void Update()
	{
		if (stopped) return;
		float dt = Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
		}
		if (!begun) Begin();

		elapsed += dt;
		bool finished = false;
		if (duration <= 0f || elapsed >= duration)
		{
			if (loop == LoopType.none)
			{
				finished = true;
			}
			else if (duration > 0f)
			{
				while (elapsed >= duration)
				{
					elapsed -= duration;
					if (loop == LoopType.pingPong) reverse = !reverse;
				}
			}
			else
			{
				finished = true;
			}
		}

		float p = finished ? 1f : elapsed / duration;
		float eased = finished ? 1f : Ease(ease, reverse ? 1f - p : p);
		Apply(eased, finished);

		if (finished) Complete();
	}

	void Begin()
	{
		begun = true;
		lastEased = 0f;
		switch (kind)
		{
			case Kind.MoveTo:
				startValue = isLocal ? transform.localPosition : transform.position;
				endValue = Pick(startValue, amount);
				break;
			case Kind.RotateTo:
				startValue = isLocal ? transform.localEulerAngles : transform.eulerAngles;
				endValue = Pick(startValue, amount);
				// Each axis turns the short way round.
				endValue = new Vector3(startValue.x + Turn(startValue.x, endValue.x),
					startValue.y + Turn(startValue.y, endValue.y),
					startValue.z + Turn(startValue.z, endValue.z));
				break;
			case Kind.ScaleTo:
				startValue = transform.localScale;
				endValue = Pick(startValue, amount);
				break;
			case Kind.ScaleFrom:
				startValue = transform.localScale;
				break;
			case Kind.ShakeScale:
				startValue = transform.localScale;
				break;
		}
	}

	static float Turn(float from, float to)
	{
		return ((to - from) % 360f + 540f) % 360f - 180f;
	}

	void Apply(float t, bool finished)
	{
		switch (kind)
		{
			case Kind.MoveTo:
			{
				Vector3 v = Lerp(startValue, endValue, t);
				Vector3 current = isLocal ? transform.localPosition : transform.position;
				v = Pick(current, v);
				if (isLocal) transform.localPosition = v; else transform.position = v;
				break;
			}
			case Kind.MoveBy:
			{
				// Along the object's own axes, by the part of the amount covered since last frame.
				Vector3 step = amount * (t - lastEased);
				transform.position = transform.position + transform.rotation * step;
				break;
			}
			case Kind.MoveAdd:
			{
				Vector3 step = amount * (t - lastEased);
				if (isLocal) transform.localPosition = transform.localPosition + step;
				else transform.position = transform.position + step;
				break;
			}
			case Kind.RotateTo:
			{
				Vector3 v = Lerp(startValue, endValue, t);
				if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
				break;
			}
			case Kind.ScaleTo:
				transform.localScale = Pick(transform.localScale, Lerp(startValue, endValue, t));
				break;
			case Kind.ScaleFrom:
				transform.localScale = Pick(transform.localScale, Lerp(startValue, endValue, t));
				break;
			case Kind.ShakeScale:
			{
				if (finished)
				{
					transform.localScale = startValue;
					break;
				}
				// A random offset within the amount, fading out over the time.
				float fade = 1f - elapsed / duration;
				transform.localScale = new Vector3(
					startValue.x + UnityEngine.Random.Range(-amount.x, amount.x) * fade,
					startValue.y + UnityEngine.Random.Range(-amount.y, amount.y) * fade,
					startValue.z + UnityEngine.Random.Range(-amount.z, amount.z) * fade);
				break;
			}
			case Kind.ValueTo:
			{
				float value = fromValue + (toValue - fromValue) * t;
				if (args.ContainsKey("onupdate"))
				{
					GameObject receiver = args.ContainsKey("onupdatetarget") ? args["onupdatetarget"] as GameObject : gameObject;
					if (receiver != null) receiver.SendMessage((string)args["onupdate"], value);
				}
				break;
			}
		}
		lastEased = t;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	void Complete()
	{
		Dispose();
		if (!args.ContainsKey("oncomplete")) return;
		GameObject receiver = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
		if (receiver == null) return;
		string method = (string)args["oncomplete"];
		if (args.ContainsKey("oncompleteparams")) receiver.SendMessage(method, args["oncompleteparams"]);
		else receiver.SendMessage(method);
	}

	void Dispose()
	{
		if (stopped) return;
		stopped = true;
		Destroy(this);
	}

	// ---- easing curves: 0 at t = 0, 1 at t = 1 ----

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeOutQuad: return PowOut(t, 2);
			case EaseType.easeInOutQuad: return PowInOut(t, 2);
			case EaseType.easeOutQuint: return PowOut(t, 5);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeOutBack: return 1f - BackIn(1f - t, 1.70158f);
			case EaseType.easeOutElastic: return ElasticOut(t);
		}
		return t;
	}

	static float PowOut(float t, int n) { return 1f - MathF.Pow(1f - t, n); }
	static float PowInOut(float t, int n) { return t < 0.5f ? MathF.Pow(2f * t, n) / 2f : 1f - MathF.Pow(2f - 2f * t, n) / 2f; }

	// Overshoots backwards by an amount set by s before heading to 1.
	static float BackIn(float t, float s) { return t * t * ((s + 1f) * t - s); }

	static float BounceOut(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}

	static float ElasticOut(float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		return MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * (2f * MathF.PI / 3f)) + 1f;
	}
}
