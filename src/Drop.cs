/*
 * Tracks remaining bounces; below zero, the drop is destroyed once with an explosion.
 */
using UnityEngine;

public class Drop : MonoBehaviour {
	public GameObject explosionEffect;
	public int bouncesLeft = 10;
	private bool alive = true;
	
	public void DidBounce() {
		bouncesLeft--;
		
		if (bouncesLeft < 0) {
			Destroy();
		}
	}
	
	public void SetBouncesLeft(int left) {
		bouncesLeft = left;
		
		if (bouncesLeft < 0) {
			Destroy();
		}
	}
	
	public void Destroy() {
		// Destroy(gameObject) takes effect at frame end, so this flag prevents duplicate
		// explosions meanwhile.
		if (alive) {
			Destroy(gameObject);
			alive = false;
			
			Instantiate(explosionEffect, transform.position, transform.rotation);
		}
	}
}
