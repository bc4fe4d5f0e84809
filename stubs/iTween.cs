// Stand-in for iTween, the Unity tweening plug-in, which no registry serves: each tween is a behaviour on the
// tweened object, run by the engine stand-in's frame loop, that eases a scale, a position or a value to its end
// and then sends its callback.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum Kind { Scale, Move, Value }

	private Kind kind;
	private bool reversed;
	private Hashtable args;
	private float time;
	private float delay;
	private float elapsed;
	private bool begun;
	private Vector3 start;
	private Vector3 end;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale, false);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale, true);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, false);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, true);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value, false);
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind, bool reversed)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.reversed = reversed;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			Begin();
		}

		float t = time > 0f ? Math.Min(1f, (elapsed - delay) / time) : 1f;
		Apply(Ease((string)args["easeType"], t));
		if (t < 1f) return;

		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}

	/// <summary>Takes the start value: the object's own, or for a From tween the one given, which it leaves for its own.</summary>
	private void Begin()
	{
		if (kind == Kind.Value) return;
		Vector3 own = kind == Kind.Scale ? transform.localScale : transform.position;
		Vector3 given = args.ContainsKey("scale") ? (Vector3)args["scale"] : own;
		if (args.ContainsKey("x")) given.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) given.y = Convert.ToSingle(args["y"]);
		start = reversed ? given : own;
		end = reversed ? own : given;
	}

	private void Apply(float e)
	{
		if (kind == Kind.Value)
		{
			gameObject.SendMessage((string)args["onupdate"], Lerp(args["from"], args["to"], e));
			return;
		}
		Vector3 v = e >= 1f ? end : start + (end - start) * e;
		if (kind == Kind.Scale) transform.localScale = v;
		else transform.position = v;
	}

	private static object Lerp(object from, object to, float e)
	{
		if (from is Color a && to is Color b)
		{
			return e >= 1f ? b : new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
		}
		int i = Convert.ToInt32(from);
		return (int)Math.Round(i + (Convert.ToInt32(to) - i) * e);
	}

	/// <summary>The named curve from 0 to 1; easeOutExpo when none is named.</summary>
	private static float Ease(string type, float t)
	{
		if (t >= 1f) return 1f;
		if (t <= 0f) return 0f;
		switch (type)
		{
			case "easeInExpo":
				return (float)Math.Pow(2, 10 * (t - 1));
			case "easeInOutExpo":
				return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
			default:
				return 1 - (float)Math.Pow(2, -10 * t);
		}
	}
}
