/*
 * When a periodic event starts, slides the object's local x from -1 to 1 over about one second,
 * and the end event does nothing.
 */
using UnityEngine;
using System.Collections;

public class Shine : MonoBehaviour
{
	IEnumerator PeriodicEventActivate()
	{
		float elapsedTime = 0;
		Vector3 position;

		while (elapsedTime < 1.0f)
		{
			position = transform.localPosition;
			position.x = Mathf.Lerp(-1, 1, elapsedTime);
			transform.localPosition = position;
			
			elapsedTime += Time.deltaTime;
			yield return 0;
		}
	}
	
	void PeriodicEventDeactivate()
	{
	}
}
