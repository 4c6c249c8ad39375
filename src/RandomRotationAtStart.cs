/*
 * In Awake, replaces the chosen Euler axes with random angles from 0 to 360 degrees and leaves the
 * other axes as they were. It then optionally blends back toward the original rotation.
 */
using UnityEngine;

public class RandomRotationAtStart : MonoBehaviour {

	public enum Axises {
		X,Y,Z,
		/// <summary>
		/// X, Y and Z take the values 0 to 2, and the combined members have explicit values from 3
		/// to 6.
		/// </summary>
		YZ = 5, XYZ = 6, XZ = 4,XY = 3
	}

	public Axises axisToRandomize = Axises.XYZ;
	public float randomizationAmount = 1.0f;
	
	void Awake () {
		Vector3 eAng = transform.eulerAngles;
		Quaternion oldRot = transform.rotation;
		switch(axisToRandomize)
		{
			case Axises.X:
				eAng.x = Random.Range(0f, 360f);
				break;
			case Axises.Y:
				eAng.y = Random.Range(0f, 360f);
				break;
			case Axises.Z:
				eAng.z = Random.Range(0f,360f);
				break;
			case Axises.XY:
				eAng.x = Random.Range(0f, 360f);
				eAng.y = Random.Range(0f,360f);				
				break;
			case Axises.XZ:
				eAng.x = Random.Range(0f, 360f);
				eAng.z = Random.Range(0f,360f);				
				break;
			case Axises.YZ:
				eAng.y = Random.Range(0f, 360f);
				eAng.z = Random.Range(0f,360f);				
				break;
			case Axises.XYZ:
				eAng.x = Random.Range(0f, 360f);
				eAng.y = Random.Range(0f, 360f);
				eAng.z = Random.Range(0f,360f);
				break;
		}
		
		transform.eulerAngles = eAng;
		
		// An amount below 1 keeps part of the old rotation: 0.5 lands halfway between the old and
		// random rotations. Quaternion.Lerp clamps the amount to 0–1.
		if(randomizationAmount != 1.0f)
		{
			transform.rotation = Quaternion.Lerp(oldRot, transform.rotation, randomizationAmount);
		}
	}
}
