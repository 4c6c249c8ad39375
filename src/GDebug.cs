/*
 * Shared GDebug lookup: instance finds one with FindObjectOfType on first use and caches it,
 * logging and returning null if none exists; quitting clears the cache.
 */
using UnityEngine;

public class GDebug : MonoBehaviour {
    private static GDebug s_Instance = null;
    public bool m_Debug = true;

    public static GDebug instance
    {
        get {
			if (s_Instance == null) {
				s_Instance  = FindObjectOfType(typeof(GDebug)) as GDebug;
				if (s_Instance == null) {
					Debug.Log("Error: There needs to be exactly one GDebug in the scene.");
				}
			}
			return s_Instance;
		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnApplicationQuit () {
		s_Instance = null;
	}
}
