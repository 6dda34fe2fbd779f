// Working replacement for iTween (outside code), written from the game's calls: real tweens over
// the given time, frame by frame, with onupdate and oncomplete sent through SendMessage. A new
// rotation stops the one running on that object; value tweens run side by side.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Rotate, Value, Shake }
	Kind kind;
	float time, elapsed;
	Vector3 from, to, origin, amount;
	float fromValue, toValue;
	string onupdate, oncomplete;
	bool finished;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Turns to the given angles ("x", "y", "z"; the others stay) the shortest way round.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Vector3 now = target.transform.eulerAngles;
		Vector3 goal = new Vector3(Get(args, "x", now.x), Get(args, "y", now.y), Get(args, "z", now.z));
		Begin(target, Kind.Rotate, args).Turn(now, goal);
	}

	/// <summary>Turns the object to face a point.</summary>
	public static void LookTo(GameObject target, Vector3 looktarget, float time)
	{
		Vector3 d = looktarget - target.transform.position;
		float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
		float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
		Begin(target, Kind.Rotate, Hash("time", time)).Turn(target.transform.eulerAngles, new Vector3(pitch, yaw, 0));
	}

	/// <summary>Shakes within the given amount ("x", "y", "z") and comes back to where it was.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = Begin(target, Kind.Shake, args);
		tween.origin = target.transform.localPosition;
		tween.amount = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
	}

	/// <summary>Sends each value from "from" to "to" to the "onupdate" method of the target.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Begin(target, Kind.Value, args);
		tween.fromValue = Get(args, "from", 0);
		tween.toValue = Get(args, "to", 0);
	}

	static iTween Begin(GameObject target, Kind kind, Hashtable args)
	{
		if (kind == Kind.Rotate) foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == Kind.Rotate) { old.finished = true; Destroy(old); }
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.time = Get(args, "time", 1f);
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
		return tween;
	}

	static float Get(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Turn(Vector3 now, Vector3 goal)
	{
		from = now;
		to = now + new Vector3(Mathf.DeltaAngle(now.x, goal.x), Mathf.DeltaAngle(now.y, goal.y), Mathf.DeltaAngle(now.z, goal.z));
	}

	void Update()
	{
		if (finished) return;
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
		switch (kind)
		{
			case Kind.Rotate:
				transform.eulerAngles = Vector3.Lerp(from, to, t);
				break;
			case Kind.Value:
				if (onupdate != null) gameObject.SendMessage(onupdate, Mathf.Lerp(fromValue, toValue, t));
				break;
			case Kind.Shake:
				transform.localPosition = t < 1f ? origin + new Vector3(UnityEngine.Random.Range(-1f, 1f) * amount.x, UnityEngine.Random.Range(-1f, 1f) * amount.y, UnityEngine.Random.Range(-1f, 1f) * amount.z) : origin;
				break;
		}
		if (t < 1f) return;
		finished = true;
		if (oncomplete != null) gameObject.SendMessage(oncomplete);
		Destroy(this);
	}
}
