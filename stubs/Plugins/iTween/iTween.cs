// Stand-in for the iTween Unity asset: tweens of position, rotation, scale and values, set by named arguments, run over frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInBack, easeInOutSine, easeInSine, easeOutBack, easeOutExpo, easeOutSine, linear }

	enum Kind { Move, Rotate, Scale, ScaleBy, Shake, Value }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	bool started, stopped;
	Vector3 from, to;
	Vector3[] path;

	/// <summary>
	/// The arguments as name, value, name, value...
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, Kind.ScaleBy, args); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	/// <summary>
	/// Sets the given scale at once, then tweens back to the scale the object had.
	/// </summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		args["scale"] = scale;
		Launch(target, Kind.Scale, args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.Shake, Hash("amount", amount, "time", time));
	}

	/// <summary>
	/// Ends every tween on the object where it stands, with no callbacks.
	/// </summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	// The start values are taken when the delay is over, so tweens set in a row follow on.
	void Begin()
	{
		switch (kind)
		{
			case Kind.Move:
				from = transform.position;
				path = args["path"] as Vector3[];
				to = path != null ? path[path.Length - 1] : (Vector3)args["position"];
				break;
			case Kind.Rotate:
				from = transform.eulerAngles;
				Vector3 r = (Vector3)args["rotation"];
				to = from + new Vector3(DeltaAngle(from.x, r.x), DeltaAngle(from.y, r.y), DeltaAngle(from.z, r.z));
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = (Vector3)args["scale"];
				break;
			case Kind.ScaleBy:
				from = transform.localScale;
				to = Vector3.Scale(from, (Vector3)args["amount"]);
				break;
			case Kind.Shake:
				from = transform.position;
				to = (Vector3)args["amount"];
				break;
			case Kind.Value:
				from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
				to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
				break;
		}
	}

	void Update()
	{
		if (stopped)
			return;
		elapsed += Time.deltaTime;
		if (!started)
		{
			if (elapsed < delay)
				return;
			elapsed -= delay;
			started = true;
			Begin();
		}
		float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		float e = Ease(args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo, t);
		Vector3 v = t < 1f ? from + (to - from) * e : to;
		switch (kind)
		{
			case Kind.Move:
				transform.position = path != null && t < 1f ? OnPath(path, e) : v;
				break;
			case Kind.Rotate:
				transform.eulerAngles = v;
				break;
			case Kind.Scale:
			case Kind.ScaleBy:
				transform.localScale = v;
				break;
			case Kind.Shake:
				// A random offset within the amount, shrinking to nothing; the object ends where it began.
				Vector3 shake = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
				transform.position = t < 1f ? from + Vector3.Scale(to, shake) * (1f - t) : from;
				break;
			case Kind.Value:
				Send("onupdate", "onupdatetarget", v.x);
				break;
		}
		if (t < 1f)
			return;
		stopped = true;
		Destroy(this);
		Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	// Sends the method named by args[name] to the GameObject args[target], or to this object.
	void Send(string name, string target, object value)
	{
		if (!args.Contains(name))
			return;
		GameObject receiver = args[target] as GameObject ?? gameObject;
		receiver.SendMessage((string)args[name], value, SendMessageOptions.DontRequireReceiver);
	}

	static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
	}

	// A curve through every point of the path (Catmull-Rom), u from 0 to 1.
	static Vector3 OnPath(Vector3[] p, float u)
	{
		int n = p.Length - 1;
		int i = Math.Max(0, Math.Min((int)(u * n), n - 1));
		float s = u * n - i;
		Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
		return 0.5f * (2f * b + (c - a) * s + (2f * a - 5f * b + 4f * c - d) * (s * s) + (3f * b - a - 3f * c + d) * (s * s * s));
	}

	static float Ease(EaseType type, float t)
	{
		const float k = 1.70158f;
		switch (type)
		{
			case EaseType.easeInBack: return t * t * ((k + 1f) * t - k);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((k + 1f) * t + k) + 1f;
			case EaseType.easeInSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
			case EaseType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
			case EaseType.easeInOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
			case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
			default: return t;
		}
	}
}
