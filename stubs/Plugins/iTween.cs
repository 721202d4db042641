// Stand-in for iTween (outside plug-in): MoveTo and MoveAdd really move the object over simulated time,
// linearly whatever the easeType, by a component on the object that steps its position each Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum LoopType { none, loop, pingPong }

	Hashtable args;
	bool add, islocal, running;
	Vector3 start, amount;
	float duration, elapsed;
	LoopType loopType;
	string oncomplete;
	GameObject oncompletetarget;

	// key, value, key, value, … (keys in any case)
	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void MoveAdd(GameObject target, Vector3 amount, float time) {
		Launch(target, Hash("x", amount.x, "y", amount.y, "z", amount.z, "time", time), true);
	}

	// One tween per object: the same tween again is dropped, another replaces it
	static void Launch(GameObject target, Hashtable args, bool add) {
		iTween tween = target.GetComponent<iTween>();
		if (tween != null && tween.running && tween.add == add && Same(tween.args, args)) return;
		if (tween == null) tween = target.AddComponent<iTween>();
		tween.Begin(args, add);
	}

	static bool Same(Hashtable a, Hashtable b) {
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a) {
			if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		}
		return true;
	}

	Vector3 Position {
		get { return islocal ? transform.localPosition : transform.position; }
		set { if (islocal) transform.localPosition = value; else transform.position = value; }
	}

	void Begin(Hashtable args, bool add) {
		this.args = args;
		this.add = add;
		islocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		start = Position;
		Vector3 v = add ? Vector3.zero : start;
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		amount = add ? v : v - start;
		if (args.ContainsKey("speed")) {
			float speed = Convert.ToSingle(args["speed"]);
			duration = speed > 0f ? Vector3.Distance(start, start + amount) / speed : 0f;
		} else {
			duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		}
		object loop = args["loopType"];
		loopType = loop == null ? LoopType.none
			: loop is LoopType ? (LoopType)loop : (LoopType)Enum.Parse(typeof(LoopType), loop.ToString(), true);
		oncomplete = args["oncomplete"] as string;
		oncompletetarget = args["oncompletetarget"] as GameObject;
		if (oncompletetarget == null) oncompletetarget = gameObject;
		elapsed = 0f;
		running = true;
		if (duration <= 0f) {
			// a time of 0 moves at once (and does not loop)
			Position = start + amount;
			running = false;
			Complete();
		}
	}

	void Update() {
		if (!running) return;
		elapsed += Time.deltaTime;
		if (elapsed < duration) {
			Position = start + amount * (elapsed / duration);
			return;
		}
		Position = start + amount;
		elapsed = 0f;
		switch (loopType) {
		case LoopType.loop:
			// MoveTo and MoveAdd start again from their start point
			Position = start;
			break;
		case LoopType.pingPong:
			start = start + amount;
			amount = amount * -1f;
			break;
		default:
			running = false;
			break;
		}
		Complete();
	}

	void Complete() {
		if (!string.IsNullOrEmpty(oncomplete) && oncompletetarget != null) {
			oncompletetarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
		}
	}
}
