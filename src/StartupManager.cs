/*
 * Loads the scene named by m_SceneToLoad, "Simon" unless set in the Inspector, 0.05 seconds after
 * Start. The instance property finds the scene's single StartupManager on first use and logs an
 * error if none exists.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class StartupManager : MonoBehaviour
{
	private static StartupManager s_Instance = null;
    /// <summary>
    /// Native BGInitializeMenu entry of the BBBGP library; its string result is marshalled as ANSI.
    /// </summary>
    [DllImport("BBBGP", CharSet = CharSet.Ansi, EntryPoint = "BGInitializeMenu")]
    private static extern string BGInitializeMenu();
	
	public string m_SceneToLoad = "Simon";
	public GUIText expiredObject;
	public static StartupManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (StartupManager)) as StartupManager;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one StartupManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	void Awake()
	{
	}
	
	IEnumerator Start()
	{
		do
		{
			// load scene
			yield return new WaitForSeconds(0.05f);
			UnityEngine.Application.LoadLevel(m_SceneToLoad);
		}
		while (false);
	}
	
	void Update()
	{
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
}
