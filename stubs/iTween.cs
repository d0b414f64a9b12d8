// Stand-in for iTween: linear MoveTo and RotateTo over a time, then the onComplete message to its target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear }

	private bool rotate;
	private bool isLocal;
	private float duration;
	private float elapsed;
	private Vector3 from;
	private Vector3 delta;
	private GameObject completeTarget;
	private string completeMethod;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	/// <summary>
	/// Reads only islocal, time, x, y, z, oncomplete and oncompletetarget; real iTween also honours
	/// easetype, delay, looptype and more, so here every tween is linear and starts at once.
	/// </summary>
	private static void Launch(GameObject target, Hashtable args, bool rotate) {
		iTween tween = target.AddComponent<iTween>();
		Transform t = target.transform;
		tween.rotate = rotate;
		tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
		tween.duration = Convert.ToSingle(args["time"] ?? 1f);
		Vector3 from = rotate ? (tween.isLocal ? t.localEulerAngles : t.eulerAngles) : (tween.isLocal ? t.localPosition : t.position);
		tween.from = from;
		float[] start = { from.x, from.y, from.z };
		float[] d = new float[3];
		for (int i = 0; i < 3; i++) {
			d[i] = Convert.ToSingle(args["xyz".Substring(i, 1)] ?? start[i]) - start[i];
			// Angles take the shorter way round.
			if (rotate) d[i] = (d[i] % 360f + 540f) % 360f - 180f;
		}
		tween.delta = new Vector3(d[0], d[1], d[2]);
		tween.completeTarget = args["oncompletetarget"] as GameObject ?? target;
		tween.completeMethod = args["oncomplete"] as string;
	}

	private void Update() {
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Vector3 value = from + delta * t;
		if (rotate && isLocal) transform.localEulerAngles = value;
		else if (rotate) transform.eulerAngles = value;
		else if (isLocal) transform.localPosition = value;
		else transform.position = value;

		if (t < 1f) return;
		if (completeMethod != null && completeTarget) completeTarget.SendMessage(completeMethod);
		Destroy(this);
	}
}
