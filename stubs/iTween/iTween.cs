// Stand-in for the iTween plug-in (iTween for Unity, a tweening library of the Asset Store): the part that
// the game calls, written from its callers. ValueTo tweens a float from "from" to "to" over "time" seconds
// after "delay" seconds (scaled game time), eased by "easetype" ("easeOutElastic", "easeOutQuad",
// "easeOutCubic"; any other is linear), and sends by name to the GameObject (GameObject.SendMessage):
// "onstart" (no argument) when the delay is over, "onupdate" (the float value) each frame, "oncomplete"
// (no argument) at the end. easeOutCubic is iTween's easing function of that name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private GameObject target;
	private float from, to, time, delay;
	private string easetype, onstart, onupdate, oncomplete;
	private float elapsed;
	private bool started, finished;

	public static void ValueTo (GameObject target, Hashtable args)
	{
		if (target == null || args == null)
			return;
		iTween tween = target.AddComponent<iTween> ();
		tween.target = target;
		tween.from = Number (args, "from", 0f);
		tween.to = Number (args, "to", 1f);
		tween.time = Number (args, "time", 1f);
		tween.delay = Number (args, "delay", 0f);
		tween.easetype = Text (args, "easetype");
		tween.onstart = Text (args, "onstart");
		tween.onupdate = Text (args, "onupdate");
		tween.oncomplete = Text (args, "oncomplete");
	}

	private static float Number (Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey (key) && args [key] != null ? Convert.ToSingle (args [key], System.Globalization.CultureInfo.InvariantCulture) : otherwise;
	}

	private static string Text (Hashtable args, string key)
	{
		return args.ContainsKey (key) && args [key] != null ? args [key].ToString () : null;
	}

	public void Update ()
	{
		if (finished || target == null)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started) {
			started = true;
			if (onstart != null)
				target.SendMessage (onstart);
		}
		float percent = time <= 0 ? 1f : Math.Min (1f, (elapsed - delay) / time);
		if (onupdate != null)
			target.SendMessage (onupdate, Ease (easetype, from, to, percent));
		if (percent >= 1f) {
			finished = true;
			if (oncomplete != null)
				target.SendMessage (oncomplete);
			Destroy (this);
		}
	}

	private static float Ease (string type, float start, float end, float value)
	{
		switch (type) {
		case "easeOutElastic":
			return easeOutElastic (start, end, value);
		case "easeOutQuad":
			return easeOutQuad (start, end, value);
		case "easeOutCubic":
			return easeOutCubic (start, end, value);
		default:
			return start + (end - start) * value;
		}
	}

	// start + (end - start) * (1 - (1 - value)^2)
	public static float easeOutQuad (float start, float end, float value)
	{
		float rest = 1 - value;
		return start + (end - start) * (1 - rest * rest);
	}

	// start + (end - start) * (1 - (1 - value)^3)
	public static float easeOutCubic (float start, float end, float value)
	{
		float rest = 1 - value;
		return start + (end - start) * (1 - rest * rest * rest);
	}

	// start + (end - start) * (1 + 2^(-10 value) * sin(2 pi (value - 0.075) / 0.3)), exact at both ends
	public static float easeOutElastic (float start, float end, float value)
	{
		if (value <= 0)
			return start;
		if (value >= 1)
			return end;
		double wave = Math.Pow (2, -10 * value) * Math.Sin (2 * Math.PI * (value - 0.075) / 0.3);
		return (float)(start + (end - start) * (1 + wave));
	}
}
