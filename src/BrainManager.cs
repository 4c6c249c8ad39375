/*
 * Tracks a saved brain-usage percentage, shows it in a GUIText with the fraction dropped, and
 * plays an up or down sound when its whole-number part changes. The value loads lazily from
 * PlayerPrefs with a default of 1 and is saved on every set.
 */
using UnityEngine;

public class BrainManager : MonoBehaviour {

	public GUIText brainDisplay;
	public AudioClip increaseBrainUsageSound;
	public AudioClip decreaseBrainUsageSound;
		
	private float brainUsage;
	private bool  gottenBrainUsage;
		
	// STATIC ACCESS ---------------------------------
	private static BrainManager s_Instance = null;

	public static BrainManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (BrainManager)) as BrainManager;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one BrainManager in the scene.");
			}
	
			return s_Instance;
		}
	}
	
	public float BrainUsage
	{
		get
		{
			if(!gottenBrainUsage)
			{
				gottenBrainUsage = true;
				brainUsage = PlayerPrefs.GetFloat("BrainUsage", 1); 
			}

			return brainUsage;
		}
		set
		{
			// The comparison uses integer parts, so going from 2.9 to 2.1 plays nothing, while
			// going from 1.4 to 2.1 plays the increase sound.
			int oldBrainUsage = (int)brainUsage;			
			PlayerPrefs.SetFloat("BrainUsage",  value);
			brainUsage = value;
			
			if(oldBrainUsage > (int)value && decreaseBrainUsageSound != null)
			    AudioSource.PlayClipAtPoint(decreaseBrainUsageSound, Camera.main.transform.position);
			
			if(oldBrainUsage < (int)value && increaseBrainUsageSound != null)
			    AudioSource.PlayClipAtPoint(increaseBrainUsageSound, Camera.main.transform.position);
			
			UpdateBrainUsage();
	
		}
	}

	void Start ()
	{
		// The getter runs first and loads the saved value, so the setter sees no change, plays no
		// sound and only refreshes the display.
		BrainUsage = BrainUsage;
	}
	
	public void UpdateBrainUsage()
	{
		brainDisplay.text = "Brain Usage: " +  (int)brainUsage + "%";
	}
	
	public void HighlightBrainUsage()
	{
		GUITextHighlight.Highlight(brainDisplay, 2.5f);
	}
		
	public bool  SetInitialBrainUsageIfNeccesary(float usage)
	{
		// The ComputedBrainUsage flag makes this apply only once across runs. Later calls return
		// false and leave the value unchanged.
		if(PlayerPrefs.GetInt("ComputedBrainUsage",0) == 0)
		{
			BrainUsage = usage;
			PlayerPrefs.SetInt("ComputedBrainUsage",  1);
			
			return true;
		}
		
		return false;
	}
	
	void OnApplicationQuit()
	{
		// Clear our static reference because it's not automatically cleared for some strange reason.
		s_Instance = null;
	}
}
