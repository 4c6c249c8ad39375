// A small replacement for an outside script the project used: moves an object to a position over a time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from, to;
	float time, elapsed;

	// args: "position" (Vector3, world), "time" (seconds)
	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent(typeof(iTween)) as iTween;
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = System.Convert.ToSingle(args["time"]);
	}

	void Update() {
		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp(from, to, time > 0 ? elapsed / time : 1);
		if (elapsed >= time) Destroy(this);
	}
}
