// Stand-in for the iTween tween library, which no registry serves: MoveTo only. A component on
// the target waits "delay", moves position.x to "x" over "time" along the easeOutExpo curve, then
// sends "oncomplete" with "oncompleteparams" to "oncompletetarget" (the target by default) and
// removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	float elapsed, startX;
	bool moving;

	public static void MoveTo(GameObject target, Hashtable args) => target.AddComponent<iTween>().args = args;

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = (elapsed - Number("delay")) / Number("time");
		if (t < 0) return;
		if (!moving) { moving = true; startX = transform.position.x; }
		Vector3 position = transform.position;
		position.x = t >= 1 ? Number("x") : startX + (Number("x") - startX) * (1 - (float)Math.Pow(2, -10 * t));
		transform.position = position;
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string message)
			((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage(message, args["oncompleteparams"]);
	}

	float Number(string key) => Convert.ToSingle(args[key] ?? 0f);
}
