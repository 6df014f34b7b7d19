// Stand-in for iTween, the tweening plug-in: only Hash and ValueTo, eased with easeOutQuad, the one
// curve that the game asks for.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	float from, to, time, elapsed;
	string onupdate;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>Over "time" seconds, sends "onupdate" to the target each frame with the value eased from "from" to "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.time = Convert.ToSingle(args["time"]);
		tween.onupdate = (string)args["onupdate"];
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = elapsed / time;
		gameObject.SendMessage(onupdate, t < 1 ? from + (to - from) * t * (2 - t) : to);
		if (t >= 1) {
			Destroy(this);
		}
	}
}
