/*
 * Tracks one scene-wide instance that follows enable and disable, and falls back to a scene search
 * with an error log. GetNewUniqueID logs a message and returns 0 on every call.
 */
using UnityEngine;

public class UniquenessManager : MonoBehaviour
{

	// Singleton
	// ---------------------------------------------------------------------------------------------

	private static UniquenessManager s_Instance = null;

	public static UniquenessManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (UniquenessManager)) as UniquenessManager;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one UniquenessManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnDisable()
	{
		// Clears the reference even when another UniquenessManager set it, so the next access
		// searches the scene.
		s_Instance = null;
	}

	void OnEnable()
	{
		s_Instance = this;
	}

	
	// Uniqueness
	// ---------------------------------------------------------------------------------------------

	public int GetNewUniqueID()
	{
		Debug.Log("Not implemented");
		return 0;
	}

	[ContextMenu("Compress")]
	public void Compress()
	{
	}
}
