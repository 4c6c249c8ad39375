// A small replacement for an outside script the project used: scales a target to a scale over a time.
using System.Collections;
using UnityEngine;

public class ScaleTo : iTween {
	public Transform target;

	// args: "scale" (Vector3, local), "time" (seconds)
	public void Initiate(Hashtable args) {
		Begin(target.localScale, args["scale"], args["time"]);
	}

	protected override void Apply(Vector3 v) {
		target.localScale = v;
	}
}
