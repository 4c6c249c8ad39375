/*
 * Plays a chain-reaction ball that grows in, counts hits from drops and player clicks, and on the
 * next Update replaces itself with a larger ball or bursts into four drops. Each burst lowers
 * ReactionManager's ball count and reports LevelComplete when it reaches zero.
 */
using UnityEngine;
using System.Collections;

public class ReactionBall : MonoBehaviour
{
	
	
	/// <summary>
	/// Next step in the growth chain; a null link means this ball bursts instead of growing.
	/// </summary>
	public ReactionBall largerBall;
	
	public Rigidbody drop;
	
	public GameObject explosionEffect;
	
	public AudioClip soundEffect;

	/// <summary>
	/// Hits gathered since the last Update; several hits in one frame skip that many steps up the
	/// chain.
	/// </summary>
	int growth = 0;
	
	public float dropspeed = 1.0f;
	
	public float ballGrowSpeed = 5.0f;	
	
	public float enlargeScale = 0.5f;	
	public float startScale = 0.01f;
	
	public float loudness = 0.5f;

	IEnumerator Start ()
	{
		transform.localScale = Vector3.one * startScale;
		while(transform.localScale.x < 0.99){
			transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one,Time.deltaTime * ballGrowSpeed);
			yield return 0;
		}
		transform.localScale = Vector3.one;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if( other.CompareTag("Drop"))
		{
			// Stops further physical contact with this drop before it is removed.
			Physics.IgnoreCollision(collider, other);
			
			other.gameObject.SendMessage("Destroy");
			
			growth++;
		}
	}	
	
	void OnMouseDown(){
		
		// Clicks outside the Playing state are ignored and cost no shots.
		if (StateManager.instance.State != States.Playing){
			return;
		}
		
		ReactionManager.instance.Shots++;
		ReactionManager.instance.TotalShots++;
		GUITextHighlight.Highlight(ReactionManager.instance.shotsTextObject);
		growth++;
	}

	// Update is called once per frame
	void Update () {
		if(growth > 0){
			
			// Unity defers the destroy to the end of the frame, so the position and rotation below
			// are still valid.
			Destroy (gameObject);
			
			AudioSource.PlayClipAtPoint(soundEffect,transform.position, loudness);			
			
			ReactionBall nextBall = largerBall;
			// Walks growth - 1 further links: growth 1 gives largerBall, growth 2 gives
			// largerBall.largerBall; once the chain ends the result stays null.
			for(int i=1; i < growth; i++){
				if (nextBall != null){
					nextBall = nextBall.largerBall;
				}
			}
			
			if (nextBall) {
				ReactionBall replacement = Instantiate(nextBall, transform.position, transform.rotation) as ReactionBall;
				replacement.transform.parent = transform.parent;
				
				// Set right after Instantiate and before the copy's Start runs, so the replacement
				// grows from enlargeScale rather than the default.
				replacement.startScale = enlargeScale;
			}else{
				//blow up into 4 smaller versions of self.
				ReactionManager.instance.BallCount--;
				
				if (ReactionManager.instance.BallCount <= 0){
					ReactionManager.instance.gameObject.SendMessage("LevelComplete");
				}
				
				// Four drops leave at dropspeed along the ball's local right, left, down and up,
				// parented under the manager's DropSack.
				Rigidbody clone;
				clone = (Rigidbody) Instantiate(drop, transform.position, transform.rotation);
				clone.velocity = transform.TransformDirection(Vector3.right * dropspeed);
				clone.transform.parent = ReactionManager.instance.DropSack;
				
				Rigidbody clone2;
				clone2 = (Rigidbody) Instantiate(drop, transform.position, transform.rotation);
				clone2.velocity = transform.TransformDirection(Vector3.left * dropspeed);
				clone2.transform.parent = ReactionManager.instance.DropSack;
				
				Rigidbody clone3;
				clone3 = (Rigidbody) Instantiate(drop, transform.position, transform.rotation);
				clone3.velocity = transform.TransformDirection(Vector3.down * dropspeed);
				clone3.transform.parent = ReactionManager.instance.DropSack;
				
				Rigidbody clone4;
				clone4 = (Rigidbody) Instantiate(drop, transform.position, transform.rotation);
				clone4.velocity = transform.TransformDirection(Vector3.up * dropspeed);
				clone4.transform.parent = ReactionManager.instance.DropSack;
				
				// All six pairs are told to ignore each other, so drops spawned at the same point
				// do not collide.
				Physics.IgnoreCollision(clone.collider, clone2.collider);
			    Physics.IgnoreCollision(clone.collider, clone3.collider);
			    Physics.IgnoreCollision(clone.collider, clone4.collider);
			    Physics.IgnoreCollision(clone2.collider, clone3.collider);
			    Physics.IgnoreCollision(clone2.collider, clone4.collider);
			    Physics.IgnoreCollision(clone3.collider, clone4.collider);
				
				Instantiate(explosionEffect, transform.position, transform.rotation);							
			}
			// Cleared so the handled hits are not counted again next frame.
			growth=0;
		}
		
		
	}	
}
