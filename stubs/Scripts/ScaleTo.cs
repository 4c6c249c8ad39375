// A small replacement for an outside script the project used: scales a target to a scale over a time.
using System.Collections;
using UnityEngine;

public class ScaleTo : MonoBehaviour {
	public Transform target;
	Vector3 from, to;
	float time, elapsed;
	bool running;

	// args: "scale" (Vector3, local), "time" (seconds)
	public void Initiate(Hashtable args) {
		from = target.localScale;
		to = (Vector3)args["scale"];
		time = System.Convert.ToSingle(args["time"]);
		elapsed = 0;
		running = true;
	}

	void Update() {
		if (!running) return;
		elapsed += Time.deltaTime;
		target.localScale = Vector3.Lerp(from, to, time > 0 ? elapsed / time : 1);
		if (elapsed >= time) Destroy(this);
	}
}
