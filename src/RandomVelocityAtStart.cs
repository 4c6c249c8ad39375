/*
 * Sets the rigidbody's starting velocity to a jittered direction scaled by the value from
 * magnitude.random.
 */
using UnityEngine;

public class RandomVelocityAtStart : MonoBehaviour {

	public Vector3 direction = Vector3.forward;
	public Vector3 perAxisRandomization = Vector3.one;
	
	public bool normalizeBeforeAddingMagnitude = true;
	public Range magnitude = new Range(0.0f, 1.0f);
	
	void Start () {
		Vector3 velo = direction;
		// Each axis shifts by up to plus or minus its perAxisRandomization, so direction (0,0,1)
		// with ones may become (0.3,-0.8,1.5). Normalizing afterwards leaves magnitude alone to
		// set the speed.
		velo.x += Random.Range(-perAxisRandomization.x, perAxisRandomization.x);
		velo.y += Random.Range(-perAxisRandomization.y, perAxisRandomization.y);
		velo.z += Random.Range(-perAxisRandomization.z, perAxisRandomization.z);
		
		if(normalizeBeforeAddingMagnitude)
		{
			velo = velo.normalized;
		}
		velo *= magnitude.random;
		
		rigidbody.velocity = velo;
	}
}
