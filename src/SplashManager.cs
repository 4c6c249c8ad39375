/*
 * Plays the opening splash as a chain of coroutines. PerformSplash moves two logos in and out,
 * waiting on each object's Moving flag and on a timed delay that a click or key can cut short. It
 * then sends Fly and Zoom to the title pieces and the camera, and polls their flags until the
 * motion ends. Highlight runs alongside and flashes the title after the pieces settle. performing
 * is true from Awake until the whole sequence ends, and the game state is set to BlockingAnimation
 * while it runs.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : MonoBehaviour
{
	private static SplashManager s_Instance = null;
	
	public bool usesAnimationInsteadOfFly;
	public int numberOfCameraAnimations = 1;
	
	public InterpolatedMovement dralebexLogo, cysalixLogo;
	public ZoomInOut bigBang;
	public FlyInAndOut brainGames;
	public InterpolatedMovement bigBangFlare;
	public ZoomInOut titleBack;
	public Transform[] titleCharacters;
	public FlyInAndOut titles;
	
	/// <summary>
	/// Set in Awake rather than Start, so other scripts already see true in their own Start before
	/// the splash begins.
	/// </summary>
	public bool performing = false;
	
	public static SplashManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (SplashManager)) as SplashManager;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one SplashManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	void Awake()
	{
		performing = true;
	}
	
	void Start()
	{
		StartCoroutine("PerformSplash");
	}
	
	/// <summary>
	/// Ends after delay seconds of frame time or on the first frame with any key or mouse button
	/// down, whichever comes first.
	/// </summary>
	IEnumerator DelayIntervalOrClick(float delay)
	{
		float t = 0.0f;
		do
		{
			t = 0.0f;
			while (t < delay && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
			{
				t += Time.deltaTime;
				yield return 0;
			}
		}
		while (false);
	}

	/// <summary>
	/// Waits for the animation to end; a key or click speeds every clip state up tenfold instead of
	/// stopping it, and the coroutine still waits for it to finish.
	/// </summary>
	IEnumerator DelayClickOrFinishedPlaying(Animation anim)
	{
		do
		{
			while (anim.isPlaying && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
			{
				yield return 0;
			}

			if (anim.isPlaying)
			{
				foreach (AnimationState animState in anim)
				{
					animState.speed *= 10.0f;
				}
			}

			while (anim.isPlaying)
			{
				yield return 0;
			}
		}
		while (false);
	}
	
	/// <summary>
	/// Shows the flare, moves it in and back out, waiting for each move to end, then hides it.
	/// </summary>
	IEnumerator BigBangFlare()
	{
		do
		{
			bigBangFlare.gameObject.active = true;
			bigBangFlare.gameObject.SendMessage("MoveTo", new MovementData("0", "1", 0.1f, InterpolationType.Berp, 1.6f, true, true));
			
			while (bigBangFlare.Moving)
			{
				yield return 0;
			}
			
			bigBangFlare.gameObject.SendMessage("MoveTo", new MovementData("1", "0", 0.1f, InterpolationType.Sinusoidal, 0.0f, true, true));
			
			while (bigBangFlare.Moving)
			{
				yield return 0;
			}
			
			bigBangFlare.gameObject.active = false;
		}
		while (false);
	}
	
	IEnumerator PerformSplash()
	{
		do
		{
			performing = true;
			
			int whichAnimation = 0;
			// Poses the camera at the first frame of its clip, so it starts from that pose before
			// the fly-in.
			if (usesAnimationInsteadOfFly)
				Camera.main.gameObject.SampleAnimation(Camera.main.animation.clip, 0.0f);
			
			titles.gameObject.SetActiveRecursively(true);
			
			StateManager.instance.State = States.BlockingAnimation;
			
			// wait a sec - have it animate in
			yield return new WaitForSeconds(0.5f);
			
			// dralebex logo appears and animates in
			dralebexLogo.gameObject.active = true;
			dralebexLogo.gameObject.SendMessage("MoveTo", new MovementData("0", "1", 0.33f, InterpolationType.Berp, 0, true, true));
			
			while (dralebexLogo.Moving)
			{
				yield return 0;
			}
			
			// Yielding the nested coroutine suspends this one until the delay or click ends.
			yield return StartCoroutine("DelayIntervalOrClick", 1f);
			
			// dralebex logo animates out, cysalix logo animates in as a replacement
			dralebexLogo.gameObject.SendMessage("MoveTo", new MovementData("1", "0", 0.33f, InterpolationType.Linear, 0, true, true));
			cysalixLogo.gameObject.active = true;
			cysalixLogo.gameObject.SendMessage("MoveTo", new MovementData("0", "1", 0.33f, InterpolationType.Berp, 0, true, true));
			
			while (cysalixLogo.Moving)
			{
				yield return 0;
			}
			
			dralebexLogo.gameObject.active = false;
			
			yield return StartCoroutine("DelayIntervalOrClick", 1f);
			
			
			// cysalix logo animates out
			cysalixLogo.gameObject.SendMessage("MoveTo", new MovementData("1", "0", 0.33f, InterpolationType.Linear, 0, true, true));			

			while (cysalixLogo.Moving)
			{
				yield return 0;
			}
			cysalixLogo.gameObject.active = false;

			if (usesAnimationInsteadOfFly)
			{
				// Random.Range on ints excludes the upper bound, so numberOfCameraAnimations 3
				// plays a clip named "0", "1" or "2", and the default 1 always plays "0".
				whichAnimation = Random.Range(0, numberOfCameraAnimations);
				Camera.main.animation.Play(whichAnimation.ToString(), PlayMode.StopAll);
			}
			else
				Camera.main.gameObject.SendMessage("Fly", true);
			bigBang.SendMessage("Fly", true);
			bigBang.SendMessage("Zoom", true);
			brainGames.SendMessage("Fly", true);
			titleBack.SendMessage("Zoom", true);
			
			foreach (Transform theChild in titleCharacters)
			{
				theChild.SendMessage("Zoom", true);
				theChild.SendMessage("Fly", true);
			}
			
			// Started without a yield, so it runs in parallel with the polling below rather than
			// delaying it.
			StartCoroutine("Highlight");
			
			bool finished = false;
			// Checks every title character, plus titleBack, each frame; a character without one of
			// the components is skipped for that check.
			while (!finished)
			{
				finished = true;
			
				foreach (Transform theChild in titleCharacters)
				{
					FlyInAndOut fly = theChild.GetComponent(typeof(FlyInAndOut)) as FlyInAndOut;
					if (fly != null && fly.m_IsFlying)
						finished = false;
					ZoomInOut zoom = theChild.GetComponent(typeof(ZoomInOut)) as ZoomInOut;
					if (zoom != null && zoom.m_IsZooming)
						finished = false;
				}
				
				if (titleBack.m_IsZooming)
					finished = false;
				
				yield return 0;
			}
			
			if (usesAnimationInsteadOfFly)
			{
				// wait for any key or mouse button to do space stuff
				yield return StartCoroutine("DelayClickOrFinishedPlaying", Camera.main.animation);
			}
			else
			{
				FlyInAndOut cameraFly = (Camera.main.GetComponent(typeof(FlyInAndOut)) as FlyInAndOut);

				while (cameraFly.m_IsFlying)
					yield return 0;
			}
			
			// Sends the titles out only after the camera move ends, and waits for that to finish
			// before hiding them and clearing performing.
			titles.SendMessage("Fly", false);
			
			while (titles.m_IsFlying)
				yield return 0;
			
			titles.gameObject.SetActiveRecursively(false);
			
			performing = false;
		}
		while (false);
	}
	
	/// <summary>
	/// After 1.5 seconds it highlights the big-bang texture, waits for the same title motion as
	/// PerformSplash, then highlights each character 0.1 seconds apart in array order.
	/// </summary>
	IEnumerator Highlight()
	{
		do
		{
			yield return new WaitForSeconds(1.5f);
			
			GUITextureHighlight.Highlight(bigBang.GetComponent(typeof(GUITexture)) as GUITexture, 2);
			
			bool finished = false;
			while (!finished)
			{
				finished = true;
			
				foreach (Transform theChild in titleCharacters)
				{
					FlyInAndOut fly = theChild.GetComponent(typeof(FlyInAndOut)) as FlyInAndOut;
					if (fly != null && fly.m_IsFlying)
						finished = false;
					ZoomInOut zoom = theChild.GetComponent(typeof(ZoomInOut)) as ZoomInOut;
					if (zoom != null && zoom.m_IsZooming)
						finished = false;
				}
				
				if (titleBack.m_IsZooming)
					finished = false;
				
				yield return 0;
			}
			
			foreach (Transform t in titleCharacters)
			{
				GUITextureHighlight.Highlight(t.GetComponent(typeof(GUITexture)) as GUITexture, 1.5f);
				yield return new WaitForSeconds(0.1f);
			}
		}
		while (false);
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
}
