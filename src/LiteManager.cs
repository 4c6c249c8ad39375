/*
 * Keeps a singleton that, while lite is true, watches every frame for Cmd+Q (Ctrl+Q in the Windows
 * player) and loads the "Nag" scene instead of quitting. The polling coroutine starts in Start,
 * stops when the app pauses, and restarts 0.1 s after the app resumes.
 */
using UnityEngine;
using System.Collections;

public class LiteManager : MonoBehaviour
{
	// STATIC ACCESS ---------------------------------
	private static LiteManager s_Instance = null;

	public static LiteManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (LiteManager)) as LiteManager;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one LiteManager in the scene.");
			}
	
			return s_Instance;
		}
	}
	// STATIC ACCESS ---------------------------------
	

	public bool lite = true;

	void OnDisable()
	{
		// Clear the static reference to this instance since it's disappearing.
		s_Instance = null;
	}

	void OnEnable()
	{
		// Set the static reference to this instance since it has been enabled.
		s_Instance = this;
	}
	
	void Start ()
	{
		StartCoroutine("QuitHandler");
	}
	
	IEnumerator QuitHandler()
	{
		while(true)
		{
			// Setting lite to false leaves the loop running but idle, without stopping it.
			if(lite)
			{
				string leftKey = "left cmd";
			    string rightKey = "right cmd";
				
				if(Application.platform == RuntimePlatform.WindowsPlayer)
				{
					leftKey = "left ctrl";
					rightKey = "right ctrl";
				}

				if (Input.GetKey(leftKey) || Input.GetKey (rightKey))
				{
     				// GetKeyDown fires only on the frame q goes down, so holding the keys loads
     				// the scene once.
     				if (Input.GetKeyDown ("q")) 
						Application.LoadLevel("Nag");
				}
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator OnApplicationPause(bool pause) 
	{        
		if(pause)
		{
			this.StopCoroutine("QuitHandler");
		}
		else
		{
			yield return new WaitForSeconds(0.1f);
			this.StartCoroutine("QuitHandler");
		}
	}
}
