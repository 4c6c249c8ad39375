/*
 * At random intervals, first after initialDelay and then after each frequency wait, plays a random
 * animation and sound once the character manager is ready or invoking a silly. Typing petri also
 * triggers a play, matched against a buffer of recent keystrokes.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class Petri : MonoBehaviour
{
	public Range initialDelay = new Range(100, 1000);
	Range frequency = new Range(600, 1000);

	public AnimationClip[] animations;
	public AudioClip[] sounds;
	
	public float[] delaysToPlaySounds;
	
	public string[] customAnimations;
	
	GUITexture guiTexture;
	
	IEnumerator Start()
	{	
		//initial random delay	
		guiTexture = GetComponent(typeof(GUITexture)) as GUITexture;
		
		yield return new WaitForSeconds(initialDelay.random);
		
		// Yielding the nested coroutine waits for the whole play to finish before timing the next
		// interval.
		yield return StartCoroutine("PlayPetri");
		
		//repeat
		while (true)
		{
			yield return new WaitForSeconds(frequency.random);
			yield return StartCoroutine("PlayPetri");
		}
	}
	
	IEnumerator PlayPetri()
	{
		while (CharacterManager.instance.State != CharacterManager.States.ready && CharacterManager.instance.State != CharacterManager.States.invokingSilly)
			yield return new WaitForSeconds(1);
			
		int animationToUse = Random.Range(0, animations.Length);
		int soundToUse = Random.Range(0, sounds.Length);

		animation.clip = animations[animationToUse];
		audio.clip = sounds[soundToUse];
		
		animation.Play();
		guiTexture.enabled = true;
		
		// delaysToPlaySounds is indexed by the animation index, so it needs at least as many
		// entries as animations, while the sound is chosen separately.
		yield return new WaitForSeconds(delaysToPlaySounds[animationToUse]);

		audio.Play();

		// Rechecked because the state may have changed during the sound delay.
		if (CharacterManager.instance.State == CharacterManager.States.ready || CharacterManager.instance.State == CharacterManager.States.invokingSilly)
			CharacterManager.instance.PlayNamedAnimationOfNamedType("Custom", customAnimations[Random.Range(0, customAnimations.Length)]);
				
		while (animation.isPlaying)
			yield return 0;
		
		guiTexture.enabled = false;
	}
	
	string accumulatedCheatInput;
	const int cheatInputMaxLength = 5;
	
	void Update()
	{
		HandleCheatInput();
	}
	
	void HandleCheatInput()
	{
		if (Input.inputString.Length > 0)
		{
			accumulatedCheatInput += Input.inputString;
			
			if (DidEnterCheat("petri"))
				StartCoroutine("PlayPetri");
			
			// Trimming runs after the check, so a match can span input from several frames, for
			// example pet then ri.
			if (accumulatedCheatInput.Length > cheatInputMaxLength)
				accumulatedCheatInput = accumulatedCheatInput.Substring(accumulatedCheatInput.Length - cheatInputMaxLength);
		}
	}
	
	bool DidEnterCheat(string cheatCode)
	{
		Match match = Regex.Match(accumulatedCheatInput, cheatCode);
		
		if (match.Success)
		{
			accumulatedCheatInput = "";
			return true;
		}
		
		return false;
	}
}
