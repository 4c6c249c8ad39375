// A small replacement for an outside script the project used: moves an object to a position over a time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from, to;
	float time, elapsed;
	bool running;

	// args: "position" (Vector3, world), "time" (seconds)
	public static void MoveTo(GameObject target, Hashtable args) {
		(target.AddComponent(typeof(iTween)) as iTween).Begin(target.transform.position, args["position"], args["time"]);
	}

	// goes from `from` to `to` in `time` seconds, then removes itself (ScaleTo goes the same way)
	protected void Begin(Vector3 from, object to, object time) {
		this.from = from;
		this.to = (Vector3)to;
		this.time = System.Convert.ToSingle(time);
		elapsed = 0;
		running = true;
	}

	protected virtual void Apply(Vector3 v) {
		transform.position = v;
	}

	void Update() {
		if (!running) return;
		elapsed += Time.deltaTime;
		Apply(Vector3.Lerp(from, to, time > 0 ? elapsed / time : 1));
		if (elapsed >= time) Destroy(this);
	}
}
