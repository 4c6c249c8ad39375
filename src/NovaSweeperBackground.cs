/*
 * Holds parallel arrays of background descriptions and images on one scene object. A cached static
 * instance is set by OnEnable, cleared by OnDisable and refilled by a scene search when it is
 * null.
 */
using UnityEngine;

public class NovaSweeperBackground : MonoBehaviour
{
	static NovaSweeperBackground s_Instance = null;
	public static NovaSweeperBackground instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(NovaSweeperBackground)) as NovaSweeperBackground;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one NovaSweeperBackground in the scene.");
            }
            
            return s_Instance;
        }
    }
	
    void OnDisable()
    {
        s_Instance = null;
    }
    
    void OnEnable()
    {
        s_Instance = this;
    }
	
	public string[] backgroundDescriptions;
	public Texture2D[] backgroundImages;
}
