/*
 * Keeps chosen parts of the transform across sessions through PlayerPrefs. Start reads them back
 * and OnDisable writes them, both using the subset chosen by propertiesToMakePersistant. Each
 * float is stored under preferencePrefix + uniqueID + a property and axis name, so a Load method
 * and its Save method must build the same key strings. A key that doesn't exist yet falls back to
 * the current value, so the first run keeps the scene layout. Position and rotation are world
 * values; scale is local.
 */
using UnityEngine;

public class PersistantTransform : MonoBehaviour {

	public PropertiesEnumeration propertiesToMakePersistant;
	public int uniqueID;
	public string preferencePrefix;
	
	
	/// <summary>
	/// Reset runs when the component is added or reset in the editor. The instance ID is copied
	/// into a serialized field, so the keys stay the same for later runs. Two objects that share a
	/// prefix and ID would overwrite each other's values.
	/// </summary>
	void Reset() {
		uniqueID = GetInstanceID();
		preferencePrefix = GameNameManager.instance.gameName;
	}
	
	// Use this for initialization
	void Start () {
		
		//load persistant properties
		switch(propertiesToMakePersistant) {
		
		case PropertiesEnumeration.position:
			LoadPosition();
			break;
		
		case PropertiesEnumeration.rotation:
			LoadRotation();
			break;
		
		case PropertiesEnumeration.scale:
			LoadScale();
			break;
		
		
		case PropertiesEnumeration.positionAndRotation:
			LoadPosition();
			LoadRotation();
			break;
			
		case PropertiesEnumeration.positionAndScale:
			LoadPosition();
			LoadScale();
			break;
			
		case PropertiesEnumeration.rotationAndScale:
			LoadRotation();
			LoadScale();
			break;
			
		case PropertiesEnumeration.positionAndRotationAndScale:
			LoadPosition();
			LoadRotation();
			LoadScale();
			break;
		}
		
	}

	
	/// <summary>
	/// This is the point where current values are written, so changes made after the object was
	/// last disabled are not stored.
	/// </summary>
	void OnDisable() {
		//save persistant properties
		switch(propertiesToMakePersistant) {
		
		case PropertiesEnumeration.position:
			SavePosition();
			break;
		
		case PropertiesEnumeration.rotation:
			SaveRotation();
			break;
		
		case PropertiesEnumeration.scale:
			SaveScale();
			break;
		
		
		case PropertiesEnumeration.positionAndRotation:
			SavePosition();
			SaveRotation();
			break;
			
		case PropertiesEnumeration.positionAndScale:
			SavePosition();
			SaveScale();
			break;
			
		case PropertiesEnumeration.rotationAndScale:
			SaveRotation();
			SaveScale();
			break;
			
		case PropertiesEnumeration.positionAndRotationAndScale:
			SavePosition();
			SaveRotation();
			SaveScale();
			break;
		}
	}

	
	
	void LoadPosition() {
		Vector3 newPosition = transform.position;
		
		// Example key: prefix "Game" and ID 42 give "Game42SerializedPositionX". The default is
		// the current coordinate, so a missing key leaves that axis unchanged.
		newPosition.x = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedPositionX",transform.position.x);
		newPosition.y = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedPositionY",transform.position.y);
		newPosition.z = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedPositionZ",transform.position.z);
				
		transform.position = newPosition;
	}
	
	void LoadRotation() {
		Quaternion newRotation = transform.rotation;
		
		// The four quaternion components are restored as raw floats, so a rotation saved by
		// SaveRotation comes back unchanged.
		newRotation.x = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedRotationX",transform.rotation.x);
		newRotation.y = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedRotationY",transform.rotation.y);
		newRotation.z = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedRotationZ",transform.rotation.z);
		newRotation.w = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedRotationW",transform.rotation.w);
				
		transform.rotation = newRotation;
	}
	
	void LoadScale() {
		Vector3 newScale = transform.localScale;
		
		// Scale keys use LocalScale names and are applied to localScale, so the result depends on
		// the current parent's scale.
		newScale.x = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedLocalScaleX",transform.localScale.x);
		newScale.y = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedLocalScaleY",transform.localScale.y);
		newScale.z = PlayerPrefs.GetFloat(preferencePrefix + uniqueID + "SerializedLocalScaleZ",transform.localScale.z);
				
		transform.localScale = newScale;
	}
	
	
	void SavePosition() {
		
		// These key strings must stay in step with LoadPosition, or saved values would never be
		// found.
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedPositionX",transform.position.x);
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedPositionY",transform.position.y);
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedPositionZ",transform.position.z);
		
	}
	
	void SaveRotation() {
		
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedRotationX",transform.rotation.x);
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedRotationY",transform.rotation.y);
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedRotationZ",transform.rotation.z);
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedRotationW",transform.rotation.w);
		
	}
	
	void SaveScale() {
		
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedLocalScaleX",transform.localScale.x);
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedLocalScaleY",transform.localScale.y);
		PlayerPrefs.SetFloat(preferencePrefix + uniqueID + "SerializedLocalScaleZ",transform.localScale.z);
		
	}
	
	/// <summary>
	/// Each value names a subset of position, rotation and scale, and both switches map it to the
	/// matching Load and Save calls.
	/// </summary>
	public enum PropertiesEnumeration {
		position,
		rotation,
		scale,
		positionAndRotation,
		positionAndScale,
		rotationAndScale,
		positionAndRotationAndScale		
	}
	
}
