using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class NagManager : MonoBehaviour
{
	public float delayToAllowQuit = 2f;
	public float delayUntilAutoQuit = 15f;
	
	public string urlToLoad = "http://www.vendor.example";
	
	// STATIC ACCESS ---------------------------------
	private static NagManager s_Instance = null;

	public static NagManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (NagManager)) as NagManager;
				if (s_Instance == null)
					UnityEngine.Debug.Log("Error: There needs to be exactly one NagManager in the scene.");
			}
	
			return s_Instance;
		}
	}
	// STATIC ACCESS ---------------------------------
	
	
	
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
	
	/// <summary>
	/// The quit key and the auto-quit timer start only after delayToAllowQuit, so with the defaults
	/// the screen closes itself 17 s after loading.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForSeconds(delayToAllowQuit);
		StartCoroutine("AutoQuit");
		while(true)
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
 				// Quits directly, without opening the site.
 				if (Input.GetKeyDown ("q"))
					Application.Quit();
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator AutoQuit()
	{
		yield return new WaitForSeconds(delayUntilAutoQuit);
		// Opens the site before quitting.
		LearnMore();
	}
	
	void LearnMore()
	{
		LoadURL(urlToLoad);
		Application.Quit();
	}
	
	/// <summary>
	/// Windows hands the URL to the shell, which opens it in the browser (UseShellExecute: .NET would
	/// otherwise run it as a program); elsewhere it is passed to "open", quoted so it stays one argument.
	/// </summary>
	private void LoadURL(string url){
	    if (Application.platform == RuntimePlatform.WindowsPlayer)
	        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
	    else 
	        Process.Start("open", string.Format("\"{0}\"", url));
	}
}
