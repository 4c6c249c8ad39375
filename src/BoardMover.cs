/*
 * After a delay, removes the object's rigidbody and eases it from its current pose to a goal pose
 * over flyLength seconds, shifting the goal for wider screens. A context-menu command snaps it
 * straight to the goal.
 */
using System.Collections;
using UnityEngine;

public class BoardMover : MonoBehaviour
{
	public float delayToStart;
	public float flyLength;
	
	public Vector3 goalPosition;
	public Quaternion goalRotation;

  	public SudokuBoardDisplay board;
	
	public Vector3 Ratio16To10Offset;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(delayToStart);
		
		Destroy(rigidbody);
		
		Vector3 startPosition = transform.position;
		Quaternion startRotation = transform.rotation;
		
		// Aspect is capped at 1.6. At 4:3 (1.333) no offset is added. At 16:10, (1.6 - 1.333) *
		// 3.745 ≈ 1.0, so the full Ratio16To10Offset is added. The field itself is changed.
		float ratio = Mathf.Min((float)Screen.width / (float)Screen.height, 1.6f);
		goalPosition += Ratio16To10Offset * 3.7453184f * (ratio - 1.333f);
		
		float t = 0;
		while (t < flyLength)
		{
			transform.position = Vector3x.Sinerp(startPosition, goalPosition, t / flyLength);
			transform.rotation = Quaternionx.Sinerp(startRotation, goalRotation, t / flyLength);
			t +=Time.deltaTime;
			yield return 0;
		}
		// Snaps to the exact goal, since the last loop frame's fraction stays below 1.
		transform.position = goalPosition;
		transform.rotation = goalRotation;
	}
	
	[ContextMenu ("Go To Goal Position and Rotation")]
	private void GoToGoal()
	{
		transform.position = goalPosition;
		transform.rotation = goalRotation;
	}
}
